/// <summary>
/// A pattern (rows split by ';' from top to bottom, '0' for any cell) and the character it merges
/// into.
/// </summary>
public class CombTo
{
    public GameCharacter _char;
    public string comb;
}
