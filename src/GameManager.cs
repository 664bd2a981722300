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
    public GameLevel gameLevel;
    public GameUI gameUI;
    public GameTarget gameTarget;

    /// <summary>
    /// Loads the chosen level into GameLevel: its chars, its board with the preset cells (locked
    /// unless the level unlocks them), its target, and its name in GameUI; then starts the round.
    /// </summary>
    void Start()
    {
        GameLevelData levelData = GameSetting.singleton.getLevel(level, isSpecial);
        GameSetting.singleton.LoadLevelComb(levelData);
        gameLevel.levelStartChars = levelData.getLevelCharArray();
        gameLevel.initBoard(levelData.width, levelData.height);
        if (levelData.grids != null)
        {
            for (int x = 0; x < levelData.grids.GetLength(0); x++)
            {
                for (int y = 0; y < levelData.grids.GetLength(1); y++)
                {
                    if (levelData.grids[x, y] != '\0')
                    {
                        bool unlock = levelData.unlockGrids != null && levelData.unlockGrids[x, y];
                        gameLevel.SetWord(x, y, levelData.grids[x, y].ToString(), !unlock);
                    }
                }
            }
        }
        gameTarget.SetTarget(levelData.target, levelData.score);
        string name = isSpecial ? GameSetting.singleton.specialLevelNames[level] : GameSetting.singleton.GetLevelName(level);
        string number = isSpecial ? name : "LEVEL " + (level + 1);
        gameUI.levelText.text = name;
        gameUI.levelTextMesh.text = name;
        gameUI.levelText_EN.text = number;
        gameUI.levelTextMesh_EN.text = number;
        gameUI.succeedAnimationName = levelData.succeedAnimation;
        gameLevel.init(true);
    }

    void Update()
    {
        touched = Input.GetMouseButton(0);
        touchPositionInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void onGameSucceed()
    {
        Achievements.SuccessAchievementCheck();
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
