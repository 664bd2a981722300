/*
 * FitLevel prefers the levelNumbers list; otherwise levelNumber 0 fits any level, e.g. {17,18}
 * fits 18.
 */
using UnityEngine;

public class LevelAchievement
{
    public int[] levelNumbers;
    public int levelNumber;

    public bool FitLevel(int levelNumber)
    {
        if (this.levelNumbers != null)
        {
            return System.Array.IndexOf(this.levelNumbers, levelNumber) >= 0;
        }

        return this.levelNumber == 0 || this.levelNumber == levelNumber;
    }
}
