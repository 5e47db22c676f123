/*
 * Two point drawers, KOP and SBD, each turn one point of a sewage object into a block reference
 * for V_101_14. Each collects tag values from the object and the point's height and hands them,
 * with V_101_14 and its own type, to MainDrawer.CreateBlockReference. It then passes the cover
 * length of the object's shaft to CADBlockHelper.ScaleBlockReference and calls
 * MakeAttributesInvisible on the result. SBD also passes a colour for the BEZEICHNUNG tag, chosen
 * from the drainage kind.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s.Drawers
{
    internal class KOP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // GetType().Name gives the runtime class name without its namespace, so TYPE is "KOP"
            // here. HOEHE holds the Z of the position passed in, not of point.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            // BETREIBER is added only when GetOwner returns something, so objects without an owner
            // simply lack that key.
            if (owner != null) attributes.Add("BETREIBER", owner);

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_14), GetType(), blocks, sewageObject, point, position, attributes);

            // Fallback factor, kept when there is no shaft, no cover, or no cover length that is
            // set.
            var abdeckungsDicke = 0.625;

            var schacht = ShaftSewageObjectHelper.GetSchacht(sewageObject);

            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    var abdeckung = schacht.Abdeckung;

                    // Example: a set LaengeDeckel of 0.8 is what reaches ScaleBlockReference; if
                    // LaengeDeckelIsSet is false, 0.625 stays.
                    if (abdeckung.LaengeDeckelIsSet) abdeckungsDicke = abdeckung.LaengeDeckel;
                }
            }

            CADBlockHelper.ScaleBlockReference(data.Tr, blockReferenceGeometry, abdeckungsDicke);

            CADBlockHelper.MakeAttributesInvisible(blockReferenceGeometry, data.Tr);

            return blockReferenceGeometry;
        }
    }

    internal class SBD : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            if (owner != null) attributes.Add("BETREIBER", owner);

            // Only BEZEICHNUNG gets its own colour here. It comes from the same Entwaesserungsart
            // that also fills ART.
            var customColors = new Dictionary<string, Color>
            {
                {"BEZEICHNUNG", ColorAssociations.GetEntwaesserungColor(sewageObject.Entwaesserungsart)}
            };

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_14), GetType(), blocks, sewageObject, point, position, attributes, customColors);

            var abdeckungsDicke = 0.625;

            var schacht = ShaftSewageObjectHelper.GetSchacht(sewageObject);

            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    var abdeckung = schacht.Abdeckung;

                    if (abdeckung.LaengeDeckelIsSet) abdeckungsDicke = abdeckung.LaengeDeckel;
                }
            }

            CADBlockHelper.ScaleBlockReference(data.Tr, blockReferenceGeometry, abdeckungsDicke);

            CADBlockHelper.MakeAttributesInvisible(blockReferenceGeometry, data.Tr);

            return blockReferenceGeometry;
        }
    }
}
