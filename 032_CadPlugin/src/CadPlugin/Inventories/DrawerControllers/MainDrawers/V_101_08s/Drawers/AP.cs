/*
 * Inserts the block for an AP point of a GeoObjektArt 8 object, with name, type, height and
 * drainage type as attributes. A connection-type text is added when the object is a Kante holding
 * a Haltung with a connection code. The block is then scaled to the shaft cover length and its
 * attributes are hidden.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_08s.Drawers
{

    internal class AP : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string>
                    { { "BEZEICHNUNG", abwasser.Objektbezeichnung },
                    { "TYPE", GetType().Name },
                    { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) },{ "ART", abwasser.Entwaesserungsart },   };

            // Both as casts give null unless Auswahlelement is a Kante whose own Auswahlelement is
            // a Haltung, so only such objects can reach ARTANSCHLUSS.
            var value = (obj.Abwasser?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante)?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltung;
            string? anschlussart = value?.Anschlussdaten.Anschlussart;
            if (anschlussart is not null)
            {
                // ARTANSCHLUSS stores the G206 table text for the connection code, not the code
                // itself.
                string structKknt = Isybau2015.ReferenceTables.G.G206.Instance.GetValue(anschlussart);
                enhancedAttributes.Add("ARTANSCHLUSS", structKknt);

            }

            // The block is resolved through the V_101_08 and AP type pair.
            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_08), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            // The scale stays at 0.625 unless a shaft with a cover whose LaengeDeckel is set is
            // found. A cover length of 0.6 would give a scale of 0.6.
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
            // Hiding comes after scaling, so the attribute values are still stored on the block.
            CADBlockHelper.MakeAttributesInvisible(reference, data.Tr);
            return reference;
        }
    }
}
