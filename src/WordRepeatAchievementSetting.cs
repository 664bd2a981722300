/*
 * Achievement named by its word; fires after repeat consecutive identical falls.
 */
using UnityEngine;

public class WordRepeatAchievementSetting : LevelAchievement
{
    public string word;
    public string achievement => word;
    public int repeat;
}
