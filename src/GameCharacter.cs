using System.Collections.Generic;

/// <summary>
/// One character of the game: its readings, the effect the level gives it, and the patterns it
/// takes part in, each with the character that pattern merges into.
/// </summary>
public class GameCharacter
{
    public string _char;
    public string[] pinyin;
    public string effect;
    public List<CombTo> combTo = new List<CombTo>();

    public static string GetPinyinString(string[] pinyin)
    {
        if (pinyin == null)
        {
            return "";
        }
        return string.Join(" / ", pinyin);
    }
}
