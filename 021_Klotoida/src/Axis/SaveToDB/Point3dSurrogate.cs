/*
 * Serialization surrogate that stores a Point3d as three doubles under X, Y and Z and restores it
 * from those keys.
 */
using System.Runtime.Serialization;

using Teigha.Geometry;

namespace Klotoida.Axis.SaveToDB
{
    public class Point3dSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {

            var p3 = (Point3d)obj;

            info.AddValue("X", p3.X);
            info.AddValue("Y", p3.Y);
            info.AddValue("Z", p3.Z);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // Returns a fresh struct; the passed obj is not filled in.
            var p3 = new Point3d(info.GetDouble("X"), info.GetDouble("Y"), info.GetDouble("Z"));

            return p3;
        }
    }
}
