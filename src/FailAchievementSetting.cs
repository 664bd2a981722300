/*
 * Failure achievement entry: fires when the level's failure count equals failCount.
 */
using UnityEngine;

public class FailAchievementSetting: LevelAchievement
{
    public string achievement;
    public int failCount;
}
