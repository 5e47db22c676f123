/*
 * Draws the cover point (DMP) of a V_101_01 shaft as a block reference with name, type and height
 * attributes. It scales the block by the cover length when that length is set, otherwise by 0.625,
 * and then hides the attributes.
 */
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s.Drawers
{
    using Common;
    using Inventories.Drawers;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
    using MyUtilities.Geometry;
    using System.Collections.Generic;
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
            // The block is looked up for the pair V_101_01/DMP and filled with the three attribute
            // values collected above.
            BlockReference br = MainDrawer.CreateBlockReference(data, typeof(V_101_01), this.GetType(), blocks,
                                        abwasser, point, position, attrValues);

            // 0.625 stays in effect when there is no Schacht, no Abdeckung, or no cover length
            // set.
            double scaleX = 0.625; // default SchachtTypA1
            Schacht shaft = ShaftSewageObjectHelper.GetSchacht(abwasser);
            if (shaft != null)
            {
                if (shaft.Abdeckung != null)
                {
                    Abdeckung cover = shaft.Abdeckung;
                    if (cover.LaengeDeckelIsSet)
                        scaleX = cover.LaengeDeckel;
                }
            }
            // This calls the single-factor overload, unlike the V_101_02 cover drawer, which
            // scales X and Y separately. A set LaengeDeckel of 0.8, for example, gives a factor of
            // 0.8.
            CADBlockHelper.ScaleBlockReference(data.Tr, br, scaleX, false); // not flippable because of small cover
            // The attribute values stay stored on the block but are not displayed.
            CADBlockHelper.MakeAttributesInvisible(br, data.Tr);
            return br;
        }
    }
}
