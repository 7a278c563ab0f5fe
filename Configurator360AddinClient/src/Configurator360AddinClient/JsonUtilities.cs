/*
 * Reads a whole file and deserializes it with Json.NET, and writes an object back as JSON while
 * leaving out null members.
 */
using Newtonsoft.Json;
using System.IO;

namespace Configurator360AddinClient
{
    class JsonUtilities
    {
        internal static T ReadJsonFile<T>(string path)
        {
            T response;
            using (StreamReader file = new StreamReader(path))
            {
                response = JsonConvert.DeserializeObject<T>(file.ReadToEnd());
            }
            return response;
        }


        internal static void WriteJsonFile<T>(string path, T output)
        {
            JsonSerializer serializer = new JsonSerializer()
            {
                NullValueHandling = NullValueHandling.Ignore
            };

            // The false argument overwrites any existing file. Disposing the writers flushes the
            // JSON to disk.
            using (StreamWriter sw = new StreamWriter(path, false))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, output);
            }
        }

        
    }
}
