using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands
{
    /// <summary>
    /// Provides extension methods for working with block references and their attributes in a database transaction.
    /// These methods enable retrieval, manipulation, and repositioning of block attributes, as well as access to
    /// specific attribute values.
    /// </summary>
    /// <remarks>The methods in this class are intended to simplify common tasks when working with block
    /// references in Teigha.NET. All operations should be performed within a valid transaction context. Attribute
    /// values can be read or set by their tag names, and attributes can be moved, repositioned, or queried as a group.
    /// These extensions are useful for automating block editing, data extraction, and layout management in BricsCAD or
    /// other Teigha-based applications.</remarks>
    public static class BlockReference_Extensions
    {
        /// <summary>
        /// Retrieves a list of all attribute references associated with the specified block reference.
        /// </summary>
        /// <param name="br">The block reference from which to obtain attribute references. Cannot be null.</param>
        /// <param name="tr">The active transaction context used to access the block reference and its attributes. Cannot be null.</param>
        /// <returns>A list of <see cref="AttributeReference"/> objects representing the attributes of the block reference. The
        /// list will be empty if the block reference contains no attributes.</returns>
        public static IList<AttributeReference> GetBlockAttributes(this BlockReference br, Transaction tr)
        {
            List<AttributeReference> ars = new List<AttributeReference>();
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference? ar = tr.GetObject(id, OpenMode.ForRead) as AttributeReference;
                if (ar != null)
                    ars.Add(ar);
            }
            return ars;
        }

        /// <summary>
        /// Moves the attributes of the specified block reference by the given displacement vector.
        /// </summary>
        /// <remarks>All attributes within the block reference are moved by the same displacement. Use
        /// this method to reposition attributes programmatically without altering the block geometry.</remarks>
        /// <param name="br">The block reference whose attributes will be moved. This parameter cannot be null.</param>
        /// <param name="tr">The active transaction used to access and modify the block reference attributes. This parameter cannot be null.</param>
        /// <param name="move">A vector specifying the amount to move each attribute. Each attribute is displaced by this vector.</param>
        public static void MoveAttributes(this BlockReference br, Transaction tr, Vector3d move)
        {
            IList<AttributeReference> ars = br.GetBlockAttributes(tr);
            Matrix3d matrix = Matrix3d.Displacement(move);
            foreach (AttributeReference ar in ars)
            {
                // Each attribute is opened for write only for the transform and then downgraded,
                // so it stays read-only in the transaction afterwards.
                ar.UpgradeOpen();
                ar.TransformBy(matrix);
                ar.DowngradeOpen();
            }
        }

        /// <summary>
        /// Repositions all attributes of the specified block reference so that the first attribute moves to a
        /// new position and all other attributes maintain their relative offsets.
        /// </summary>
        /// <remarks>The method calculates a displacement based on the difference between the specified
        /// position and the first attribute's current position. All subsequent attributes retain their relative
        /// positions to the first attribute. This is useful for preserving the layout of block attributes when moving a
        /// block reference.</remarks>
        /// <param name="br">The block reference whose attributes are to be repositioned.</param>
        /// <param name="tr">The transaction context used to access and modify the block reference and its attributes.</param>
        /// <param name="newPosition">The new position for the first attribute. All other attributes are repositioned relative to this point.</param>
        public static void RepositionAttributes(this BlockReference br, Transaction tr, Vector3d newPosition)
        {
            IList<AttributeReference> ars = br.GetBlockAttributes(tr);
            // The first attribute alone sets the displacement; every later one is moved by the
            // same vector and keeps its offset to the first.
            Boolean first = true;
            // With no attributes the loop never runs, so this default matrix is never applied.
            Matrix3d matrix = new Matrix3d();
            foreach (AttributeReference ar in ars)
            {
                ar.UpgradeOpen();
                if (first)
                {
                    // Z is dropped, so only the first attribute's XY moves to newPosition while
                    // any Z offset it has stays unchanged.
                    var currentPosition = new Point3d(ar.Position.X, ar.Position.Y, 0);
                    var difference = newPosition - currentPosition.GetAsVector();
                    matrix = Matrix3d.Displacement(difference);
                    first = false;
                }
                ar.TransformBy(matrix);
                ar.DowngradeOpen();
            }
        }

        /// <summary>
        /// Retrieves the value of the attribute with the specified tag from a block reference.
        /// </summary>
        /// <remarks>This method is typically used when reading metadata or custom properties stored as
        /// attributes in a block reference.</remarks>
        /// <param name="br">The block reference from which to retrieve the attribute value.</param>
        /// <param name="tr">The transaction context in which the operation is performed.</param>
        /// <param name="key">The tag of the attribute to look for.</param>
        /// <returns>The value of the attribute with the specified tag if found; otherwise, null.</returns>
        public static string? GetAttributeValue(this BlockReference br, Transaction tr, string key)
        {
            AttributeReference? attRef;
            foreach (ObjectId vId in br.AttributeCollection)
            {
                attRef = tr.GetObject(vId, OpenMode.ForRead) as AttributeReference;
                if (attRef == null)
                    continue;
                // An attribute with the matching tag but empty text is skipped, so the search goes
                // on and may return null even when the tag exists.
                if (attRef.Tag == key && !String.IsNullOrEmpty(attRef.TextString))
                    return attRef.TextString;
            }
            return null;
        }

        /// <summary>
        /// Gets the value of the attribute in the block reference.
        /// </summary>
        /// <param name="br">The br.</param>
        /// <param name="tr">The tr.</param>
        /// <param name="key">The key.</param>
        /// <param name="atts">The atts.</param>
        /// <returns>The value of the attribute with the specified tag if found; otherwise, null.</returns>
        public static string? GetAttributeValue(this BlockReference br, Transaction tr, string key, IEnumerable<AttributeReference> atts)
        {
            AttributeReference? attRef;
            foreach (AttributeReference? att in atts)
            {
                attRef = att;
                if (attRef == null)
                    continue;
                // The same rule applies to a list read beforehand: empty text counts as not found.
                if (attRef.Tag == key && !String.IsNullOrEmpty(attRef.TextString))
                    return attRef.TextString;
            }
            return null;
        }

        /// <summary>
        /// Sets the value of an attribute in the block reference.
        /// </summary>
        /// <param name="br">The BlockReference to modify.</param>
        /// <param name="tr">The Transaction instance.</param>
        /// <param name="attributeName">The name of the attribute to set.</param>
        /// <param name="attributeValue">The new value for the attribute.</param>
        public static Boolean SetAttributeValue(this BlockReference br, Transaction tr, string attributeName, string attributeValue)
        {
            AttributeReference? attRef;
            foreach (ObjectId vId in br.AttributeCollection)
            {
                attRef = tr.GetObject(vId, OpenMode.ForRead) as AttributeReference;
                if (attRef == null)
                    continue;
                // The tag match is case-sensitive, and only the first matching attribute is
                // changed.
                if (attRef.Tag == attributeName)
                {
                    // The attribute is left open for write, and the change only sticks if the
                    // caller commits tr.
                    attRef.UpgradeOpen();
                    attRef.TextString = attributeValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Measures the symbol width from the block's geometric extents with all attribute texts
        /// blanked, so long descriptor texts do not widen the result.
        /// </summary>
        public static double GetSymbolDiameter(this BlockReference br, Transaction tr)
        {
            double diam = 0;
            Vector3d resultVector = new Vector3d();
            // first is never set to true, so resultVector ends up holding the offset to the last
            // attribute and is not used afterwards.
            Boolean first = false;
            //hack to avoid line overlapping the shaft descriptors
            List<Tuple<AttributeReference, double, Point3d, string>> attReferences = new List<Tuple<AttributeReference, double, Point3d, string>>();
            foreach (ObjectId id in br.AttributeCollection)
            {
                // The cast result is used without a null check, so a non-attribute object in the
                // collection would throw here.
                AttributeReference ar = tr.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                // Height, position and text are saved before blanking because changing the text
                // can reposition or resize the attribute.
                attReferences.Add(new Tuple<AttributeReference, double, Point3d, string>(ar, ar.Height, ar.Position, ar.TextString));
                ar.TextString = "";
                if (!first)
                {
                    resultVector = br.Position.GetVectorTo(ar.Position);
                }
            }
            // Only the X extent counts, so the result is the horizontal width of the symbol; an
            // empty symbol throws on GeometricExtents.
            diam = Math.Abs(br.GeometricExtents.MaxPoint.X - br.GeometricExtents.MinPoint.X);
            // Every attribute gets back its saved height, position and text, leaving the block
            // looking as it did before the measurement.
            foreach (var ar in attReferences)
            {
                if (!ar.Item1.IsWriteEnabled)
                    ar.Item1.UpgradeOpen();
                ar.Item1.Height = ar.Item2;
                ar.Item1.Position = ar.Item3;
                ar.Item1.TextString = ar.Item4;
            }
            return diam;
        }
    }
}
