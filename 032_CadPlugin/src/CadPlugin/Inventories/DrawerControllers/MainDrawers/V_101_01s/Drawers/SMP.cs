/*
 * Builds the main shaft point (SMP) block for a V_101_01 shaft. It collects attribute values from
 * the Isybau data: name, type, bottom and cover heights, depth, function, material, owner, status,
 * diameter and inspection date. It then inserts the block mapped to V_101_01/SMP and gives the
 * BEZEICHNUNG attribute the shaft's object color. Optional attributes are added only when their
 * source is set, and each key is added at most once, so Dictionary.Add does not throw on
 * duplicates.
 */
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s.Drawers
{
    using Common;
    using Inventories.Drawers;
    using Inventories.Shafts;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
    using Isybau2015.ReferenceTables.G;
    using MyLog;
    using System.Collections.Generic;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Point3d = Teigha.Geometry.Point3d;
    using SewageUtilities.Helpers;
    using MyUtilities.Geometry;

    /// <summary>
    /// V_101_10 - SMP
    /// </summary>
    internal class SMP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks,
                                   DrawerManager drawer)
        {
            AbwassertechnischeAnlagen abwasser = obj.Abwasser;

            double Z = 0;
            double roof_height = position.Z;

            Dictionary<string, string> attrValues = new Dictionary<string, string>();
            // This is the shaft's cover point, found by the attribute "DMP". When it is null, no
            // cover height is written.
            Punkt manhollPkt = SewageObjectHelpers.GetPunktByAttribut(abwasser, "DMP");

            attrValues.Add("BEZEICHNUNG", abwasser.Objektbezeichnung);

            attrValues.Add("TYPE", this.GetType().Name);

            // The bottom height is written only when the point's Hochwert is set, and its value
            // comes from position.Z.
            if (point.HochwertIsSet)
            {
                attrValues.Add("SOHLHOEHE", position.Z.ToStringInvariant(3));
            }

            if (manhollPkt != null)
            {
                Z = IsybauHelpers.GetPoint3d(manhollPkt).Z;

                // The cover height comes from the cover point's Z and is written only when its
                // Punkthoehe is set.
                if (manhollPkt.PunkthoeheIsSet)
                    attrValues.Add("DECKELHOEHE", Z.ToStringInvariant(3));
            }

            double depth = 0;
            // GetSchachtDepth reports whether a depth was found; TIEFE is added only in that case.
            if (ShaftSewageObjectHelper.GetSchachtDepth(abwasser, ref depth))
                attrValues.Add("TIEFE", depth.ToStringInvariant(3));

            Schacht shaft = ShaftSewageObjectHelper.GetSchacht(abwasser);
            // Without a Schacht, an empty SMPData is used, so MATERIAL and DURCHMESSER still get
            // the default values of a new SMPData.
            ShaftSewageObjectHelper.SMPData smpData = (shaft != null ? ShaftSewageObjectHelper.Get_SMP_Data(shaft) : new ShaftSewageObjectHelper.SMPData());

            if (shaft != null)
            {
                if (shaft.SchachtFunktionIsSet)
                {
                    string realFunk = shaft.SchachtFunktion.ToString();
                    // The function text combines the code with its G301 description, joined by "-
                    // ".
                    attrValues.Add("FUNKTION", realFunk + "- " + G301.Instance.GetValue(realFunk));

                    // For function 7, a TIEFE added above is removed again, so that block is drawn
                    // without a depth.
                    if (shaft.SchachtFunktion == 7 &&   // default value: Schachtkopf
                        attrValues.ContainsKey("TIEFE") )
                        attrValues.Remove("TIEFE"); // because there is none Kopf for SchachtkopfKomplett block
                }
            }


            attrValues.Add("MATERIAL", smpData.Material); // smpData
            string operatorName = null;
            if (abwasser != null) operatorName = SewageObjectHelpers.GetOwner(abwasser);
            if (operatorName != null) attrValues.Add("BETREIBER", operatorName);
            attrValues.Add("STATUS", abwasser.Status.ToString() + " - " + G105.Instance.GetValue(abwasser.Status.ToString()));

            double radius = smpData.Laenge;
            // DURCHMESSER is filled from smpData.Laenge.
            attrValues.Add("DURCHMESSER", radius.ToStringInvariant(3)); // smpData; it's radius

            // The inspection date is added only when both the inspection data and its optical
            // inspection exist.
            if (obj.Inspizierte != null && obj.Inspizierte.OptischeInspektion != null)
            {
                attrValues.Add("DATE_INSP", obj.Inspizierte.OptischeInspektion.InspektionsdatumFormatted);
            }
            
            string blockName = blocks.GetBlockPath(typeof(V_101_01), this.GetType()).Name;

            Dictionary<string, Teigha.Colors.Color> manageColors = new Dictionary<string, Teigha.Colors.Color>();
            Color color = drawer.Shaft.ColorManager.ObjectColor.GetObjectColor();
            manageColors.Add("BEZEICHNUNG", color);

            // The block is created directly through CADBlockHelper and not through
            // MainDrawer.CreateBlockReference, and it is not scaled afterwards.
            BlockReference br = CADBlockHelper.CreateBlockReference(data.Tr, data.Bt, data.Btr,
                                                       blockName, position, attrValues, manageColors);

            return br;
        }
    }
}
