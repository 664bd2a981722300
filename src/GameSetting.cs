/*
 * Reads the game's data from Resources: the normal and special levels, the combination patterns
 * (result character -> patterns) and the readings. Each character has one cached GameCharacter;
 * LoadLevelComb fills their patterns for the level about to be played.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameSetting
{
    private static GameSetting _singleton;
    public static GameSetting singleton
    {
        get
        {
            if (_singleton == null)
            {
                _singleton = new GameSetting();
            }
            return _singleton;
        }
    }

    private Levels levels;
    private Levels specialLevels;
    public Comb comb { get; private set; }
    private Pinyin pinyin;
    private Dictionary<string, GameCharacter> characters = new Dictionary<string, GameCharacter>();

    public GameSetting()
    {
        levels = new Levels(LoadText("levels"));
        specialLevels = new Levels(LoadText("specialLevels"));
        comb = new Comb(LoadText("comb"));
        pinyin = new Pinyin(LoadText("pinyin"));
    }

    private static string LoadText(string name)
    {
        return Resources.Load<TextAsset>(name).text;
    }

    public int levelCount => levels.Length;

    public string[] specialLevelNames
    {
        get
        {
            var names = new string[specialLevels.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = specialLevels[i].name;
            }
            return names;
        }
    }

    /// <summary>
    /// Index of the highest unlocked normal level, saved so that it lasts from run to run.
    /// </summary>
    public int unlockLevel
    {
        get
        {
            return FileBasedPrefs.GetInt("unlockLevel", 0);
        }
        set
        {
            FileBasedPrefs.SetInt("unlockLevel", value);
        }
    }

    public string GetLevelName(int index)
    {
        return levels[index].name;
    }

    /// <summary>
    /// Each character of the level's chars string becomes one draw of weight 1, so a repeated
    /// character falls more often.
    /// </summary>
    public GameLevelData getLevel(int index, bool isSpecial)
    {
        Level level = isSpecial ? specialLevels[index] : levels[index];
        var levelData = new GameLevelData(level);
        string chars = level.chars;
        levelData.chars = new GameLevelDataChar[chars.Length];
        for (int i = 0; i < chars.Length; i++)
        {
            levelData.chars[i] = new GameLevelDataChar() { _char = chars[i].ToString(), weight = 1 };
        }
        return levelData;
    }

    public string[] getPinyin(string word)
    {
        string[] result;
        pinyin.TryGetValue(word, out result);
        return result;
    }

    public GameCharacter getCharacter(string word)
    {
        GameCharacter character;
        if (!characters.TryGetValue(word, out character))
        {
            character = new GameCharacter() { _char = word, pinyin = getPinyin(word) };
            characters[word] = character;
        }
        return character;
    }

    /// <summary>
    /// Replaces every character's patterns with those of the level's own comb, or of comb.json when
    /// it has none. A pattern is added once to each distinct character in it; the characters are
    /// created here, so one made later has no pattern to miss. Then the level's effects are set.
    /// </summary>
    public void LoadLevelComb(GameLevelData levelData)
    {
        foreach (var character in characters.Values)
        {
            character.combTo.Clear();
            character.effect = null;
        }
        Comb levelComb = levelData.comb != null ? levelData.comb : comb;
        foreach (var pair in levelComb)
        {
            GameCharacter result = getCharacter(pair.Key);
            foreach (string pattern in pair.Value)
            {
                foreach (char c in pattern.Distinct())
                {
                    if (c != '0' && c != ';')
                    {
                        getCharacter(c.ToString()).combTo.Add(new CombTo() { _char = result, comb = pattern });
                    }
                }
            }
        }
        if (levelData.effects != null)
        {
            foreach (var effect in levelData.effects)
            {
                getCharacter(effect.Key).effect = effect.Value;
            }
        }
    }
}
