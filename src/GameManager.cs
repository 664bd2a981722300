using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static int level;
    public static bool isSpecial;
    public static int failCount;
    public static int bestScore;

    public TextMesh nextWord;
    public TextMesh nextWordPinyin;
    public bool touched;
    public Vector2 touchPositionInWorld;
    public PinyinManager pinyinManager;

    public static bool HaveNextLevel()
    {
        return false;
    }

    public static string ToChineseNum(int num)
    {
        return num.ToString();
    }

    public void onGameSucceed()
    {
    }
}
