/*
 * Serializable container for a list of ContentWeekMission entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataMission
{
    public List<ContentWeekMission> contentWeekMissions;
}
