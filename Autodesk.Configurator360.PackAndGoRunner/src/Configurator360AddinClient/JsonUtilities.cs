/*
 * Reads a whole file and deserializes it as one JSON object with Json.NET, and serializes an
 * object back to a file, replacing any existing file.
 */
using System.IO;
using Newtonsoft.Json;

namespace Configurator360AddinClient
{
    internal class JsonUtilities
    {
        internal static T ReadJsonFile<T>(string path)
        {
            using (var inputFile = new StreamReader(path))
            {
                return JsonConvert.DeserializeObject<T>(inputFile.ReadToEnd());
            }
        }

        internal static void WriteJsonFile<T>(string path, T output)
        {
            var serializer = new JsonSerializer();
            // Null members are left out, so an output with no Error or file lists is written as an
            // object without those keys.
            serializer.NullValueHandling = NullValueHandling.Ignore;
            using (var sw = new StreamWriter(path, append: false))
            using (var writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, output);
            }
        }
    }
}
