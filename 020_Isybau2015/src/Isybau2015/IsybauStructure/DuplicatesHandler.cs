/*
 * Finds groups of elements that share an id in both data collections of an Identifikation and
 * hands each set of groups to a selection helper. Each Stammdatenkollektiv and each
 * Zustandsdatenkollektiv is processed on its own. For each one, the elements are bucketed in a
 * dictionary keyed by an id object, buckets holding a single element are dropped, and the rest go
 * to an IDuplicateHelper through StartSelection. Inspected elements are first split by Anlagentyp,
 * and multi-element pipe buckets are split again by inspection direction, so up to three helpers
 * run per Zustandsdatenkollektiv.
 */
using System;
using System.Collections.Generic;
using Isybau2015.IsybauStructure.Duplicates;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;

namespace Isybau2015.IsybauStructure
{
		public class DuplicatesHandler
		{
				/// <summary>
				/// Either collection may be null and is then skipped. Duplicates are only sought
				/// within one collection, never across two of them.
				/// </summary>
				public static void RemoveDuplicatedMainElements(Identifikation id)
				{
						if (id.Datenkollektive.Stammdatenkollektiv != null)
						{
								foreach (Stammdatenkollektiv stam in id.Datenkollektive.Stammdatenkollektiv)
								{
										RemoveDuplicateAbwasser(stam);
								}
						}
						if (id.Datenkollektive.Zustandsdatenkollektiv != null)
						{
								foreach (Zustandsdatenkollektiv zus in id.Datenkollektive.Zustandsdatenkollektiv)
								{
										RemoveDuplicatInspizierte(zus);
								}
						}

				}

				private static void RemoveDuplicateAbwasser(Stammdatenkollektiv stam)
				{
						if (stam.AbwassertechnischeAnlagen != null)
						{
								// Bucketing relies on the equality and hash code of
								// MainDataElementId: elements whose ids compare equal share one
								// list.
								Dictionary<DataElementId, List<AbwassertechnischeAnlagen>> actualDict = new Dictionary<DataElementId, List<AbwassertechnischeAnlagen>>();

								foreach (AbwassertechnischeAnlagen abw in stam.AbwassertechnischeAnlagen)
								{
										MainDataElementId adei = new MainDataElementId(abw);
										if (!actualDict.ContainsKey(adei)) actualDict.Add(adei, new List<AbwassertechnischeAnlagen>());
										actualDict[adei].Add(abw);
								}
								// Only buckets with two or more entries are kept. For example, ids
								// A, A, B give A→2 and B→1, so only A reaches the helper. If
								// nothing is duplicated, the helper still receives an empty
								// dictionary.
								Dictionary<DataElementId, List<AbwassertechnischeAnlagen>> onlyMulti = new Dictionary<DataElementId, List<AbwassertechnischeAnlagen>>();
								foreach (KeyValuePair<DataElementId, List<AbwassertechnischeAnlagen>> a in actualDict)
								{
										if (a.Value.Count > 1) onlyMulti.Add(a.Key, a.Value);
								}
								IDuplicateHelper helper = new DuplicateHelperAbwasser(onlyMulti);
								helper.StartSelection();
						}
				}

