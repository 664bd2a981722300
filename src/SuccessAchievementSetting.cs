/*
 * Success achievement entry matched by exact level number, not FitLevel.
 */
using UnityEngine;

public class SuccessAchievementSetting
{
    public string achievement;
    public int levelNumber;
}
