/*
 * ScriptableObject asset holding the list of DataAchievement entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScriptableObjectAchievement : ScriptableObject
{
    public List<DataAchievement> achievement;
}
