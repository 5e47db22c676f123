/*
 * KOP and ZLK are two point drawers for V_101_16 with identical bodies. Each builds tag values
 * from the sewage object and the position's height and creates a block reference through
 * MainDrawer.CreateBlockReference with V_101_16 and its own type. It then scales the reference by
 * the shaft cover length and makes its attributes invisible. Neither passes custom colours; they
 * differ only in the type handed on, which picks the block and fills TYPE.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_16s.Drawers
{
    internal class KOP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // TYPE is GetType().Name, which is "KOP" here and "ZLK" in the class below. HOEHE is
            // position.Z turned into text.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            // Owner is optional; without one the block gets no BETREIBER value.
            if (owner != null) attributes.Add("BETREIBER", owner);

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_16), GetType(), blocks, sewageObject, point, position, attributes);

            // Used unchanged unless a shaft is found whose cover has a LaengeDeckel that is set.
            var abdeckungsDicke = 0.625;

            var schacht = ShaftSewageObjectHelper.GetSchacht(sewageObject);

            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    var abdeckung = schacht.Abdeckung;

                    // Example: LaengeDeckel 0.75 with the flag set replaces 0.625, so 0.75 goes to
                    // ScaleBlockReference.
                    if (abdeckung.LaengeDeckelIsSet) abdeckungsDicke = abdeckung.LaengeDeckel;
                }
            }

            CADBlockHelper.ScaleBlockReference(data.Tr, blockReferenceGeometry, abdeckungsDicke);

            CADBlockHelper.MakeAttributesInvisible(blockReferenceGeometry, data.Tr);

            return blockReferenceGeometry;
        }
    }

    internal class ZLK : ICustomDrawer, ICustomDrawerPunkt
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

            // Same call as in KOP apart from GetType(), so the block looked up for ZLK may differ
            // while tags and scaling stay alike.
            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_16), GetType(), blocks, sewageObject, point, position, attributes);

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

            // Attributes are hidden after scaling, in the same transaction.
            CADBlockHelper.MakeAttributesInvisible(blockReferenceGeometry, data.Tr);

            return blockReferenceGeometry;
        }
    }
}
