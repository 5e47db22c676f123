/*
 * Converts parsed Isybau96 pipe and shaft records into an Isybau2015 Identifikation holding one
 * Stammdatenkollektiv, with one AbwassertechnischeAnlagen per input item. Convert first indexes
 * the items by name and then walks them in order. Pipes become a Kante whose end points are placed
 * from the referenced shafts' centers. Shafts become a Knoten with a Schacht, points and an
 * optional Aufbau and Abdeckung. CalculatePipePoints pulls each pipe end from a shaft center
 * toward the other shaft by half that shaft's width. Several input fields use -1 for "unset" and
 * are copied only when not negative.
 */
using Inventory.Model.Isybau96.IsybauItems;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using MyLog;
using MyUtilities.Geometry;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
using GeoKante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante;
using Geometriedatens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

namespace Inventory.Model.Isybau96
{
	class Isybau96To2013
	{
		/// <summary>
		/// Builds the whole tree in one pass and returns it. Items that are neither pipe nor shaft
		/// still get an Anlage that carries only their name.
		/// </summary>
		public static Identifikation Convert(IEnumerable<Isybau96Item> items)
		{
			Identifikation identifikation = new Identifikation();
			identifikation.AddDefaultAdminData();
			identifikation.AddMainData("STA01");
			// Takes the collection that AddMainData has just created, and every Anlage goes into
			// it. First throws if no collection exists.
			Stammdatenkollektiv stammdatenkollektiv = identifikation.Datenkollektive.Stammdatenkollektiv.First();

			// Name-keyed lookups let a pipe's StartShaft and EndShaft strings resolve to shaft
			// records. ToDictionary throws when two items of the same kind share a name, and
			// reading Name throws when no part of an item supplies one.
			var pipeDictionary = items.Select(x => x as Isybau96Pipe).Where(x => x != null).ToDictionary(x => x.Name, x => x);
			var shaftDictionary = items.Select(x => x as Isybau96Shaft).Where(x => x != null).ToDictionary(x => x.Name, x => x);

			foreach (var item in items)
			{
				// The Anlage is added before its content is filled in, so it stays in the output
				// even when the item has no usable parts.
				AbwassertechnischeAnlagen anlage = new AbwassertechnischeAnlagen(stammdatenkollektiv);
				anlage.Objektbezeichnung = item.Name;
				stammdatenkollektiv.AbwassertechnischeAnlagen.Add(anlage);

				//Pipe
				if (item is Isybau96Pipe isybau96Pipe)
				{
					anlage.Objektart = 1; //Kante

					anlage.Geometrie = new(anlage);
					anlage.Geometrie.GeometrieDaten = new(anlage.Geometrie);
					anlage.Geometrie.GeoObjektart = 4;
					Geometriedaten geometrieDaten = anlage.Geometrie.GeometrieDaten;

					Kante kante = new Kante(anlage);
					anlage.Auswahlelement = kante;

					if (isybau96Pipe.Pipe1 != null)
					{
						// The shaft names are stored as given and are also the keys looked up in
						// shaftDictionary below.
						kante.KnotenZulauf = isybau96Pipe.Pipe1.StartShaft;
						kante.KnotenAblauf = isybau96Pipe.Pipe1.EndShaft;

						Profil profil = new Profil(kante);
						kante.Profil = profil;

						// Only the horizontal value is tested against the -1 default. The vertical
						// value is copied along with it.
						if (isybau96Pipe.Pipe1.DiameterHorizontalMM >= 0)
						{
							profil.Profilbreite = isybau96Pipe.Pipe1.DiameterHorizontalMM;
							profil.Profilhoehe = isybau96Pipe.Pipe1.DiameterVerticalMM;
						}

						if (isybau96Pipe.Pipe1.ProfilArt >= 0)
							profil.Profilart = isybau96Pipe.Pipe1.ProfilArt;

						kante.SohlhoeheZulauf = isybau96Pipe.Pipe1.StartHeight;
						kante.SohlhoeheAblauf = isybau96Pipe.Pipe1.EndHeight;

						// p1 and p2 stay null when the matching shaft is missing or lacks Shaft1
						// or Shaft2. c1, c2, w1 and w2 then keep their initial values for
						// CalculatePipePoints.
						Geometriedatens.Punkt p1 = null, p2 = null;
						double w1 = 0, w2 = 0;
						Point3d c1 = new(), c2 = new();
						
						if (shaftDictionary.ContainsKey(kante.KnotenZulauf) && shaftDictionary[kante.KnotenZulauf].Shaft1 != null && shaftDictionary[kante.KnotenZulauf].Shaft2 != null)
						{
							var shaft = shaftDictionary[kante.KnotenZulauf];
							p1 = new(geometrieDaten);
							// Reads Shaft1 and Shaft2, so a referenced shaft is used here only when
							// it carries both parts.
							c1 = new Point3d(shaft.Shaft1.CenterX, shaft.Shaft1.CenterY, shaft.Shaft2.SmpZ);
							w1 = shaft.Shaft2.AufbauBreite;
						}
						if (shaftDictionary.ContainsKey(kante.KnotenAblauf) && shaftDictionary[kante.KnotenAblauf].Shaft1 != null && shaftDictionary[kante.KnotenAblauf].Shaft2 != null)
						{
							var shaft = shaftDictionary[kante.KnotenAblauf];
							p2 = new(geometrieDaten);
							c2 = new Point3d(shaft.Shaft1.CenterX, shaft.Shaft1.CenterY, shaft.Shaft2.SmpZ);
							w2 = shaft.Shaft2.AufbauBreite;
						}

						// Both ends are always computed, but a result is written only into a point
						// that was created. A pipe with one resolved shaft therefore gets only one
						// located end.
						CalculatePipePoints(c1, c2, w1, w2, out var point1, out var point2);

						// Pipe ends are tagged PointType.RAP, unlike the DMP and SMP points
						// written for shafts.
						if (p1 != null)
							new Inventory.CAD.Geometry.Point(point1.X, point1.Y, point1.Z, CAD.Geometry.PointType.RAP).ApplyToPunkt3d(p1);
						if (p2 != null)
							new Inventory.CAD.Geometry.Point(point2.X, point2.Y, point2.Z, CAD.Geometry.PointType.RAP).ApplyToPunkt3d(p2);

						// The line is added to Kantes in every case. It gets Start and Ende only
						// when both ends resolved. Otherwise it stays empty and a warning names
						// the pipe.
						GeoKante connectionLine = new(geometrieDaten);
						geometrieDaten.Kantes.Add(connectionLine);
						if (p1 != null && p2 != null)
						{
							connectionLine.Start = p1;
							connectionLine.Ende = p2;
						}
						else
						{
							MyTraceSource.Warning(
								$"Pipe <{item.Name}> does not have geometry!");
						}

					}

					// Status is copied only when it is not the -1 default, and the strings only
					// when non-empty. Blank input therefore leaves the target properties
					// untouched.
					if (isybau96Pipe.Pipe2 != null)
					{
						if (isybau96Pipe.Pipe2.Status >= 0)
							anlage.Status = isybau96Pipe.Pipe2.Status;

						if (!string.IsNullOrEmpty(isybau96Pipe.Pipe2.EntwaesserungsArt))
							anlage.Entwaesserungsart = isybau96Pipe.Pipe2.EntwaesserungsArt;

						if (!string.IsNullOrEmpty(isybau96Pipe.Pipe2.Material))
							kante.Material = isybau96Pipe.Pipe2.Material;
					}
				}

				//Shaft
				else if (item is Isybau96Shaft isybau96Shaft)
				{
					anlage.Objektart = 2; //Knoten

					anlage.Geometrie = new(anlage);
					anlage.Geometrie.GeometrieDaten = new(anlage.Geometrie);
					Geometriedaten geometrieDaten = anlage.Geometrie.GeometrieDaten;

					// The Knoten wraps a Schacht, and both Auswahlelement links are set so the
					// Anlage reaches the shaft through the Knoten.
					Knoten knoten = new Knoten(anlage);
					anlage.Auswahlelement = knoten;
					Schacht schacht = new Schacht(knoten);
					knoten.Auswahlelement = schacht;

					if (isybau96Shaft.Shaft1 != null)
					{
						if (isybau96Shaft.Shaft1.Status >= 0)
							anlage.Status = isybau96Shaft.Shaft1.Status;

						// The first point is the shaft center at DmpZ, tagged DMP.
						Geometriedatens.Punkt p1 = new(geometrieDaten);
						new Inventory.CAD.Geometry.Point(
							isybau96Shaft.Shaft1.CenterX,
							isybau96Shaft.Shaft1.CenterY,
							isybau96Shaft.Shaft1.DmpZ,
							Inventory.CAD.Geometry.PointType.DMP).ApplyToPunkt3d(p1);
						geometrieDaten.Punkts.Add(p1);
					}

					if (isybau96Shaft.Shaft2 != null)
					{
						// Round shafts get GeoObjektart 1 and any other shape gets 2. Without
						// Shaft2, GeoObjektart is not set at all.
						int geoObjKind = isybau96Shaft.Shaft2.Shape == ShaftShape.Rund ? 1 : 2;
						anlage.Geometrie.GeoObjektart = geoObjKind;

						// Aufbau and Abdeckung are created only when their width is not the -1
						// default. The matching length is copied unchecked.
						if (isybau96Shaft.Shaft2.AufbauBreite >= 0)
						{
							Aufbau aufbau = new Aufbau(schacht);
							schacht.Aufbau = aufbau;
							aufbau.BreiteAufbau = isybau96Shaft.Shaft2.AufbauBreite;
							aufbau.LaengeAufbau = isybau96Shaft.Shaft2.AufbauLaenge;
						}

						if (isybau96Shaft.Shaft2.DeckelBreite >= 0)
						{
							Abdeckung abdeckung = new Abdeckung(schacht);
							schacht.Abdeckung = abdeckung;
							abdeckung.LaengeDeckel = isybau96Shaft.Shaft2.DeckelLaenge;
							abdeckung.BreiteDeckel = isybau96Shaft.Shaft2.DeckelBreite;
						}
					}

					// The second point and the depth need both parts: X and Y come from Shaft1,
					// and Z comes from Shaft2.
					if (isybau96Shaft.Shaft1 != null && isybau96Shaft.Shaft2 != null)
					{
						Geometriedatens.Punkt p2 = new(geometrieDaten);
						new Inventory.CAD.Geometry.Point(
							isybau96Shaft.Shaft1.CenterX,
							isybau96Shaft.Shaft1.CenterY,
							isybau96Shaft.Shaft2.SmpZ,
							Inventory.CAD.Geometry.PointType.SMP).ApplyToPunkt3d(p2);
						geometrieDaten.Punkts.Add(p2);

						// Depth is DmpZ minus SmpZ. For example, DmpZ 52.30 and SmpZ 49.80 give
						// 2.50.
						schacht.Schachttiefe = isybau96Shaft.Shaft1.DmpZ - isybau96Shaft.Shaft2.SmpZ;
					}


				}
			}

			

			return identifikation;
		}

