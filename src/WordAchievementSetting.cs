/*
 * Word achievement named by its word; fires on the time-th combination.
 */
using UnityEngine;

public class WordAchievementSetting : LevelAchievement
{
    public string word;
    public string achievement => word;
    public int time = 1;
}
