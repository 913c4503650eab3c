/*
 * Serializable mission entry holding a DailyMission, a mission count, gold and diamond rewards,
 * and mission strings.
 */
using System;

[Serializable]
public class ContentWeekMission
{
    public DailyMission dailyMission;
    public int countMission;
    public int gold;
    public int diamond;
    public System.Collections.Generic.List<string> mission;
}
