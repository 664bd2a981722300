using System.Collections.Generic;

public class GameCharacter
{
    public string _char;
    public string[] pinyin;
    public string effect;
    public List<CombTo> combTo = new List<CombTo>();

    public static string GetPinyinString(string[] pinyin)
    {
        return pinyin == null ? "" : string.Join(" / ", pinyin);
    }
}
