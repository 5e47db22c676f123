/*
 * Converts objects to and from indented JSON with Json.NET, writing full type names so that
 * derived types come back as the same type. Clone makes a deep copy by sending an object through
 * that round trip.
 */
using Newtonsoft.Json;
using System.Linq;

namespace Autotrack.Models
{
    public class Serializer
    {
        public static string Serialize<T>(T builder) where T : class
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
            };
            string json = JsonConvert.SerializeObject(builder, Formatting.Indented, settings);
            return json;
        }


        public static T Deserialize<T>(string content) where T:class
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
            };
            T c = JsonConvert.DeserializeObject<T>(content, settings);
            return c;
        }

        /// <summary>
        /// Only members that Json.NET serializes are copied, and the clone shares no references
        /// with the source.
        /// </summary>
        public static T Clone<T>(T source) where T : class
        {
            string json = Serialize(source);
            T clone = Deserialize<T>(json);
            return clone;
        }
    }
}
