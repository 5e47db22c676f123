/*
 * Inserts the block for an ER point of a GeoObjektArt 13 object, with name, type, drainage type,
 * height and, when present, the operator. The block is scaled to the shaft cover length or a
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_13s.Drawers
{
    internal class ER : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string> { { "BEZEICHNUNG", abwasser.Objektbezeichnung }, { "TYPE", GetType().Name },
                    { "ART", abwasser.Entwaesserungsart },    { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) }, };

            // BETREIBER is added only for a non-null owner from GetOwner.
            var value = abwasser is not null ? SewageObjectHelpers.GetOwner(abwasser) : null;
            if (value is not null)
                enhancedAttributes.Add("BETREIBER", value);

            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_13), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            // The default scale of 0.625 is replaced by LaengeDeckel only when a shaft with a
            // cover and a set length exists. A length of 0.7 gives a scale of 0.7.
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
            // Attributes are hidden after scaling; their values remain on the block.
            CADBlockHelper.MakeAttributesInvisible(reference, data.Tr);


            return reference;
        }
    }
}
