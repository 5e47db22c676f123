/*
 * Surrogate that serializes a Vector2d as doubles X and Y and builds a new Vector2d from them.
 */
using System.Runtime.Serialization;
using Teigha.Geometry;

namespace Klotoida.Axis.SaveToDB
{
    public class Vector2dSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var v2 = (Vector2d)obj;

            info.AddValue("X", v2.X);
            info.AddValue("Y", v2.Y);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // obj is ignored; the newly built value is what the formatter keeps.
            var v2 = new Vector2d(info.GetDouble("X"), info.GetDouble("Y"));

            return v2;
        }
    }
}
