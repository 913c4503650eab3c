/*
 * ScriptableObject asset holding the list of DataLanguage entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScriptableObjectLanguage : ScriptableObject
{
    public List<DataLanguage> listLanguages;
}
