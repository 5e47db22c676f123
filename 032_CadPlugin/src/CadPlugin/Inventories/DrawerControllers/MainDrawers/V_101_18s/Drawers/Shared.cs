/*
 * One point drawer, Shared, makes the block reference for V_101_18. It fills the tags from the
 * sewage object and the position's height and creates the reference through
 * MainDrawer.CreateBlockReference. It then scales the reference by the shaft cover length, or
 * 0.625 without one, and makes its attributes invisible.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_18s.Drawers
{
    internal class Shared : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var sewageObject = obj.Abwasser;

            // TYPE comes out as "Shared", since it is the runtime class name. HOEHE is the
            // position's Z as text.
            var attributes = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", sewageObject.Objektbezeichnung },
                { "TYPE", GetType().Name },
                { "ART", sewageObject.Entwaesserungsart },
                { "HOEHE", position.Z.ToStringInvariant() }
            };

            var owner = sewageObject?.GetOwner();
            // BETREIBER appears only when an owner is found.
            if (owner != null) attributes.Add("BETREIBER", owner);

            var blockReferenceGeometry = MainDrawer.CreateBlockReference(data, typeof(V_101_18), GetType(), blocks, sewageObject, point, position, attributes);

            // Fallback factor, replaced only by a cover length marked as set on the shaft's cover.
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

            // Called last, after scaling and before the reference is returned.
            CADBlockHelper.MakeAttributesInvisible(blockReferenceGeometry, data.Tr);

            return blockReferenceGeometry;
        }
    }
}
