// Replacement for the "Save Game Free" asset (BayatGames.SaveGameFree.SaveGame): not its code. Each
// identifier is kept as a JSON file (Newtonsoft.Json) in Application.persistentDataPath, the game
// folder's SaveGame/. Only the three calls the game makes.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Resolver() };

        public static void Save<T>(string identifier, T obj)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(identifier), JsonConvert.SerializeObject(obj, settings));
        }

        public static T Load<T>(string identifier) { return Load(identifier, default(T)); }

        public static T Load<T>(string identifier, T defaultValue)
        {
            var path = PathOf(identifier);
            if (!File.Exists(path)) return defaultValue;
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), settings);
        }

        static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier + ".json"); }

        /// <summary>Writes properties with private setters, and makes objects without a parameterless
        /// constructor (the game's AudioProfile) without calling one.</summary>
        class Resolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (member is PropertyInfo pi && pi.GetSetMethod(true) != null) p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(Type.EmptyTypes) == null)
                    c.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
                return c;
            }
        }
    }
}
