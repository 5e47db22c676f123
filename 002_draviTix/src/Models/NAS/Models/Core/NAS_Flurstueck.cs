/*
 * Polyline node that finds its number lazily and caches the result. GetNumber prefers InnerNumber
 * and otherwise searches linked NAS_AP_PTO nodes and the addresses they link to; GetPunktkennung
 * reads the first IPunktkennung among outgoing links. ClaimDrawOwnerships clears HasDrawControl on
 * linked PTO nodes. Both searches read links, so they give useful results only after
 * NASConnectionsMapper.ApplyConnections has linked the nodes.
 */
using _draviTix.Models.NAS.Models.Drawables.Items.Structure;
using _draviTix.Models.NAS.Models.NonDrawables.Core;
using MyUtilities.Geometry;
using System;
using System.Linq;

namespace _draviTix.Models.NAS.Models.Core
{
    public class NAS_Flurstueck : NASPolylineBase
    {
        public NAS_Flurstueck_Nummer InnerNumber { get; set; }

        /// <summary>
        /// Set after the first search, so a failed search is remembered too and later calls return
        /// false at once unless forceSearchAll is passed.
        /// </summary>
        bool searchedForNumber = false;
        NumberData? fetchedNumber = null;
        /// <summary>
        /// The ref arguments are only written on success, and only some of them on some paths. A
        /// PTO with no data but a linked address "12" sets number to "12" while numberSubpart and
        /// position keep the caller's values, and that mix is what gets cached and returned on
        /// later calls.
        /// </summary>
        public bool GetNumber(ref string number, ref string numberSubpart, ref Point3d? position, bool forceSearchAll = false)
        {
            if (!forceSearchAll && searchedForNumber)
            {
                if (fetchedNumber != null)
                {
                    number = fetchedNumber.Value.Number;
                    numberSubpart = fetchedNumber.Value.NumberSubpart;
                    position = fetchedNumber.Value.Position;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            bool found = false;
            if (InnerNumber != null)
            {
                number = InnerNumber.Number;
                numberSubpart = InnerNumber.NumberSubPart;
                position = InnerNumber.Position;
                found = true;
            }
            if (!found)
            {
                // Outgoing links are searched first, then incoming ones, and the loop stops at the
                // first PTO that yields a number.
                foreach (var output in OutputNodes.Concat(InputNodes))
                {
                    if (output.Value.Item1 is NAS_AP_PTO pto)
                    {
                        // FirstOrDefault on a dictionary returns a default pair whose Key is null
                        // when nothing matches, which is why Key is tested.
                        var hnr = pto.OutputNodes.FirstOrDefault(x => x.Value.Item1 is NAS_AX_LagebezeichnungMitHausnummer);
                        if (hnr.Key != null)
                        {
                            var nasHnr = (NAS_AX_LagebezeichnungMitHausnummer)hnr.Value.Item1;
                            number = nasHnr.HouseNumber;
                            found = true;
                        }
                        if (pto.IsDataSet)
                        {
                            // When both the linked address and the PTO's own data give a number
                            // they must match: "7" with "7" passes, "7" with "7a" throws.
                            if (found && number != pto.Data)
                            {
                                throw new InvalidOperationException(); //two hausnummer in flurstueck. can't happen.
                            }
                            // Unlike NAS_Gebaude, PTOType is not checked here, so the data of any
                            // PTO counts, and its position replaces the caller's.
                            number = pto.Data;
                            position = pto.Position;

                            found = true;
                        }

                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            // The cache stores whatever the ref arguments hold at this point, including values the
            // caller passed in unchanged.
            if (found)
                fetchedNumber = new NumberData(number, numberSubpart, position);

            searchedForNumber = true;
            return fetchedNumber != null;
        }

        public string GetPunktkennung()
        {
            // Only outgoing links are checked, and the first match in dictionary enumeration order
            // is taken; null when none.
            var key = OutputNodes.FirstOrDefault(x => x.Value.Item1 is IPunktkennung);
            string pkt = null;
            if (key.Key != null)
            {
                IPunktkennung punktkennung = key.Value.Item1 as IPunktkennung;
                pkt = punktkennung.Punktkennung;
            }
            return pkt;
        }

        /// <summary>
        /// Only outgoing links are claimed; linked nodes that are not Drawable are skipped.
        /// </summary>
        public void ClaimDrawOwnerships()
        {
            foreach (var output in OutputNodes)
            {
                if (!(output.Value.Item1 is Drawable node))
                    continue;

                if (node is NAS_AP_PTO)
                    node.HasDrawControl = false;
            }
        }

    }
}
