/*
 * KOP, SBD and SBW are the point drawers for V_101_17, and each creates its block reference via
 * MainDrawer.CreateBlockReference with V_101_17 and its own type. KOP and SBD share the full tag
 * set and take the shaft cover length as the scale factor, or 0.625 without one. Both then hide
 * the attributes, and SBD also colours BEZEICHNUNG by drainage kind. SBW passes a smaller tag set
 * and does no scaling or hiding.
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_17s.Drawers
{
    internal class KOP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // Each key is an attribute tag. TYPE becomes the class name ("KOP"), and HOEHE is the
            // Z coordinate of position, written with ToStringInvariant.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            // GetOwner may give nothing; in that case BETREIBER is left out rather than set to
            // null.
            if (owner != null) attributes.Add("BETREIBER", owner);

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_17), GetType(), blocks, sewageObject, point, position, attributes);

            // Scale kept whenever no set cover length is found on the shaft.
            var abdeckungsDicke = 0.625;

            var schacht = ShaftSewageObjectHelper.GetSchacht(sewageObject);

            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    var abdeckung = schacht.Abdeckung;

                    // Three checks must all pass: a shaft exists, it has a cover, and the cover's
                    // length is flagged as set.
                    if (abdeckung.LaengeDeckelIsSet) abdeckungsDicke = abdeckung.LaengeDeckel;
                }
            }

            // Called on the finished reference within data.Tr, so the scale is applied to the
            // block just placed.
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

            // The colour for BEZEICHNUNG follows Entwaesserungsart, the same value written into
            // ART.
            var customColors = new Dictionary<string, Color>
            {
                {"BEZEICHNUNG", ColorAssociations.GetEntwaesserungColor(sewageObject.Entwaesserungsart)}
            };

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_17), GetType(), blocks, sewageObject, point, position, attributes, customColors);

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

    internal class SBW : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // Only three tags: ART and BETREIBER are not filled for SBW.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var blockPath = blocks.GetBlockPath(typeof(V_101_17), GetType()).Name;
            // Returned straight after creation, so no cover length is looked up and
            // MakeAttributesInvisible is not called for SBW blocks.
            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_17), GetType(), blocks, sewageObject, point, position, attributes);

            return blockReferenceGeometry;
        }
    }
}
