/*
 * Builds a new ISYBAU 2015 Identifikation tree from the pipes and shafts held in a DataManager.
 * CreateFromData sets up administrative data with empty Liegenschaft fields, one Kennungen
 * collective and one Stammdatenkollektiv that share the Kennung "STA01". It then hands that
 * Stammdatenkollektiv to CreatePipes and then CreateShafts, which append one
 * AbwassertechnischeAnlagen record per object, pipes first. Every node is created with its parent
 * passed to its constructor and is then also assigned or added to that parent, so the link is set
 * in both directions.
 */
using Inventory.CAD.CadToInventories.Datas;
using Inventory.CAD.Geometry;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using System.Collections.Generic;
using Point = Inventory.CAD.Geometry.Point;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
using GeoKante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante;
using Geometriedatens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

namespace Inventory.CAD.CadToInventories
{
	internal class CreateIsybau
	{
		public static Isybau2015.Identifikation CreateFromData(Inventory.CAD.CadToInventories.Datas.DataManager mgr)
		{
			Isybau2015.Identifikation iden = new();
			Admindaten admin = new(iden);
			iden.Admindaten = admin;

			var liegenschaft = new Isybau2015.Identifikations.Admindatens.Liegenschaft(admin);
			admin.Liegenschaft = liegenschaft;
			liegenschaft.Liegenschaftsnummer = "";
			liegenschaft.Liegenschaftsbezeichnung = "";



			Datenkollektive dat = new(iden);
			iden.Datenkollektive = dat;

			var kennungenListe = new Isybau2015.Isybau2015.Id.Date.Kennungen(dat);
			dat.Kennungen = kennungenListe;

			var koll = new Isybau2015.Isybau2015.Id.Date.Kenn.Kollektiv(kennungenListe);
			kennungenListe.Kollektiv.Add(koll);
			// The collective and the Stammdatenkollektiv created below carry the same Kennung
			// string, STA01.
			koll.Kennung = "STA01";

			var kennungStamm = new Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Stammdaten(koll);
			koll.Auswahlelement = kennungStamm;
			// The collective's selection is a Stammdaten entry with Stammdatentyp 1 and Geometrie
			// set to true.
			kennungStamm.Stammdatentyp = 1;
			kennungStamm.Geometrie = true;

			Stammdatenkollektiv stamm = new(dat);
			dat.Stammdatenkollektiv.Add(stamm);
			stamm.Kennung = "STA01";

			// Both mgr.Pipes and mgr.Shafts must be set before this call, because foreach over a
			// null sequence throws NullReferenceException.
			CreatePipes(stamm, mgr.Pipes);

			CreateShafts(stamm, mgr.Shafts);

			return iden;
		}

		/// <summary>
		/// For each pipe, builds an edge record whose profile takes the diameter for both width and
		/// height, plus geometry data made of chained GeoKanten.
		/// </summary>
		private static void CreatePipes(Stammdatenkollektiv stamm, IEnumerable<Pipe> pipes)
		{
			foreach (var pipe in pipes)
			{
				AbwassertechnischeAnlagen ab = new(stamm);
				stamm.AbwassertechnischeAnlagen.Add(ab);

				ab.Objektbezeichnung = pipe.Name;
				ab.Objektart = pipe.ObjektArt;

				Kante kante = new(ab);
				ab.Auswahlelement = kante;

				kante.KantenTyp = 0;

				Profil profil = new(kante);
				kante.Profil = profil;

				profil.Profilbreite = pipe.Diameter;
				profil.Profilhoehe = pipe.Diameter;

				Geometrie geo = new(ab);
				ab.Geometrie = geo;

				Geometriedaten geoDaten = new(geo);
				geo.GeometrieDaten = geoDaten;

				// int.Parse throws FormatException when GeoobjektArt is not an integer string.
				ab.Geometrie.GeoObjektart = int.Parse(pipe.GeoobjektArt);

				// n points give n-1 edges, and each edge gets two new Punkt objects of its own. A
				// pipe with fewer than two points gets no edges at all.
				for (int i = 1; i < pipe.Points.Count; i++)
				{
					var p1 = pipe.Points[i - 1];
					var p2 = pipe.Points[i];

					var isyP1 = new Geometriedatens.Punkt(geoDaten);
					var isyP2 = new Geometriedatens.Punkt(geoDaten);

					isyP1.Rechtswert = p1.X;
					isyP1.Hochwert = p1.Y;
					isyP1.Punkthoehe = p1.Z;
					// Only the very first and very last vertices are flagged RAP, and inner
					// vertices are LHP on both edges that touch them. For example, four points
					// give the edges RAP-LHP, LHP-LHP and LHP-RAP.
					if (i == 1)
						isyP1.PunktattributAbwasser = "RAP";
					else
						isyP1.PunktattributAbwasser = "LHP";

					isyP2.Rechtswert = p2.X;
					isyP2.Hochwert = p2.Y;
					isyP2.Punkthoehe = p2.Z;
					if (i + 1 < pipe.Points.Count)
						isyP2.PunktattributAbwasser = "LHP";
					else
						isyP2.PunktattributAbwasser = "RAP";

					GeoKante dbKante = new GeoKante(geoDaten);

					dbKante.Start = isyP1;
					dbKante.Ende = isyP2;

					geoDaten.Kantes.Add(dbKante);
				}




			}
		}

		/// <summary>
		/// For each shaft, builds a Knoten with a Schacht and a geometry that holds a single SMP
		/// point. That point is read from CenterSMP, so CenterSMP must be set.
		/// </summary>
		private static void CreateShafts(Stammdatenkollektiv stamm, IEnumerable<Shaft> shafts)
		{
			foreach (var shaft in shafts)
			{
				AbwassertechnischeAnlagen ab = new(stamm);
				stamm.AbwassertechnischeAnlagen.Add(ab);
				ab.Objektbezeichnung = shaft.Name;
				ab.Objektart = shaft.ObjektArt;

				Knoten knoten = new(ab);
				ab.Auswahlelement = knoten;

				knoten.KnotenTyp = 0;

				Schacht schacht = new(knoten);
				knoten.Auswahlelement = schacht;

				schacht.SchachtFunktion = 1;

				Geometrie geo = new(ab);
				ab.Geometrie = geo;

				Geometriedaten geoDaten = new(geo);
				geo.GeometrieDaten = geoDaten;

				geo.GeoObjektart = int.Parse(shaft.GeoobjektArt);

				var isyP1 = new Geometriedatens.Punkt(geoDaten);

				isyP1.Rechtswert = shaft.CenterSMP.X;
				isyP1.Hochwert = shaft.CenterSMP.Y;
				isyP1.Punkthoehe = shaft.CenterSMP.Z;
				isyP1.PunktattributAbwasser = "SMP";
				geoDaten.Punkts.Add(isyP1);
			}
		}
	}
}
