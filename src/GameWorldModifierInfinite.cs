using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The endless mode's rules. The subject's characters (chars, chosen in InfiniteLevelUI) fall, the
/// target is one of the results of comb.json that the subject can make (directly or through other
/// results), each met target scores one and a new target follows, and when a new word cannot
/// enter, the best score and its subject are saved and the final score is shown.
/// </summary>
public class GameWorldModifierInfinite : GameWorldModifier
{
    const string pool = "木日月火人土水口";
    public static string chars;

    public TargetText targetText;
    public int score;
    GameWorld world;
    List<string> results;

    static List<string> GetResults(string text)
    {
        var made = new List<string>();
        bool added = true;
        while (added)
        {
            added = false;
            foreach (var pair in GameSetting.singleton.comb)
            {
                if (!made.Contains(pair.Key) && pair.Value.Any(comb => comb.All(c => c == '0' || c == ';' || text.IndexOf(c) >= 0 || made.Contains(c.ToString()))))
                {
                    made.Add(pair.Key);
                    added = true;
                }
            }
        }
        return made;
    }

    public static string GetRandomChars(int count)
    {
        string text;
        do
        {
            var left = pool;
            text = "";
            for (int i = 0; i < count; i++)
            {
                int index = Random.Range(0, left.Length);
                text += left[index];
                left = left.Remove(index, 1);
            }
        } while (!IsFitFallWords(text));
        return text;
    }

    public static bool IsFitFallWords(string text)
    {
        return GetResults(text).Count > 0;
    }

    public override void Modify(GameWorld world)
    {
        this.world = world;
        // The endless mode merges by comb.json, whichever level was played before it.
        world.levelData.comb = null;
        world.levelData.effects = null;
        GameSetting.singleton.LoadLevelComb(world.levelData);
        results = GetResults(chars);
        world.getNextWord = () => chars[Random.Range(0, chars.Length)].ToString();
        world.onTargetMet = OnTargetMet;
        world.onGameOver = OnGameOver;
        NextTarget();
        targetText.playShow(world.targets[0]);
    }

    void NextTarget()
    {
        world.targets.Clear();
        world.targets.Add(results[Random.Range(0, results.Count)]);
    }

    void OnTargetMet(string word)
    {
        score++;
        NextTarget();
        targetText.textAnimation.Play("FitWordTarget", 0, 0f);
        targetText.getNextTarget = () => targetText.playShow(world.targets[0]);
    }

    void OnGameOver()
    {
        if (score > FileBasedPrefs.GetInt(InfiniteLevelUI.bestScoreKey, 0))
        {
            FileBasedPrefs.SetInt(InfiniteLevelUI.bestScoreKey, score);
            FileBasedPrefs.SetString(InfiniteLevelUI.bestFallKey, chars);
        }
        var ui = world.gameManager.ui;
        ui.finalScoreTextMesh.text = GameManager.ToChineseNum(score) + "题";
        ui.finalScoreTextMesh_EN.text = score + " Pages";
        world.gameManager.OnGameOver();
    }
}
