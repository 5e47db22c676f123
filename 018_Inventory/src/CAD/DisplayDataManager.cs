/*
 * Prepares CAD display data from an Identifikation. It first takes pipe and shaft master records
 * from the first Stammdatenkollektiv that pass the selection, and matches them to inspection
 * records in the first Zustandsdatenkollektiv. It then lets records from later status datasets
 * replace or add to those matches. Finally it pairs each master object with its chosen inspection.
 * GetZusForStamObjects must run before UpdateWithMostRecentInspizierte, because the later pass
 * only updates keys already in its dictionary. Matching relies on MainDataElementId and
 * StatusDataElementId keys being equal under DataElementId equality.
 */
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using MyLog;
using System.Collections.Generic;
using System.Linq;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Inventory.View.DataForDisplaySelection;
using Isybau2015.IsybauStructure.Duplicates;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace Inventory.CAD
{
    public class DisplayDataManager
    {
        private enum ObjectType 
        {
            Shaft,
            Pipe
        }
        /// <summary>
        /// Collects the inspection results for one master object: either a single shaft record, or
        /// a downstream and an upstream pipe record. The first setter call fixes the kind, and
        /// calling a setter of the other kind afterwards throws NotSupportedException. Calling a
        /// setter of the same kind again overwrites the earlier record.
        /// </summary>
        private class InspizierteObjects
        {
            public InspizierteAbwassertechnischeAnlagen Shaft { get; private set; }
            public InspizierteAbwassertechnischeAnlagen PipeDownstream { get; private set; }
            public InspizierteAbwassertechnischeAnlagen PipeUpstream { get; private set; }
            /// <summary>
            /// Needed because StatusType defaults to Shaft, the enum's first member. Without this
            /// flag, a fresh instance would look like a shaft and the first SetPipeDown or
            /// SetPipeUp call would throw.
            /// </summary>
            bool isTypeAssigned = false;
            public ObjectType StatusType { get; private set; }

            public void SetShaft(InspizierteAbwassertechnischeAnlagen iab)
            {
                if (isTypeAssigned && StatusType != ObjectType.Shaft) throw new System.NotSupportedException("Unable to change status type from pipe to shaft");
                Shaft = iab;
                isTypeAssigned = true;
                StatusType = ObjectType.Shaft;
            }

            public void SetPipeDown(InspizierteAbwassertechnischeAnlagen iab)
            {
                if (isTypeAssigned && StatusType != ObjectType.Pipe) throw new System.NotSupportedException("Unable to change status type from shaft to pipe (downstream)");
                PipeDownstream = iab;
                isTypeAssigned = true;
                StatusType = ObjectType.Pipe;
            }

            public void SetPipeUp(InspizierteAbwassertechnischeAnlagen iab)
            {
                if (isTypeAssigned && StatusType != ObjectType.Pipe) throw new System.NotSupportedException("Unable to change status type from shaft to pipe (upstream)");
                PipeUpstream = iab;
                isTypeAssigned = true;
                StatusType = ObjectType.Pipe;
            }
        }
        /// <summary>
        /// Expects at least one Stammdatenkollektiv; only the first one is read. Every selected
        /// pipe or shaft ends up in Objects, whether or not an inspection matched it.
        /// </summary>
        public static DisplayData GetDataForDisplay(Identifikation id, Inventory.View.DataForDisplaySelection.SelectionData selection, HashSet<string> selectedObjects)
        {
            MyTraceSource.Information("Start preparing data for drawing to CAD");
            var stamObjects = new Dictionary<DataElementId, AbwassertechnischeAnlagen>();

            foreach (var item in id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen)
            {
                // Only the Selected mode filters by Objektbezeichnung; any other mode takes every
                // record.
                if (selection.Selection == ChosenObjects.Selected && !selectedObjects.Contains(item.Objektbezeichnung))
                    continue;
                // Pipes and shafts are kept if either their main-data flag or their status flag is
                // set. Records of any other Objektart are never drawn.
                switch (item.Objektart)
                {
                    case AbwassertechnischeAnlagen.Objektarts.Pipe:
                        if (selection.IncludeMainPipes || selection.IncludeStatusPipes)
                        {
                            // Dictionary.Add throws ArgumentException if two master records
                            // produce equal MainDataElementId keys.
                            stamObjects.Add(new MainDataElementId(item), item);
                        }
                        
                        break;
                    case AbwassertechnischeAnlagen.Objektarts.Shaft:
                        if (selection.IncludeMainShafts || selection.IncludeStatusShafts)
                        {
                            stamObjects.Add(new MainDataElementId(item), item);
                        }
                        break;
                    default:
                        break;
                }
            }

            // The status flags are passed on so that this first pass only attaches the status
            // types that were selected.
            var zus0Dic = GetZusForStamObjects(stamObjects, id, selection.IncludeStatusPipes, selection.IncludeStatusShafts);

            UpdateWithMostRecentInspizierte(zus0Dic,id);

            var objs = new List<SingleObject>();

            foreach (var item in stamObjects)
            {
                var so = new SingleObject();
                so.Abwasser = item.Value;
                // An object with no entry, which happens when there are no status datasets, is
                // added with Inspizierte left null.
                if (zus0Dic.ContainsKey(item.Key))
                {
                    var inspizierte = zus0Dic[item.Key];
                    // The flags are checked again here, because UpdateWithMostRecentInspizierte
                    // attaches status regardless of selection.
                    switch (inspizierte.StatusType)
                    {
                        case ObjectType.Shaft:
                            if (selection.IncludeStatusShafts)
                                so.Inspizierte = inspizierte.Shaft;
                            break;
                        case ObjectType.Pipe:
                            if (selection.IncludeStatusPipes)
                            {
                                // For pipes, the downstream record goes into Inspizierte and the
                                // upstream record into PipeInspizierteUpstream; either may be
                                // null.
                                so.Inspizierte = inspizierte.PipeDownstream;
                                so.PipeInspizierteUpstream = inspizierte.PipeUpstream;
                            }
                            break;
                        default:
                            break;
                    }
                }

                objs.Add(so);
            }

            // For example, with only IncludeStatusPipes set, DrawDamages is true and DrawGeometry
            // is false.
            var displayData = new DisplayData()
            {
                DrawDamages = selection.IncludeStatusPipes || selection.IncludeStatusShafts,
                DrawGeometry = selection.IncludeMainPipes || selection.IncludeMainShafts,
                Objects = objs,
            };

            MyTraceSource.Information("End CAD preparing!");

            return displayData;
        }

        /// <summary>
        /// Updates resultsFromStr0 dictionary (keys form Str0 datasett) with values from other Str datasets 
        /// 
        /// Most only for pipes inspections and damages
        /// 
        /// Pipe inspection and pipe damages should be in single ZUS dataset (StatsZustand.5 is grouping id, while StatsZustand.10 is 
        /// main data element id for inspections and their damages
        /// </summary>
        /// <param name="zus0Dic"></param>
        /// <param name="id"></param>
        private static void UpdateWithMostRecentInspizierte(Dictionary<DataElementId, InspizierteObjects> zus0Dic, Identifikation id)
        {
            //Experimental code for preferring Str* pipe status over Str0 pipe status because version 1.3.0 doesn't 
            //update main header properly to newest Str dataset

            var resultsFromOtherStr = new Dictionary<DataElementId, InspizierteAbwassertechnischeAnlagen>();

            // Status datasets from index 1 onward are visited in order. A later dataset's record
            // for the same key overwrites an earlier one, so the last match wins. An object of the
            // other kind throws NotSupportedException, for example when a shaft set from dataset 0
            // meets a pipe record here.
            if (id.Datenkollektive != null && id.Datenkollektive.Zustandsdatenkollektiv.Count > 1)
            {
                for (int str = 1; str < id.Datenkollektive.Zustandsdatenkollektiv.Count; str++)
                {
                    var zus = id.Datenkollektive.Zustandsdatenkollektiv[str];

                    // ToDictionary throws ArgumentException if one dataset holds two records that
                    // produce equal StatusDataElementId keys within the same group.
                    var resultsDownstream = zus.InspizierteAbwassertechnischeAnlagens
                                                                .Where(x => !IsShaftDamage(x) && PipeDirectionPredicate(x, "O"))
                                                                .ToDictionary(x => (DataElementId)new StatusDataElementId(x));

                    var resultsUpstream = zus.InspizierteAbwassertechnischeAnlagens
                                                                .Where(x => !IsShaftDamage(x) && PipeDirectionPredicate(x, "U"))
                                                                .ToDictionary(x => (DataElementId)new StatusDataElementId(x));

                    var resultsSchacht = zus.InspizierteAbwassertechnischeAnlagens
                                                                .Where(x => IsShaftDamage(x))
                                                                .ToDictionary(x => (DataElementId)new StatusDataElementId(x));


                    // Unlike the first pass, the include flags are not checked here, so a later
                    // set can add pipe or shaft status for any key already present, even when that
                    // status type was deselected; GetDataForDisplay then leaves it out.
                    foreach (var item in resultsDownstream)
                    {
                        // Every selected master object already has an entry from
                        // GetZusForStamObjects, so later datasets can also give status to objects
                        // that had none in dataset 0.
                        if (zus0Dic.ContainsKey(item.Key))
                            zus0Dic[item.Key].SetPipeDown(item.Value);
                    }

                    foreach (var item in resultsUpstream)
                    {
                        if (zus0Dic.ContainsKey(item.Key))
                            zus0Dic[item.Key].SetPipeUp(item.Value);
                    }

                    foreach (var item in resultsSchacht)
                    {
                        if (zus0Dic.ContainsKey(item.Key))
                            zus0Dic[item.Key].SetShaft(item.Value);
                    }

                }
            }
        }

        /// <summary>
        /// Assigns inspected objects, if selected, to Stammdates objects
        /// </summary>
        /// <param name="abwasserObjects">Dictionary containing DataElementId and Abwassserobject - input dictionary</param>
        /// <param name="id">Identifikation object</param>
        /// <param name="includePipeStatus">Flag indicating whether pips inspection should be included</param>
        /// <param name="includeShaftStatus">Flag indicating whether shaft inspection should be included</param>
        /// <returns></returns>
        private static Dictionary<DataElementId, InspizierteObjects> GetZusForStamObjects(Dictionary<DataElementId, AbwassertechnischeAnlagen> abwasserObjects, Identifikation id, bool includePipeStatus, bool includeShaftStatus)
        {
            var results = new Dictionary<DataElementId, InspizierteObjects>();

            // With no status datasets, the result is empty and no inspections are attached.
            if (id.Datenkollektive.Zustandsdatenkollektiv.Count > 0)
            {
                // Restricts the inspection records to those whose Objektbezeichnung matches a
                // selected master object name before the dictionaries are built.
                var abwasserNames = new HashSet<string>( abwasserObjects.Select(x=>x.Key.Name).Distinct().ToList() );

                var zus = id.Datenkollektive.Zustandsdatenkollektiv[0];

                Dictionary<DataElementId, InspizierteAbwassertechnischeAnlagen> resultsDownstream = null;
                Dictionary<DataElementId, InspizierteAbwassertechnischeAnlagen> resultsUpstream = null;
                Dictionary<DataElementId, InspizierteAbwassertechnischeAnlagen> resultsSchacht = null;

                resultsDownstream = zus.InspizierteAbwassertechnischeAnlagens
                                                            .Where(x => !IsShaftDamage(x) && PipeDirectionPredicate(x, "O") && abwasserNames.Contains(x.Objektbezeichnung))
                                                            .ToDictionary(x => (DataElementId)new StatusDataElementId(x));

                resultsUpstream = zus.InspizierteAbwassertechnischeAnlagens
                                                           .Where(x => !IsShaftDamage(x) && PipeDirectionPredicate(x, "U") && abwasserNames.Contains(x.Objektbezeichnung))
                                                           .ToDictionary(x => (DataElementId)new StatusDataElementId(x));

                resultsSchacht = zus.InspizierteAbwassertechnischeAnlagens
                                                           .Where(x => IsShaftDamage(x) && abwasserNames.Contains(x.Objektbezeichnung))
                                                           .ToDictionary(x => (DataElementId)new StatusDataElementId(x));

                foreach (var item in abwasserObjects)
                {
                    if (!results.ContainsKey(item.Key))
                    {
                        // An entry is created for every master object, even one without a match,
                        // so that the later pass can still attach status to it.
                        results.Add(item.Key, new InspizierteObjects());
                    }
                    InspizierteObjects o = results[item.Key];

                    // Checked in the order downstream, upstream, shaft. Both pipe directions are
                    // applied; the shaft result only when no pipe result matches.
                    if (resultsDownstream.ContainsKey(item.Key))
                    {
                        if (includePipeStatus)
                        {
                            var inspizierteAbw = resultsDownstream[item.Key];
                            o.SetPipeDown(inspizierteAbw);
                        }
                    }
                    if (resultsUpstream.ContainsKey(item.Key))
                    {
                        if (includePipeStatus)
                        {
                            var inspizierteAbw = resultsUpstream[item.Key];
                            o.SetPipeUp(inspizierteAbw);
                        }
                    }
                    else if (!resultsDownstream.ContainsKey(item.Key) && resultsSchacht.ContainsKey(item.Key))
                    {
                        if (includeShaftStatus)
                        {
                            var inspizierteAbw = resultsSchacht[item.Key];
                            o.SetShaft(inspizierteAbw);
                        }
                    }

                }

                resultsDownstream.Clear();
                resultsUpstream.Clear();
                resultsSchacht.Clear();

            }

            return results;

        }

        /// <summary>
        /// Returns false unless the optical inspection's Auswahlelement is a Rohrleitung. The
        /// direction is compared case-insensitively through ToUpper, so "o" matches the "O" that
        /// callers use for downstream, and "U" is used for upstream.
        /// </summary>
        private static bool PipeDirectionPredicate(InspizierteAbwassertechnischeAnlagen iab, string directionLetter)
        {
            if (iab.OptischeInspektion == null || iab.OptischeInspektion.Auswahlelement as InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung == null)
                return false;
            var op = (iab.OptischeInspektion.Auswahlelement as InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung);

            return op.Inspektionsrichtung.ToUpper() == directionLetter;
        }

        /// <summary>
        /// Only the Abwasserschacht and Schachtunterbau types count as shaft records. A non-shaft
        /// record without a Rohrleitung element ends up in none of the three groups.
        /// </summary>
        private static bool IsShaftDamage(InspizierteAbwassertechnischeAnlagen iab)
        {
            return iab.Anlagentyp == InspizierteAbwassertechnischeAnlagen.Anlagentyps.Abwasserschacht || iab.Anlagentyp == InspizierteAbwassertechnischeAnlagen.Anlagentyps.Schachtunterbau;
        }
    }
}