				/// <summary>
				/// Inspected elements are keyed by StatusDataElementId and kept in two separate
				/// dictionaries, so a pipe and a shaft with equal ids are never grouped together.
				/// </summary>
				private static void RemoveDuplicatInspizierte(Zustandsdatenkollektiv zus)
				{
						if (zus.InspizierteAbwassertechnischeAnlagens != null)
						{
								Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> pipeDict = new Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>>();
								Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> shaftDict = new Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>>();

								foreach (InspizierteAbwassertechnischeAnlagen ins in zus.InspizierteAbwassertechnischeAnlagens)
								{
										StatusDataElementId sdei = new StatusDataElementId(ins);
										Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> dictToUse;
										// Anlagentyp 1 or 2 goes to pipeDict and 3 or 4 to
										// shaftDict. Any other value throws NotSupportedException
										// before any helper runs for this collection.
										if (ins.Anlagentyp == 1 || ins.Anlagentyp == 2) dictToUse = pipeDict;
										else if (ins.Anlagentyp == 3 || ins.Anlagentyp == 4) dictToUse = shaftDict;
										else throw new NotSupportedException("Inspizierte object is not pipe nor shaft");

										if (!dictToUse.ContainsKey(sdei)) dictToUse.Add(sdei, new List<InspizierteAbwassertechnischeAnlagen>());
										dictToUse[sdei].Add(ins);
								}
								// from here on only pipe dictionaries elements must be differentiated
								Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> onlyMultiPipes = new Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>>();
								Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> onlyMultiMainPipes = new Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>>();
								Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> onlyMultiBranchPipes = new Dictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>>();
								// Shaft buckets with more than one entry go unchanged into
								// onlyMultiPipes; no direction split is applied to them.
								foreach (KeyValuePair<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> a in shaftDict) // addd the shaft duplicates
								{
										if (a.Value.Count > 1)
										{
												onlyMultiPipes.Add(a.Key, a.Value);
										}
								}
								foreach (KeyValuePair<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> a in pipeDict)
								{
										if (a.Value.Count > 1)
										{
												List<InspizierteAbwassertechnischeAnlagen> Os = new List<InspizierteAbwassertechnischeAnlagen>();
												List<InspizierteAbwassertechnischeAnlagen> Us = new List<InspizierteAbwassertechnischeAnlagen>();
												List<InspizierteAbwassertechnischeAnlagen> norOorU = new List<InspizierteAbwassertechnischeAnlagen>();
												// The three lists start empty and are filled in
												// place, and each element of the bucket lands in
												// exactly one of them.
												GetInspiziertePipeGroups(a.Value, ref Os, ref Us, ref norOorU);

												// A side is kept only if it still holds two or more
												// entries after the split. For example, a bucket of
												// O, O, U yields Os=2 and Us=1, so only the two O
												// entries go to onlyMultiMainPipes and the lone U is
												// passed to no helper.
												if (Os.Count > 1) // the Os form the main
														onlyMultiMainPipes.Add(a.Key, Os);
												if (Us.Count > 1) // The us form the branc
													onlyMultiBranchPipes.Add(a.Key, Us);
												// Debug.Assert acts only in debug builds. In release
												// builds, entries with no U or O direction are left
												// out of all three dictionaries without notice.
												System.Diagnostics.Debug.Assert(norOorU.Count == 0, "There are inspizierte nor U nor O! Count: " + norOorU.Count.ToString());
										}
								}
								// Three helpers run one after another on separate dictionaries:
								// shaft groups first, then O-direction pipe groups, then
								// U-direction pipe groups.
								IDuplicateHelper helper = new DuplicateHelperInspizierte(onlyMultiPipes);
								helper.StartSelection();
								helper = new DuplicateHelperInspizierte(onlyMultiMainPipes);
								helper.StartSelection();
								helper = new DuplicateHelperInspizierte(onlyMultiBranchPipes);
								helper.StartSelection();

						}
				}
				/// <summary>
				/// Only an element whose OptischeInspektion.Auswahlelement is a Rohrleitung with
				/// direction U or O is sorted into U or O. Surrounding whitespace and case are
				/// ignored, so " o" counts as O. A missing inspection, another Auswahlelement type
				/// or any other direction text goes to norOorU.
				/// </summary>
				private static void GetInspiziertePipeGroups(List<InspizierteAbwassertechnischeAnlagen> list, ref List<InspizierteAbwassertechnischeAnlagen> O, ref List<InspizierteAbwassertechnischeAnlagen> U, ref List<InspizierteAbwassertechnischeAnlagen> norOorU)
				{
						foreach (InspizierteAbwassertechnischeAnlagen insp in list)
						{
								if (insp.OptischeInspektion != null)
								{
										if (insp.OptischeInspektion.Auswahlelement is Rohrleitung rl)
										{
												string view = rl.Inspektionsrichtung.Trim().ToUpper();
												if (view == "U")
												{
														U.Add(insp);
														continue;
												}
												if (view == "O")
												{
														O.Add(insp);
														continue;
												}
										}
								}
								norOorU.Add(insp);

						}
				}
		}
}
