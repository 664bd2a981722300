using System.Collections.Generic;

public class GameSetting
{
    public static GameSetting singleton = new GameSetting();
    public int levelCount { get { return 0; } }
    public string[] specialLevelNames { get { return new string[0]; } }
    public int unlockLevel { get; set; }

    public GameCharacter getCharacter(string word)
    {
        return new GameCharacter() { _char = word };
    }

    public string[] getPinyin(string word)
    {
        return null;
    }

    public GameLevelData getLevel(int index, bool isSpecial)
    {
        return null;
    }

    public void LoadLevelComb(GameLevelData levelData)
    {
    }

    public string GetLevelName(int index)
    {
        return "";
    }
}
