/*
 * Three point drawers, KOP, SBD and SBW, build block references for V_101_15 through
 * MainDrawer.CreateBlockReference, each passing its own type so the block is chosen per class. KOP
 * and SBD fill the same tags, pass the shaft cover length as the scale factor and then make the
 * attributes invisible. SBD also adds a colour for BEZEICHNUNG taken from the drainage kind. SBW
 * fills fewer tags and returns the reference without scaling it or hiding anything.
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_15s.Drawers
{
    internal class KOP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // The keys name the block attributes to fill. TYPE becomes "KOP" through
            // GetType().Name, and HOEHE is the position's Z as text.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            // No BETREIBER entry is written when there is no owner. The initializer has no such
            // key, so Add cannot clash.
            if (owner != null) attributes.Add("BETREIBER", owner);

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_15), GetType(), blocks, sewageObject, point, position, attributes);

            // Default scale factor for when the shaft, its cover or the cover length is missing.
            var abdeckungsDicke = 0.625;

            var schacht = ShaftSewageObjectHelper.GetSchacht(sewageObject);

            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    var abdeckung = schacht.Abdeckung;

                    // A cover length only counts when it is flagged as set, so a stored value
                    // without the flag still leaves 0.625.
                    if (abdeckung.LaengeDeckelIsSet) abdeckungsDicke = abdeckung.LaengeDeckel;
                }
            }

            // Runs in the transaction data.Tr after the reference exists, so the factor applies to
            // the block just created.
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

            // BEZEICHNUNG alone is coloured, by the drainage kind. CreateBlockReference takes this
            // map as an extra argument.
            var customColors = new Dictionary<string, Color>
            {
                {"BEZEICHNUNG", ColorAssociations.GetEntwaesserungColor(sewageObject.Entwaesserungsart)}
            };

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_15), GetType(), blocks, sewageObject, point, position, attributes, customColors);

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

            // SBW writes only BEZEICHNUNG, TYPE and HOEHE, with no ART and no BETREIBER.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var blockPath = blocks.GetBlockPath(typeof(V_101_15), GetType()).Name;
            // The reference is returned as created, with no call to ScaleBlockReference or
            // MakeAttributesInvisible. Its size and attribute visibility are whatever
            // CreateBlockReference leaves.
            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_15), GetType(), blocks, sewageObject, point, position, attributes);

            return blockReferenceGeometry;
        }
    }
}
