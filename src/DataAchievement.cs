/*
 * Serializable pairing of an Achievement type with its list of ContentAchievement entries.
 */
using System;

[Serializable]
public class DataAchievement
{
    public Achievement typeAchievement;
    public System.Collections.Generic.List<ContentAchievement> contentWeekMissions;
}
