/*
 * Inserts the cover block for a DMP point of a GeoObjektArt 3 object, with name, type and height
 * as attributes. The block is then scaled to the shaft's cover length and its attributes are made
 * invisible.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using System.Collections.Generic;


using Teigha.DatabaseServices;
using Teigha.Geometry;

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s.Drawers
{
    internal class DMP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string> { { "BEZEICHNUNG", abwasser.Objektbezeichnung },   { "TYPE", GetType().Name },
                    { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) }};
            // CreateBlockReference resolves the block through the V_101_03 and DMP type pair, so
            // both must be registered in BlockAssociations.
            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_03), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            // The default scale of 0.625 holds when there is no shaft, no cover, or no cover
            // length. With LaengeDeckel set to 0.8, the block is scaled by 0.8 instead.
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
            // Attributes are hidden only after the block has been created and scaled; their values
            // are written but not displayed.
            CADBlockHelper.MakeAttributesInvisible(reference, data.Tr);
            return reference;
        }
    }
}
