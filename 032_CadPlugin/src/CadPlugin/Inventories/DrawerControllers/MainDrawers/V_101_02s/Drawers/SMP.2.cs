/*
 * Builds the main shaft point (SMP) block for a V_101_02 shaft. It gathers most of the same
 * attributes as the V_101_01 point drawer, but writes no DURCHMESSER. After insertion, the block
 * is scaled to the shaft's length and width from SMPData. The BEZEICHNUNG attribute gets the
 * shaft's object color, and optional attributes are added only when their source is set.
 */
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s.Drawers
{
    using Common;
    using Inventories.Drawers;
    using global::MyUtilities.Geometry;
    using Inventories.Shafts;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
    using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
    using Isybau2015.ReferenceTables.G;
    using MyLog;
    using SewageUtilities.Helpers;
    using System.Collections.Generic;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;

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
            Punkt manhollPkt = SewageObjectHelpers.GetPunktByAttribut(abwasser, "DMP");

            attrValues.Add("BEZEICHNUNG", abwasser.Objektbezeichnung);

            attrValues.Add("TYPE", this.GetType().Name);

            if (point.HochwertIsSet)
            {
                attrValues.Add("SOHLHOEHE", position.Z.ToStringInvariant(3));
            }

            if (manhollPkt != null)
            {
                Z = IsybauHelpers.GetPoint3d(manhollPkt).Z;

                // Here the cover height is written when the cover point's Hochwert is set, with Z
                // taken from that point.
                if (manhollPkt.HochwertIsSet)
                    attrValues.Add("DECKELHOEHE", Z.ToStringInvariant(3));
            }

            double depth = 0;
            // The depth is returned through an out parameter; TIEFE is added only when a depth was
            // found.
            if (ShaftSewageObjectHelper.GetSchachtDepth(abwasser, out depth))
                attrValues.Add("TIEFE", depth.ToStringInvariant(3));

            Schacht shaft = ShaftSewageObjectHelper.GetSchacht(abwasser);
            // SMPData supplies both MATERIAL and the two scale factors used after insertion.
            ShaftSewageObjectHelper.SMPData smpData = ShaftSewageObjectHelper.Get_SMP_Data(shaft);
            if (shaft != null)
            {
                if (shaft.SchachtFunktionIsSet)
                {
                    string realFunk = shaft.SchachtFunktion.ToString();
                    attrValues.Add("FUNKTION", realFunk + "- " + G301.Instance.GetValue(realFunk));

                    // For function 7, a TIEFE added above is removed again, so that block is drawn
                    // without a depth.
                    if (shaft.SchachtFunktion == 7 &&   // default value: Schachtkopf
                        attrValues.ContainsKey("TIEFE"))
                        attrValues.Remove("TIEFE"); // because there is none Kopf for SchachtkopfKomplett block
                }
            }

            attrValues.Add("MATERIAL", smpData.Material);
            string operatorName = null;
            if (abwasser != null) operatorName = SewageObjectHelpers.GetOwner(abwasser);
            if (operatorName != null) attrValues.Add("BETREIBER", operatorName);
            // The status text combines the numeric status with its G105 description, joined by " -
            // ".
            attrValues.Add("STATUS", abwasser.Status.ToString() + " - " + G105.Instance.GetValue(abwasser.Status.ToString()));

            if (obj.Inspizierte != null && obj.Inspizierte.OptischeInspektion != null)
            {
                attrValues.Add("DATE_INSP", obj.Inspizierte.OptischeInspektion.InspektionsdatumFormatted);
            }

            // Laenge becomes the X factor and Breite the Y factor of the block.
            double width = smpData.Laenge, depth2 = smpData.Breite;
            string blockName = blocks.GetBlockPath(typeof(V_101_02), this.GetType()).Name;

            double shaftDepth = shaft != null ? shaft.Schachttiefe : 0;

            Dictionary<string, Teigha.Colors.Color> manageColors = new Dictionary<string, Teigha.Colors.Color>();
            Color color = drawer.Shaft.ColorManager.ObjectColor.GetObjectColor();
            manageColors.Add("BEZEICHNUNG", color);

            BlockReference br = CADBlockHelper.CreateBlockReference(data.Tr, data.Bt, data.Btr,
                                                       blockName, position, attrValues, manageColors);
            // The block is scaled after insertion. For example, Laenge 1.2 and Breite 0.8 give
            // factors (1.2, 0.8, 1).
            CADBlockHelper.ScaleBlockReference(data.Tr, br, width, depth2, 1);

            return br;
        }
    }
}
