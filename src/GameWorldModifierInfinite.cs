public class GameWorldModifierInfinite : GameWorldModifier
{
    public static string chars;

    public static string GetRandomChars(int count)
    {
        return "";
    }

    public static bool IsFitFallWords(string text)
    {
        return false;
    }

    public override void Modify(GameWorld world)
    {
    }
}
