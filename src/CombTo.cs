public class CombTo
{
    public GameCharacter _char;
    public string comb;
}
