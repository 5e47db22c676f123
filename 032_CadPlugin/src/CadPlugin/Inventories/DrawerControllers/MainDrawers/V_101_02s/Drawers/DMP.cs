/*
 * Draws the cover point (DMP) of a V_101_02 shaft as a block reference with name, type and height
 * attributes. It scales the block by the cover's length in X and its width in Y, using 0.625 for
 * any dimension that is not set, and then hides the attributes.
 */
using SewageUtilities.Helpers;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s.Drawers
{
    using Common;
    using Inventories.Drawers;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
    using Isybau2015.ReferenceTables.G;
    using MyUtilities.Geometry;
    using System.Collections.Generic;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Point3d = Teigha.Geometry.Point3d;

    /// <summary>
    /// V_101_10 - DMP
    /// </summary>
    internal class DMP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data,
                                SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks,
                                DrawerManager drawer)
        {
            AbwassertechnischeAnlagen abwasser = obj.Abwasser;

            Dictionary<string, string> attrValues = new Dictionary<string, string>();
            attrValues.Add("BEZEICHNUNG", abwasser.Objektbezeichnung);
            attrValues.Add("TYPE", this.GetType().Name);
            attrValues.Add("HOEHE", position.Z.ToStringInvariant(3));
            // The block is looked up for the pair V_101_02/DMP, not V_101_01.
            BlockReference br = MainDrawer.CreateBlockReference(data, typeof(V_101_02), this.GetType(), blocks,
                                        abwasser, point, position, attrValues);

            // Each factor falls back to 0.625 on its own, so a cover with only its length set
            // still gets 0.625 in Y.
            double scaleX = 0.625;
            double scaleY = 0.625;

            Schacht shaft = ShaftSewageObjectHelper.GetSchacht(abwasser);
            if (shaft != null)
            {
                if (shaft.Abdeckung != null)
                {
                    Abdeckung cover = shaft.Abdeckung;
                    if (cover.LaengeDeckelIsSet)
                        scaleX = cover.LaengeDeckel;
                    if (cover.BreiteDeckelIsSet)
                        scaleY = cover.BreiteDeckel;
                }
            }
            // Z is always scaled by 1. For example, a cover of 0.8 by 0.6 gives factors (0.8, 0.6,
            // 1).
            CADBlockHelper.ScaleBlockReference(data.Tr, br, scaleX, scaleY, 1);
            // The attribute values stay stored on the block but are not displayed.
            CADBlockHelper.MakeAttributesInvisible(br, data.Tr);
            return br;
        }
    }
}
