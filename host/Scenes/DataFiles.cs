using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Reads the game's data files (host/Data/*.json, copied next to the program) into the game's
    /// ScriptableObject classes, as Unity would load the assets.
    /// </summary>
    public static class DataFiles
    {
        static readonly JsonSerializerOptions Options = MakeOptions();

        static JsonSerializerOptions MakeOptions()
        {
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new JsonStringEnumConverter());
            return options;
        }

        /// <summary>The language table: 0 English, 1 Russian, 2 German (LoadingManager's numbers).</summary>
        public static ScriptableObjectLanguage LoadLanguage()
        {
            ScriptableObjectLanguage data = ScriptableObject.CreateInstance<ScriptableObjectLanguage>();
            data.listLanguages = Read<List<DataLanguage>>("language.json", "listLanguages");
            return data;
        }

        /// <summary>The daily missions: four slots, each a list of missions to draw from.</summary>
        public static ScriptableObjectMission LoadMission()
        {
            ScriptableObjectMission data = ScriptableObject.CreateInstance<ScriptableObjectMission>();
            data.weekMissions = Read<List<DataMission>>("missions.json", "weekMissions");
            return data;
        }

        /// <summary>The achievements: fifteen slots in AchievementManager's slot order, each with its tiers.</summary>
        public static ScriptableObjectAchievement LoadAchievement()
        {
            ScriptableObjectAchievement data = ScriptableObject.CreateInstance<ScriptableObjectAchievement>();
            data.achievement = Read<List<DataAchievement>>("achievements.json", "achievement");
            return data;
        }

        static T Read<T>(string file, string property)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Data", file);
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                return document.RootElement.GetProperty(property).Deserialize<T>(Options);
            }
        }
    }
}
