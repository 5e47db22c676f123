/*
 * Inserts the block for an RA point of a GeoObjektArt 11 object, with name, type, height, drainage
 * type and, when available, the operator. The block is scaled to the shaft cover length or a
 * default, and its attributes are then hidden.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_11s.Drawers
{
    internal class RA : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {

            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string> { { "BEZEICHNUNG", abwasser.Objektbezeichnung },
                { "TYPE", GetType().Name }, { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) },{ "ART", abwasser.Entwaesserungsart } ,   };

            // BETREIBER appears only when GetOwner returns a non-null owner.
            var value = abwasser is not null ? SewageObjectHelpers.GetOwner(abwasser) : null;
            if (value is not null)
                enhancedAttributes.Add("BETREIBER", value);


            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_11), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            // Without a shaft, a cover, or a set LaengeDeckel, the block is scaled by 0.625.
            // Otherwise the cover length is used, so 0.9 scales it by 0.9.
            double scalingFactor = 0.625;

            Schacht? schacht = ShaftSewageObjectHelper.GetSchacht(abwasser);
            if (schacht is not null)
            {
                if (schacht.Abdeckung is not null)
                {
                    var coverValue = schacht.Abdeckung;
                    if (coverValue.LaengeDeckelIsSet)
                        scalingFactor = coverValue.LaengeDeckel;
                }
            }

            CADBlockHelper.ScaleBlockReference(data.Tr, reference, scalingFactor);
            // Attribute values remain stored on the block but are hidden after scaling.
            CADBlockHelper.MakeAttributesInvisible(reference, data.Tr);

            return reference;
        }
    }
}
