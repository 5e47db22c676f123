/*
 * Builds the block for one point of a V_101_51 object. It fills name, Entwaesserungsart, height
 * and, when known, owner attributes, and inserts the block registered for this class under
 * V_101_51. It then scales the block by the shaft cover size and hides its attributes. As the
 * Shared class in the V_101_51 drawers namespace, it serves every point attribute that has no
 * drawer class of its own.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DrawerControllers.MainDrawers;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_51s;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Pipes;
using Isybau2015;
using MyUtilities.Geometry;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_51s.Drawers
{
    internal class Shared : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt point, Teigha.Geometry.Point3d position, BlockAssociations? blocks, DrawerManager drawer)
        {
            var ab = obj.Abwasser;
            var attributes = new Dictionary<string, string>();
            attributes.Add("BEZEICHNUNG", ab.Objektbezeichnung);
            // TYPE is the runtime class name, so it reads Shared for every block built here.
            attributes.Add("TYPE", GetType().Name);
            attributes.Add("ART", ab.Entwaesserungsart);
            attributes.Add("HOEHE", DoubleHelper.ToStringInvariant(position.Z, 3));

            var owner = SewageObjectHelpers.GetOwner(ab);
            if (owner is not null)
                attributes.Add("BETREIBER", owner);
            

            Dictionary<string, Teigha.Colors.Color>? attColors = null;

            var br = MainDrawer.CreateBlockReference(data, typeof(V_101_51), GetType(), blocks!, ab, point, position, attributes, attColors)!;

            // The scale is 0.625 unless the object has a shaft whose cover has LaengeDeckel set; a
            // cover of 0.8 gives scale 0.8.
            double diameter = 0.625;
            var shaft = ShaftSewageObjectHelper.GetSchacht(ab);
            if (shaft is not null)
            {
                var cover = shaft.Abdeckung;
                if (cover is not null)
                {
                    if (cover.LaengeDeckelIsSet)
                        diameter = cover.LaengeDeckel;
                }
            }

            CADBlockHelper.ScaleBlockReference(data.Tr, br, diameter) ;

            CADBlockHelper.MakeAttributesInvisible(br, data.Tr);

            return br;
        }
    }
}
