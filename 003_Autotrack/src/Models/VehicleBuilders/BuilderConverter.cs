/*
 * Reads the JSON for a field it is attached to, such as BuilderBase's private rear-axle list. A
 * JSON array becomes a RearAxleType list, objects and scalars are read as the requested type, and
 * booleans, nulls, end tokens, dates and bytes give null. Writing is switched off through
 * CanWrite, so values are serialized the ordinary way.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Autotrack.Models.VehicleBuilders
{
	internal class BuilderConverter : JsonConverter
	{
		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType)
		{
			throw new NotImplementedException();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			switch (reader.TokenType)
			{
				// An array is always read as a List of RearAxleType, whatever objectType is.
				case JsonToken.StartArray:
					return serializer.Deserialize(reader, typeof(List<RearAxleType>));
				case JsonToken.None:
				case JsonToken.StartObject:
				case JsonToken.StartConstructor:
				case JsonToken.PropertyName:
				case JsonToken.Comment:
				case JsonToken.Raw:
				case JsonToken.Integer:
				case JsonToken.Float:
				case JsonToken.String:
					return serializer.Deserialize(reader, objectType);
				case JsonToken.Boolean:
				case JsonToken.Null:
					return null;
				case JsonToken.Undefined:
				case JsonToken.EndObject:
				case JsonToken.EndArray:
				case JsonToken.EndConstructor:
				case JsonToken.Date:
				case JsonToken.Bytes:
					return null;
				default:
					var t = JObject.Load(reader);
					return string.Empty;
			}
		}

		public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
		{
			throw new NotImplementedException();
		}
	}
}
