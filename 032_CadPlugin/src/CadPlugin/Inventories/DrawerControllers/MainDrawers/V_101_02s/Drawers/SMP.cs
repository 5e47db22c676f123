/*
 * Builds the labelled block reference for an SMP point in the GeoObjektArt 2 drawing. It gathers
 * display attributes from the sewage object: name, type, invert and cover heights, depth, shaft
 * function, material, operator, status, diameter and inspection date. It then inserts the block
 * that BlockAssociations maps to V_101_02 and this type, colours the BEZEICHNUNG attribute with
 * the shaft colour, and scales the block by the SMP length. V_101_02 reaches this class by passing
 * its type to DrawPointsAsBlockReference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using SewageUtilities.Helpers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using CadPlugin.Inventories.Shafts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.ReferenceTables.G;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s.Drawers
{
    internal class SMP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, 
            BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            double height = 0;
            double posZ = position.Z;
            // Attributes go in through Dictionary.Add, so each key may be added only once; adding
            // the same key a second time throws.
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string>();
            // The cover height is read from the object's DMP point, not from the point being
            // drawn. Without a DMP point, DECKELHOEHE is left out.
            Punkt? punktDMP = SewageObjectHelpers.GetPunktByAttribut(abwasser, "DMP");
            enhancedAttributes.Add("BEZEICHNUNG", abwasser.Objektbezeichnung);
            enhancedAttributes.Add("TYPE", GetType().Name.ToString());
            if (point.HochwertIsSet)
                enhancedAttributes.Add("SOHLHOEHE", position.Z.ToStringInvariant(3, noInteger: false));
            if (punktDMP is not null)
            {
                height = IsybauHelpers.GetPoint3d(punktDMP!).Z;
                if (punktDMP.HochwertIsSet)
                    enhancedAttributes.Add("DECKELHOEHE", height.ToStringInvariant(3, noInteger: false));
            }
            double schachtHeight = 0;
            // GetSchachtDepth returns whether a depth was found and writes it into schachtHeight.
            // TIEFE is added only when it returns true.
            if (ShaftSewageObjectHelper.GetSchachtDepth(abwasser, ref schachtHeight))
                enhancedAttributes.Add("TIEFE", schachtHeight.ToStringInvariant(3));
            Schacht? schacht = ShaftSewageObjectHelper.GetSchacht(abwasser);
            ShaftSewageObjectHelper.SMPData smpData = ShaftSewageObjectHelper.Get_SMP_Data(schacht);

            if (schacht is not null)
            {
                if (schacht.SchachtFunktionIsSet)
                {
                    string? schachtId = schacht.SchachtFunktion.ToString();
                    enhancedAttributes.Add("FUNKTION", schachtId + "- " + G301.Instance.GetValue(schachtId));
                    // When the function code is 7, the depth added above is removed again. This
                    // relies on TIEFE being added before this check, and ContainsKey covers
                    // objects that have no depth.
                    if (schacht.SchachtFunktion == 7)
                        if (enhancedAttributes.ContainsKey("TIEFE"))
                            enhancedAttributes.Remove("TIEFE");
                }
            }
            enhancedAttributes.Add("MATERIAL", smpData.Material);
            string? value = abwasser is not null ? SewageObjectHelpers.GetOwner(abwasser) : null;
            if (value is not null)
                enhancedAttributes.Add("BETREIBER", value);
            // STATUS joins the raw status code and its G105 text, giving "code - text". FUNKTION
            // above is built the same way from the G301 table.
            enhancedAttributes.Add("STATUS", $"{abwasser.Status.ToString()} - {G105.Instance.GetValue(abwasser.Status.ToString())}");
            double pipeLenght = smpData.Laenge;
            // The SMP length is shown as DURCHMESSER and is also the scale factor below. A length
            // of 1.5 gives a block 1.5 times its defined size.
            enhancedAttributes.Add("DURCHMESSER", pipeLenght.ToStringInvariant(3, noInteger: false));
            if (obj.Inspizierte?.OptischeInspektion is not null)
            {
                enhancedAttributes.Add("DATE_INSP", obj.Inspizierte.OptischeInspektion.InspektionsdatumFormatted);
            }
            var blockName = blocks.GetBlockPath(typeof(V_101_02), GetType()).Name;
            var depthShaft = (schacht is null) ? 0 : schacht.Schachttiefe;
            var colors = new Dictionary<string, Teigha.Colors.Color>();
            var ShaftColor = drawer.Shaft.ColorManager.ObjectColor.GetObjectColor();
            // Only the BEZEICHNUNG attribute is given an explicit colour, taken from the shaft
            // drawer's colour manager.
            colors.Add("BEZEICHNUNG", ShaftColor);
            BlockReference reference = CADBlockHelper.CreateBlockReference(data.Tr, data.Bt, data.Btr, blockName, position, enhancedAttributes, colors);
            CADBlockHelper.ScaleBlockReference(data.Tr, reference, pipeLenght);
            return reference;

        }
    }
}
