// Replacement for SaveGameFree (BayatGames.SaveGameFree): each key is kept as a JSON file in
// Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

        public static void Save<T>(string identifier, T obj)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(obj));
        }

        public static T Load<T>(string identifier) =>
            Exists(identifier) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier))) : default(T);

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));
    }
}
