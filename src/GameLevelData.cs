/*
 * Turns a level definition into the data a round needs: board size, target, score, candidate
 * count, combination data, effects and the characters to draw from. Layout and unlock rows are
 * reversed so that index 0 is the bottom row, matching the game board where y counts upward, and
 * both are stored in fixed 6 by 9 arrays. getLevelCharArray expands weighted characters into a
 * flat draw pool.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

using UnityEngine;

public class GameLevelDataChar
{
    public string _char;
    public float weight;
}

public class GameLevelData
{
    public int height;
    public int width;
    /// <summary>
    /// Indexed [column, row] with row 0 at the bottom; '\0' means no preset character.
    /// </summary>
    public char[,] grids;
    public bool[,] unlockGrids;
    public GameLevelDataChar[] chars = new GameLevelDataChar[0];
    public string target = "";
    public int score = 1;
    public int candidate = 6;
    public Comb comb;
    public Dictionary<string, string> effects;
    public string succeedAnimation;
    public GameLevelData(Level level)
    {
        this.target = level.target;
        this.score = level.score;
        this.candidate = level.candidate;
        height = level.height;
        width = level.width;
        var grids = level.grids;
        comb = level.comb;

        effects = level.effects;
        succeedAnimation = level.succeedAnimation;
        if (grids != null)
        {
            // A wrong row count or row width is only logged; parsing continues with whatever rows
            // are there, and cells past the 6 by 9 array are left out.
            this.grids = new char[6, 9];
            if (grids.Length != 9)
            {
                Debug.LogError("level target " + level.target + " grids height " + grids.Length);
            }
            System.Array.Reverse(grids);
            for (int j = 0; j < grids.Length && j < 9; j++)
            {
                // Spaces are stripped first, so they can be used to align the text; '0' cells are
                // left unset.
                string line = grids[j].Replace(" ", "");
                if (line.Length != 6)
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        Debug.Log(line[i]);
                    }
                    Debug.LogError("level target " + level.target + " grids width " + line.Length + " " + grids[j] + " => " + line);
                }
                for (int i = 0; i < line.Length && i < 6; i++)
                {
                    if (line[i] != '0')
                    {
                        this.grids[i, j] = line[i];
                    }
                }
            }
        }
        var unlock = level.unlock;
        {
            if (unlock != null)
            {
                unlockGrids = new bool[6, 9];
                if (unlock.Length != 9)
                {
                    Debug.LogError("level target " + level.target + " grids height " + unlock.Length);
                }
                System.Array.Reverse(unlock);
                for (int j = 0; j < unlock.Length && j < 9; j++)
                {
                    string line = unlock[j].Replace(" ", "");
                    if (line.Length != 6)
                    {
                        Debug.LogError("level target " + level.target + " grids width " + line.Length + " " + unlock[j] + " => " + line);
                    }
                    for (int i = 0; i < line.Length && i < 6; i++)
                    {
                        // Only '1' unlocks a cell; any other character leaves it false.
                        if (line[i] == '1')
                        {
                            unlockGrids[i, j] = true;

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads only the basic fields. height and width default to 0 when absent, and the layout,
    /// unlock cells and chars keep their defaults.
    /// </summary>
    public GameLevelData(JObject json)
    {
        target = json["target"].Value<string>();
        score = json["score"].Value<int>();
        candidate = json["candidate"].Value<int>();
        height = json.ContainsKey("height") ? json["height"].Value<int>() : 0;
        width = json.ContainsKey("width") ? json["width"].Value<int>() : 0;
    }
    /// <summary>
    /// Repeats each character once per started unit of weight, because the integer j counts up
    /// while it is below the float weight: weight 2.5 gives 3 copies, 2 gives 2, and 0 gives none.
    /// </summary>
    public List<string> getLevelCharArray()
    {
        var result = new List<string>();
        for (int i = 0; i < chars.Length; i++)
        {
            var thisLevelDataChar = chars[i];
            for (int j = 0; j < thisLevelDataChar.weight; j++)
            {
                result.Add(thisLevelDataChar._char);
            }
        }
        Debug.Log(string.Join("|", result));
        return result;

    }
}