		/// <summary>
		/// Moves each end away from its shaft center by half the given width, along the horizontal
		/// direction between the centers. That direction is the unit vector of the 2D part of the
		/// center-to-center vector. Example: centers at X/Y (0,0) and (10,0) with widths 2 and 4
		/// give the unit vector (1,0), a start at (1,0) and an end at (8,0).
		/// </summary>
		static void CalculatePipePoints(Point3d startShaftCenterSmp, Point3d endShaftCenterSmp, double startShaftDiameter, double endShaftDiameter, out Point3d startPipe, out Point3d endPipe)
		{
			Vector3d vectorStartEnd = startShaftCenterSmp.GetVectorTo(endShaftCenterSmp);
			Vector2d vectorStartEndPlane = vectorStartEnd.GetAs2d();
			Vector2d unitVectorStartEnd = vectorStartEndPlane.GetUnitVector();

			Vector2d vectorToStart = unitVectorStartEnd.Multiply(startShaftDiameter / 2);
			startPipe = startShaftCenterSmp.Add(vectorToStart.GetAs3d());

			// Negating the vector moves the end point back toward the start shaft instead of past
			// its own center.
			Vector2d vectorFromEnd = unitVectorStartEnd.Multiply(endShaftDiameter / 2).Negate();
			endPipe = endShaftCenterSmp.Add(vectorFromEnd.GetAs3d());
		}
	}

}
