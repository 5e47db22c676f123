/*
 * Builds TypedValue entries by pairing a value with a DXF group code chosen from its type. This is
 * done either through typed overloads or through a generic overload that looks the type up in a
 * shared table. On both paths, 2D points are lifted to 3D at Z 0 and object ids are stored as
 * their handle, and the generic path also stores enums as their int value.
 */
using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public static class CADTypedValueHelpers
    {
        public static TypedValue Create(bool b)
        {
            return new TypedValue((int)DxfCode.Bool, b);
        }
        /// <summary>
        /// Only the int and string overloads are extension methods, so 5.Create() works, while
        /// other types need a call such as CADTypedValueHelpers.Create(x).
        /// </summary>
        public static TypedValue Create(this int i)
        {
            return new TypedValue((int)DxfCode.Int32, i);
        }
        public static TypedValue Create(double d)
        {
            return new TypedValue((int)DxfCode.XReal, d);
        }
        public static TypedValue Create(this string s)
        {
            return new TypedValue((int)DxfCode.Text, s);
        }
        public static TypedValue Create(Point2d pt)
        {
            return new TypedValue((int)DxfCode.XCoordinate, pt.To3d());
        }
        public static TypedValue Create(Point3d pt)
        {
            return new TypedValue((int)DxfCode.XCoordinate, pt);
        }
        public static TypedValue Create(ObjectId oid)
        {
            var code = (int)DxfCode.Handle;
            var td = new TypedValue(code, oid.Handle);

            return td;
        }

        /// <summary>
        /// For exact matches, overload resolution prefers the non-generic overloads. This version
        /// therefore serves types such as short, byte, long, float and enums, plus any call that
        /// names T explicitly.
        /// </summary>
        public static TypedValue Create<T>(T val)
        {
            Type valType = typeof(T);

            object newVal = val;
            if (valType.IsEnum)
            {
                // Unboxing through object to int works only for int-backed enums; an enum with
                // another underlying type throws InvalidCastException here.
                var enumInt = (int)(object)val;
                newVal = enumInt;
                valType = typeof(int);
            }

            // A type missing from Codes fails with NotImplementedException instead of falling back
            // to a default code.
            if (!Codes.ContainsKey(valType))
                throw new NotImplementedException($"Type {valType.Name} is not added to CADTypedValueExtensions");

            var code = Codes[valType];

            if (newVal is Point2d pt)
                newVal = pt.To3d();

            if (newVal is ObjectId oid)
                newVal = oid.Handle;

            var td = new TypedValue((int)code, newVal);

            return td;
        }

        /// <summary>
        /// This dictionary is public and writable, so entries added at runtime widen what the
        /// generic overload accepts. Float shares XReal with double, and both point types use
        /// XCoordinate.
        /// </summary>
        public static Dictionary<Type, DxfCode> Codes = new Dictionary<Type, DxfCode>
        {
            { typeof(bool), DxfCode.Bool  },
            { typeof(int), DxfCode.Int32  },
            { typeof(short), DxfCode.Int16 },
            { typeof(byte), DxfCode.Int8  },
            { typeof(long), DxfCode.Int64  },
            { typeof(double), DxfCode.XReal  },
            { typeof(float), DxfCode.XReal },
            { typeof(string), DxfCode.Text  },
            { typeof(Point2d), DxfCode.XCoordinate  },
            { typeof(Point3d), DxfCode.XCoordinate  },
            { typeof(ObjectId), DxfCode.Handle },
        };
    }
}
