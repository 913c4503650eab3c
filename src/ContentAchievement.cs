/*
 * Serializable record of a mission count, a diamond reward and a list of mission strings.
 */
using System;

[Serializable]
public class ContentAchievement
{
    public int countMission;
    public int diamond;
    public System.Collections.Generic.List<string> mission;
}
