/*
 * Tracks per-level play events and fires achievements from fixed setting tables, where firing only
 * writes a log line. LevelStart, LevelFail and LevelSucceed keep the shared level number and
 * failure count. CombWord and FallWord count word events, and Clear resets those counts at each
 * level start, failure and success. Each check filters a table with FitLevel and an exact count
 * match, so an entry fires at the moment its count is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Achievements
{
    /// <summary>
    /// Matched on exact level number only; these entries do not go through FitLevel.
    /// </summary>
    private static readonly SuccessAchievementSetting[] success = new[]{
        new SuccessAchievementSetting{achievement="这游戏很休闲",levelNumber=1},
        new SuccessAchievementSetting{achievement="finish",levelNumber=20}
    };
    /// <summary>
    /// An entry without a level number fits every level via FitLevel; at level 17 the first failure
    /// fires the second entry, and the second failure fires the first and third.
    /// </summary>
    private static readonly FailAchievementSetting[] fails = new[]{
        new FailAchievementSetting{achievement="菜",failCount=2},
        new FailAchievementSetting{achievement="这才是开始",failCount=1,levelNumber = 17},
        new FailAchievementSetting{achievement="你以为这游戏很简单",failCount=2,levelNumber = 17}
    };

    /// <summary>
    /// The time field is the combination count that triggers an entry, defaulting to 1; the first
    /// entry fits levels 17 and 18 and fires on its second combination there.
    /// </summary>
    private static readonly WordAchievementSetting[] wordSettings = new WordAchievementSetting[]{
        new WordAchievementSetting{word="囚", levelNumbers=new[] { 17, 18 } , time=2},
        new WordAchievementSetting{word="釛",levelNumber = 4},
        new WordAchievementSetting{word="夫",levelNumber = 5},
        new WordAchievementSetting{word="仁",levelNumber = 5},
        new WordAchievementSetting{word="仌",levelNumber = 5},
        new WordAchievementSetting{word="杜",levelNumber = 6},
        new WordAchievementSetting{word="坐",levelNumber = 7},
        new WordAchievementSetting{word="叶",levelNumber = 7},
        new WordAchievementSetting{word="垚",levelNumber = 8},
        new WordAchievementSetting{word="埮",levelNumber = 8},
        new WordAchievementSetting{word="来",levelNumber = 12, time=2},
        new WordAchievementSetting{word="淼",levelNumber = 13}
    };

    private static readonly WordRepeatAchievementSetting[] wordRepeat = new[]{
        new WordRepeatAchievementSetting{word="土",levelNumber = 5, repeat=3},
        new WordRepeatAchievementSetting{word="火",levelNumber = 8, repeat=3},
        new WordRepeatAchievementSetting{word="一",levelNumber = 9 , repeat=3},
    };

    private static readonly string[] words = new string[] { "艹", "金", "米", "囧", "串", "囶", "侠", "国", "兲", "皇", "美", "渣", "珏", "铂", "仙", "墓", "喵", "咕", "汪", "燚", "㵘", "焸", "哭", "兙", "畎", "水", "磊", "丰", "王", "玉", "吓", "六", "汗", "哇", "眯", "咪", "灭", "办", "泪", "旧", "百", "克", "只", "呮", "玨", "苯", "夹", "伞", "关", "针", "钴", "加", "呆", "槑", "梱", "晶", "烟", "奎", "岩", "噩", "烂", "玐", "埋", "昊", "犬", "干", "下", "天", "白", "桂", "灶", "困", "甲", "唱", "完" };
    private static readonly string[] wordsInfiniteLevel = new string[] { "由", "术", "吐", "古", "早", "旱", "固", "侣", "咽", "炤", "召", "分", "刃", "刕", "平", "圤", "伏", "木", "洼", "目", "日", "品" };

    static private int unlockCount = 0;
    /// <summary>
    /// -1 matches no level number that a non-negative index can produce, so the first such
    /// LevelStart resets failCount.
    /// </summary>
    static private int levelNumber = -1;
    static private Dictionary<string, int> wordCount = new Dictionary<string, int>();
    static private string lastWord = "";
    static private int lastWordRepeatCount = 0;
    static private int failCount = 0;

    public static void SuccessAchievementCheck()
    {
        var result = System.Array.FindAll(success, e => e.levelNumber == levelNumber);
        foreach (var item in result)
        {
            SetAchievement(item.achievement);
        }
    }

    public static void FailAchievementCheck()
    {
        var result = System.Array.FindAll(fails, e => e.FitLevel(levelNumber) && e.failCount == failCount);
        foreach (var item in result)
        {
            SetAchievement(item.achievement);
        }
    }

    public static void UnlockWorkInfiniteLevel(string word)
    {
    }

    public static void UnlockWord(string word)
    {
        CombWord(word);
    }

    public static void UnlockAchievement(string achievement)
    {
        SetAchievement(achievement);
    }

    static private void SetAchievement(string achievement)
    {
        Debug.Log("UnlockAchievement " + achievement);
    }

    public static void AllWorldUnlockCheck()
    {
    }

    public static void UploadStore()
    {
    }

    public static void CombWord(string word)
    {
        int count;
        // Counts accumulate per word until Clear, and time is compared by equality, so the
        // level-12 entry fires on the second combination of its word and not again on the third.
        if (wordCount.TryGetValue(word, out count))
        {
            count++;
        }
        else
        {
            count = 1;
        }
        wordCount[word] = count;

        var result = System.Array.FindAll(wordSettings, e => e.word == word && e.FitLevel(levelNumber) && e.time == count);
        foreach (var item in result)
        {
            SetAchievement(item.achievement);
        }
    }

    public static void FallWord(string word)
    {
        // Only consecutive identical words count: a run of three of the level-5 entry's word fires
        // it, but any other word in between restarts the run at 1.
        if (lastWord == word)
        {
            lastWordRepeatCount++;
        }
        else
        {
            lastWordRepeatCount = 1;
            lastWord = word;
        }

        var result = System.Array.FindAll(wordRepeat, e => e.word == word && e.FitLevel(levelNumber) && e.repeat == lastWordRepeatCount);
        foreach (var item in result)
        {
            SetAchievement(item.achievement);
        }
    }

    /// <summary>
    /// Leaves failCount and levelNumber untouched, so failure tracking survives these per-attempt
    /// resets.
    /// </summary>
    public static void Clear()
    {
        wordCount.Clear();
        lastWord = "";
        lastWordRepeatCount = 0;
    }

    public static void LevelStart(int levelIndex)
    {
        Clear();
        // This local shadows the static field, hence the class-qualified name below; index 0
        // becomes level 1.
        int levelNumber = levelIndex + 1;
        // Restarting the same level keeps failCount so repeated failures can accumulate; only a
        // different level resets it.
        if (Achievements.levelNumber != levelNumber)
        {
            failCount = 0;
            Achievements.levelNumber = levelNumber;
        }
    }

    public static void LevelFail()
    {
        Clear();
        // Incrementing before the check means the first failure is checked as count 1.
        failCount++;
        FailAchievementCheck();
    }

    public static void LevelSucceed()
    {
        // A success ends the failure streak, so a later attempt at the same level counts from
        // zero.
        failCount = 0;
        Clear();
    }
}
