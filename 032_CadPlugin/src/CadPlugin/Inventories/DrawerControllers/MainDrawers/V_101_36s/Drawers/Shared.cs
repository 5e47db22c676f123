/*
 * Turns one point of a V_101_36 sewage object into a block reference. Draw fills an attribute map
 * from the object's record and passes it, with the point and position, to
 * MainDrawer.CreateBlockReference under the V_101_36 and Shared type pair. It then resizes the
 * returned reference by the shaft cover length and hides its attributes, all through the
 * transaction held by data.Tr.
 */
using System.Collections.Generic;
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static CadPlugin.Common.CADBlockHelper;
using static CadPlugin.Inventories.ShaftSewageObjectHelper;
using static CadPlugin.Inventories.SewageObjectHelpers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;


namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_36s.Drawers
{
    /// <summary>
    /// Allows for custom drawing behaviors on point placement
    /// </summary>
    internal class Shared : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            AbwassertechnischeAnlagen Abwasser = obj.Abwasser;
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            attributes.Add("BEZEICHNUNG", Abwasser.Objektbezeichnung);
            attributes.Add("TYPE", this.GetType().Name);
            // HOEHE is the Z of the position argument, not a field of the record.
            attributes.Add("HOEHE", position.Z.ToStringInvariant(3));
            attributes.Add("ART", Abwasser.Entwaesserungsart);

            // BETREIBER is added only when GetOwner yields a string; a null result leaves the key
            // out of the map.
            if (obj?.Abwasser?.GetOwner() is string owner)
                attributes.Add("BETREIBER", owner);

            BlockReference result = MainDrawer.CreateBlockReference(data, typeof(V_101_36), this.GetType(), blocks,
                Abwasser, point, position, attributes);

            // Increase scale havior defaults to 0.625 el sufficiend value if shaft diameters are not definded
            double defaultScale = 0.625;
            // Scale stays 0.625 unless GetSchacht returns a shaft with a cover whose
            // LaengeDeckelIsSet is true; for example, a set cover length of 0.8 gives scale 0.8.
            Schacht? schacht = Abwasser.GetSchacht();
            if (schacht != null)
            {
                if (schacht.Abdeckung != null)
                {
                    Abdeckung cover = schacht.Abdeckung;
                    if (cover.LaengeDeckelIsSet)
                        defaultScale = cover.LaengeDeckel;
                }
            }

            // Scaling needs the reference that CreateBlockReference returned, so it must follow
            // that call.
            ScaleBlockReference(data.Tr, result, defaultScale);
            result.MakeAttributesInvisible(data.Tr);

            return result;
        }
    }
}
