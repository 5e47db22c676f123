/*
 * Polyline node for which GetNumber finds a number, position and angle lazily and caches all but
 * the angle. InnerNumber wins; otherwise links are searched for a NAS_AP_PTO of type "HNR", a
 * georeferenced address, or an address with house number, stopping at the first hit.
 * ClaimDrawOwnerships clears HasDrawControl on linked PTO and georeferenced address nodes. Like
 * the parcel lookup, it relies on links already applied by NASConnectionsMapper.ApplyConnections.
 */
using _draviTix.Models.NAS.Models.Drawables.Items.Structure;
using MyUtilities.Geometry;
using System;
using System.Linq;

namespace _draviTix.Models.NAS.Models.Core
{
    public class NAS_Gebaude : NASPolylineBase
    {
        public NAS_Gebaude_Nummer InnerNumber { get; set; }

        bool searchedForNumber = false;
        NumberData? fetchedNumber = null;
        /// <summary>
        /// The cache holds number, sub-part and position but no angle, so a cached call leaves
        /// angleRad as the caller passed it; only a fresh search can write the angle, and the
        /// InnerNumber path never does.
        /// </summary>
        public bool GetNumber(ref string number, ref string numberSubpart, ref Point3d? position, ref double angleRad, bool forceSearchAll = false)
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
                // Outgoing links come before incoming ones; each link is tested as PTO, then
                // georeferenced address, then address, and the first link that gives a number ends
                // the loop.
                foreach (var output in OutputNodes.Concat(InputNodes))
                {
                    if (output.Value.Item1 is NAS_AP_PTO pto)
                    {
                        var hnr = pto.OutputNodes.FirstOrDefault(x => x.Value.Item1 is NAS_AX_LagebezeichnungMitHausnummer);
                        if (hnr.Key != null)
                        {
                            var nasHnr = (NAS_AX_LagebezeichnungMitHausnummer)hnr.Value.Item1;
                            number = nasHnr.HouseNumber;
                            found = true;
                        }
                        // Here the type must be exactly "HNR", while the address branch compares
                        // ignoring case; a PTO typed "hnr" is ignored when linked directly but
                        // still used for position and angle through an address.
                        if (pto.IsDataSet && pto.PTOType == "HNR")
                        {
                            if (found && number != pto.Data)
                            {
                                throw new InvalidOperationException();
                            }
                            number = pto.Data;
                            position = pto.Position;
                            // The angle is only copied when it was set, so an unassigned default 0
                            // doesn't replace the caller's angle.
                            if(pto.IsAngleSet)
                                angleRad = pto.Angle;

                            found = true;
                        }
                    }
                    else if (output.Value.Item1 is NAS_AX_GeoreferenzierteGebaeudeadresse)
                    {
                        // Reached only for links that are not PTOs; number and position come
                        // straight from the node, and the loop ends just below.
                        NAS_AX_GeoreferenzierteGebaeudeadresse nasGeoAdr = (NAS_AX_GeoreferenzierteGebaeudeadresse)output.Value.Item1;
                        number = nasGeoAdr.HouseNumber;
                        position = nasGeoAdr.Position;
                        found = true;
                    }
                    else if (output.Value.Item1 is NAS_AX_LagebezeichnungMitHausnummer)
                    {
                        var addr = (NAS_AX_LagebezeichnungMitHausnummer)output.Value.Item1;
                        number = addr.HouseNumber;
                        // Takes position and angle from the first HNR PTO among the address's
                        // links; the angle is copied even when IsAngleSet is false, giving 0. With
                        // no such PTO, position keeps the caller's value.
                        foreach (var adrPtos in addr.OutputNodes.Concat(addr.InputNodes))
                        {
                            var addrPto = adrPtos.Value.Item1 as NAS_AP_PTO;
                            if (addrPto != null)
                            {
                                if (String.Compare(addrPto.PTOType, "HNR", ignoreCase: true) == 0)
                                {
                                    position = addrPto.Position;
                                    angleRad = addrPto.Angle;
                                    break;
                                }
                            }
                        }
                        found = true;
                        // This branch always counts as found and leaves the loop at once.
                        break;
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            // As in NAS_Flurstueck, cached values may include ref arguments the search never
            // wrote.
            if (found)
                fetchedNumber = new NumberData(number, numberSubpart, position);

            searchedForNumber = true;
            return fetchedNumber != null;
        }

        /// <summary>
        /// Outgoing links only; of the drawable nodes, only PTOs and georeferenced addresses lose
        /// draw control.
        /// </summary>
        public void ClaimDrawOwnerships()
        {
            foreach (var output in OutputNodes)
            {
                if (!(output.Value.Item1 is Drawable node))
                    continue;

                if (node is NAS_AP_PTO || node is NAS_AX_GeoreferenzierteGebaeudeadresse)
                    node.HasDrawControl = false;
            }
        }
    }
}
