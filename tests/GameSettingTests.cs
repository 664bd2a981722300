/*
 * Checks GameSetting against the level files in Resources. getLevel(index, special) builds
 * GameLevelData, and LoadLevelComb fills each character's combTo from comb.json or from the
 * level's own comb. ToChineseNum and the saved unlockLevel are also covered. getCharacter hands
 * out cached objects, so a later LoadLevelComb replaces the patterns inside them rather than the
 * objects. Most tests build a fresh GameSetting, and the last one loads every level in turn and
 * proves that each target can be made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class GameSettingTests
{
    static string[] Patterns(GameSetting setting, string word)
    {
        // Each pattern is listed as result=pattern and sorted, so the comparison does not depend
        // on load order.
        return setting.getCharacter(word).combTo.Select(c => c._char._char + "=" + c.comb).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void LevelReadThroughGameSettingHasItsCharsAndBoard()
    {
        var data = new GameSetting().getLevel(4, false);
        Assert.Equal(new[] { "人", "土", "土" }, data.getLevelCharArray().ToArray());
        // The target and the preset character at column 2, row 1 are joined into one string.
        Assert.Equal("坐人", "" + data.target + data.grids[2, 1]);
        Assert.True(data.unlockGrids[2, 1]);
    }

    [Fact]
    public void LoadLevelCombGivesEachCharacterEveryPatternItIsIn()
    {
        var setting = new GameSetting();
        var wood = setting.getCharacter("木");
        // Level 3's data gives 炎 the fire effect. Loading level 0 afterwards clears it again,
        // while the 木 object stays the same one.
        setting.LoadLevelComb(setting.getLevel(3, false));
        Assert.Equal("fire", setting.getCharacter("炎").effect);
        setting.LoadLevelComb(setting.getLevel(0, false));
        Assert.Same(wood, setting.getCharacter("木"));
        // "木木" holds 木 twice but is listed once; results point at the cached characters.
        Assert.Equal(new[] { "休=人木", "呆=口;木", "杏=木;口", "杜=木土", "林=木木", "森=木;林", "沐=水木" }, Patterns(setting, "木"));
        // The 森 inside 林's only pattern is the same cached object getCharacter returns.
        Assert.Same(setting.getCharacter("森"), setting.getCharacter("林").combTo.Single()._char);
        Assert.Null(setting.getCharacter("炎").effect);
    }

    [Fact]
    public void LevelsOwnCombReplacesCombJson()
    {
        var setting = new GameSetting();
        setting.LoadLevelComb(setting.getLevel(0, false));
        // Loading the special level 0 replaces comb.json's patterns, so 木 is left with none.
        setting.LoadLevelComb(setting.getLevel(0, true));
        Assert.Equal(new[] { "吅=口口", "品=口;吅" }, Patterns(setting, "口"));
        Assert.Empty(setting.getCharacter("木").combTo);
        Assert.Equal("吅", setting.getLevel(0, true).comb.GetCombResult("口口"));
    }

    [Fact]
    public void ToChineseNum()
    {
        Assert.Equal("三", GameManager.ToChineseNum(3));
        Assert.Equal("十", GameManager.ToChineseNum(10));
        Assert.Equal("十二", GameManager.ToChineseNum(12));
        Assert.Equal("二十", GameManager.ToChineseNum(20));
        Assert.Equal("一百零五", GameManager.ToChineseNum(105));
    }

    [Fact]
    public void UnlockLevelSurvivesANewInstance()
    {
        // Pointing GAME_SAVE_DIR at a new temp folder makes the save start empty. Writing through
        // one instance and reading through another shows the value is stored, not kept per
        // instance.
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        Assert.Equal(0, new GameSetting().unlockLevel);
        new GameSetting().unlockLevel = 3;
        Assert.Equal(3, new GameSetting().unlockLevel);
    }

    /// <summary>
    /// Every level loads, each character it can show has a reading, and each target can be made
    /// from the level's falling and preset characters with the patterns the level plays with.
    /// </summary>
    [Fact]
    public void EveryLevelsDataIsComplete()
    {
        var setting = new GameSetting();
        // The normal levels come first, then the special ones, six in all.
        var levels = Enumerable.Range(0, setting.levelCount).Select(i => setting.getLevel(i, false))
            .Concat(Enumerable.Range(0, setting.specialLevelNames.Length).Select(i => setting.getLevel(i, true))).ToList();
        Assert.Equal(6, levels.Count);
        foreach (var data in levels)
        {
            setting.LoadLevelComb(data);
            var made = new HashSet<string>(data.chars.Select(c => c._char));
            if (data.grids != null)
            {
                // '\0' marks an empty cell and '*' a marked cell (see LevelDataTests), so neither
                // counts as a character.
                made.UnionWith(data.grids.Cast<char>().Where(c => c != '\0' && c != '*').Select(c => c.ToString()));
            }
            // A level without its own comb uses comb.json copied next to the test binaries.
            var comb = data.comb ?? new Comb(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "comb.json")));
            // The loop adds results until a pass adds nothing. A pattern counts once every
            // character in it except '0' and ';' is already made. From {木}, the first pass adds 林
            // (木木), the next adds 森 (木;林), and the one after adds nothing, which ends the loop.
            for (int before = -1; before != made.Count;)
            {
                before = made.Count;
                foreach (var pair in comb.Where(p => p.Value.Any(pattern => pattern.Where(c => c != '0' && c != ';').All(c => made.Contains(c.ToString())))))
                {
                    made.Add(pair.Key);
                }
            }
            // Target characters are checked for a reading even when they could not be made.
            foreach (var word in made.Concat(data.target.Select(c => c.ToString())))
            {
                Assert.True(setting.getPinyin(word) != null, word + " has no pinyin");
            }
            foreach (char target in data.target)
            {
                Assert.True(made.Contains(target.ToString()), target + " cannot be made");
            }
        }
    }
}
