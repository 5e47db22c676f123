/*
 * Serialization surrogate that writes a Point2d as doubles X and Y and rebuilds it from them.
 */
using System.Runtime.Serialization;

using Teigha.Geometry;

namespace Klotoida.Axis.SaveToDB
{
    public class Point2dSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {

            var p2 = (Point2d)obj;

            info.AddValue("X", p2.X);
            info.AddValue("Y", p2.Y);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // A new boxed Point2d is returned and obj is ignored; the formatter keeps the returned
            // value.
            var p2 = new Point2d(info.GetDouble("X"), info.GetDouble("Y"));

            return p2;
        }
    }
}
