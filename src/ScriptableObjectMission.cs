/*
 * A Unity asset type that stores a serialized list of DataMission entries.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ScriptableObjectMission : ScriptableObject
{
    public List<DataMission> weekMissions;
}
