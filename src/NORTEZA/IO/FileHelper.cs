/*
 * Saves and loads objects as JSON files under Application.persistentDataPath, with fields
 * serialized as well as properties.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace NORTEZA.IO
{
    public static class FileHelper
    {
        private static readonly JsonSerializerOptions m_Options = new JsonSerializerOptions { IncludeFields = true };

        public static void SaveData(object data, string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            // This creates the folder that holds the file, so a name such as "saves/a.json" works
            // on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(data, data.GetType(), m_Options));
        }

        public static T LoadData<T>(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            if (!File.Exists(path))
            {
                // A missing file gives default(T), null for classes, instead of an exception.
                return default(T);
            }

            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), m_Options);
        }
    }
}
