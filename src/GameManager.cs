using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static int level;
    public static bool isSpecial;
    public static int failCount;
    public static int bestScore = FileBasedPrefs.GetInt("bestScore", 0);

    public TextMesh nextWord;
    public TextMesh nextWordPinyin;
    public bool touched;
    public Vector2 touchPositionInWorld;
    public PinyinManager pinyinManager;

    public void onGameSucceed()
    {
    }

    /// <summary>
    /// Whether a normal level follows the current one.
    /// </summary>
    public static bool HaveNextLevel()
    {
        return level + 1 < GameSetting.singleton.levelCount;
    }

    /// <summary>
    /// Writes 0 to 9999 in Chinese numerals: 12 is 十二 (no leading 一 before 十), and a zero
    /// inside the number is read once, so 105 is 一百零五 and 1010 is 一千零一十.
    /// </summary>
    public static string ToChineseNum(int num)
    {
        const string digits = "零一二三四五六七八九";
        string[] units = { "", "十", "百", "千" };
        if (num == 0)
        {
            return "零";
        }
        string result = "";
        bool zero = false;
        for (int unit = 3, scale = 1000; unit >= 0; unit--, scale /= 10)
        {
            int digit = num / scale % 10;
            if (digit == 0)
            {
                zero = result.Length > 0;
                continue;
            }
            if (zero)
            {
                result += "零";
                zero = false;
            }
            result += digits[digit] + units[unit];
        }
        if (num >= 10 && num < 20)
        {
            result = result.Substring(1);
        }
        return result;
    }
}
