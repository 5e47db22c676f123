/*
 * Builds the master-data and inspection-data objects for one shaft element of a DWA XML document
 * and adds them to the collections held by the passed LoaderData. LoadShaft is the entry point. It
 * fills the plant's name, location, drainage type, depth and comment, and registers the plant in
 * data.Stam. It then hands the KI child to LoadShaftDamages, which creates one condition record
 * per KZ child through LoadShaftSingleDamage. It hands the GO child to LoadGeometry, which reads
 * coordinates through GetPointData and uses the shaft depth to derive two point heights.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using MyLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Lage = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage;

namespace Inventory.Model.DWA
{
	class ShaftDwaLoader
	{
		/// <summary>
		/// Read once when the type is initialized; every child lookup of the form node[name, ns]
		/// uses it, so an element in another namespace is treated as absent.
		/// </summary>
		private static string ns = GlobalData.dwaNamespace;

		public static void LoadShaft(XmlNode kgElement, XmlNamespaceManager nsmgr, LoaderData data)
		{
			var ab = new AbwassertechnischeAnlagen(data.Stam);
			// Created up front but added to data.Zus only when a KI child exists.
			var iab = new InspizierteAbwassertechnischeAnlagen(data.Zus);


			XmlElement node;
			node = kgElement["KG001", ns];
			if (node != null) ab.Objektbezeichnung = node.InnerText;

			ab.Objektart = 2;   // Knoten

			// Schacht
			var ks = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten(ab);
			ab.Auswahlelement = ks;

			// Lage
			ab.Lage = new Lage(ab);
			node = kgElement["KG101", ns];
			// Only null or empty text is skipped, so whitespace-only or non-numeric text makes
			// int.Parse throw FormatException, which is not caught in this method.
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) ab.Lage.Strassenschluessel = int.Parse(node.InnerText);
			node = kgElement["KG102", ns];
			if (node != null) ab.Lage.Strassenname = node.InnerText;
			node = kgElement["KG103", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) ab.Lage.Ortsteilschluessel = int.Parse(node.InnerText);
			node = kgElement["KG104", ns];
			if (node != null) ab.Lage.Ortsteilname = node.InnerText;

			// KG301 counts only if its trimmed text is exactly one character. For example, " K "
			// plus KG302 "R" gives "KR". A two-character KG301 such as "KR" is dropped, and KG302
			// "R" alone gives "R", because null + string yields the string. With neither element
			// present, the property is set to null.
			string? entwart = null;
			node = kgElement["KG301", ns];
			if (node != null
				&& !String.IsNullOrEmpty(node.InnerText)
				&& node.InnerText.Trim().Length == 1
				)
				entwart = node.InnerText.Trim();
			node = kgElement["KG302", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText))
			{
				entwart += node.InnerText.Trim();
			}
			ab.Entwaesserungsart = entwart;

			// The chain is ab → ks → sch: each child is constructed with its parent and then set
			// as that parent's Auswahlelement.
			var sch = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht(ks);
			ks.Auswahlelement = sch;
			node = kgElement["KG211", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText))
			{
				// Without KG211, Schachttiefe keeps its initial value, and that value is still
				// passed as the depth to LoadGeometry.
				sch.Schachttiefe = Isybau2015.GlobalData.ParseDouble(node.InnerText);
			}

			node = kgElement["KG999", ns];
			if (node != null) ab.Kommentar = node.InnerText;

			// The plant is added before the inspection and geometry steps run.
			data.Stam.AbwassertechnischeAnlagen.Add(ab);

			// Inspection
			node = kgElement["KI", ns];
			if (node != null)
			{
				iab.Objektbezeichnung = ab.Objektbezeichnung;
				// Every inspected shaft gets the same Anlagentyp, 1.
				iab.Anlagentyp = 1; // einfacher schacht, keine Unterscheidung zwischen SMP - DMK
				// LoadShaftDamages returns true on every path, so iab is added whenever KI exists,
				// even when it has no KZ children.
				if (LoadShaftDamages(node, nsmgr, iab))
				{
					data.Zus.InspizierteAbwassertechnischeAnlagens.Add(iab);
				}
			}

			node = kgElement["GO", ns];
			// Runs after KG211 has been read, because the depth feeds the heights of both
			// generated points.
			if (node != null) LoadGeometry(node, nsmgr, ab, sch.Schachttiefe);
		}

		/// <summary>
		/// Loads Information from the Schaden datatypes "KZ"
		/// </summary>
		/// <param name="kiElement"></param>
		/// <param name="nsmgr"></param>
		/// <param name="iab"></param>
		/// <returns></returns>
		private static bool LoadShaftDamages(XmlNode kiElement, XmlNamespaceManager nsmgr, InspizierteAbwassertechnischeAnlagen iab)
		{
			OptischeInspektion oi = new OptischeInspektion(iab);
			iab.OptischeInspektion = oi;
			var ko = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten(oi);
			oi.SetAuswahlelement(ko);
			// Each matched KZ child becomes one KZustand, in document order.
			XmlNodeList dataList = kiElement.SelectNodes("KZ");
			foreach (XmlNode schadenElement in dataList)
			{
				LoadShaftSingleDamage(schadenElement, nsmgr, ko);
			}
			return true;
		}

		/// <summary>
		/// Loads each of the KZ entries
		/// </summary>
		/// <param name="kzElement"></param>
		/// <param name="nsmgr"></param>
		/// <param name="knoten"></param>
		private static void LoadShaftSingleDamage(XmlNode kzElement, XmlNamespaceManager nsmgr,
												  Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten knoten)
		{
			double d;
			Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementQuantifizierung aeq;
			var kz = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand(knoten);
			// The record is listed before its fields are filled. If a later int.Parse
			// (KZ006/KZ007) throws, a partly filled record stays in the list and the remaining KZ
			// children are not read.
			knoten.KZustands.Add(kz);


			XmlElement node;
			node = kzElement["KZ001", ns];
			if (node != null) kz.VertikaleLage = Isybau2015.GlobalData.ParseDouble(node.InnerText);
			node = kzElement["KZ002", ns];
			if (node != null) kz.InspektionsKode = node.InnerText;
			node = kzElement["KZ003", ns];
			if (node != null && node.InnerText.Trim() != "")
			{

				// The invariant culture with Float style accepts "12.5" as a number. "12,5" fails
				// to parse, so it is stored as raw text and marked QuantifizierungText.
				if (double.TryParse(node.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
				{
					kz.Auswahlelement1Numerisch = d;
					aeq = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementQuantifizierung.QuantifizierungNumerisch;
				}
				else
				{
					kz.Auswahlelement1Numerisch = node.InnerText;
					aeq = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementQuantifizierung.QuantifizierungText;
				}
				kz.SetAuswahlelement1(aeq);
			}
			node = kzElement["KZ004", ns];
			if (node != null && node.InnerText.Trim() != "")
			{
				// Same numeric-or-text split as KZ003, applied to the second selection element.
				if (double.TryParse(node.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
				{
					kz.Auswahlelement2Numerisch = d;
					aeq = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementQuantifizierung.QuantifizierungNumerisch;
				}
				else
				{
					kz.Auswahlelement2Numerisch = node.InnerText;
					aeq = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementQuantifizierung.QuantifizierungText;
				}
				kz.SetAuswahlelement2(aeq);
			}
			node = kzElement["KZ005", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) kz.Streckenschaden = node.InnerText.Trim();
			node = kzElement["KZ006", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) kz.PositionVon = int.Parse(node.InnerText);
			node = kzElement["KZ007", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) kz.PositionBis = int.Parse(node.InnerText);
			node = kzElement["KZ008", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText))
			{
				// The colons are removed, so "01:02:03" is stored as "010203".
				kz.AuswahlelementTimecode = String.Concat(node.InnerText.Trim().Split(':'));
				kz.SetAuswahlelement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.AuswahlElementTimeCode.Timecode);
			}

			node = kzElement["KZ014", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) kz.Charakterisierung1 = node.InnerText;
			node = kzElement["KZ015", ns];
			if (node != null && !String.IsNullOrEmpty(node.InnerText)) kz.Charakterisierung2 = node.InnerText;
			node = kzElement["KZ999", ns];
			if (node != null) kz.Kommentar = node.InnerText;

		}


		/// <summary>
		/// load GO Geometry infomation, create SMP and DMP points
		/// </summary>
		/// <param name="goNode"></param>
		/// <param name="nsmgr"></param>
		/// <param name="ab"></param>
		/// <param name="depth"></param>
		/// <exception cref="NotSupportedException"></exception>
		private static void LoadGeometry(XmlNode goNode, XmlNamespaceManager nsmgr,
							   Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab, double depth)
		{
			var k = (Knoten)ab.Auswahlelement;

			// Load geometry
			var geo = ab.Geometrie;
			// An existing Geometrie and GeometrieDaten are reused rather than replaced, so the
			// points below are appended to any already there.
			if (geo == null)
			{
				geo = new Geometrie(ab);
				ab.Geometrie = geo;
			}
			var gd = geo.GeometrieDaten;
			if (gd == null)
			{
				gd = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedaten(geo);
				geo.GeometrieDaten = gd;
			}

			geo.GeoObjektart = 1; // 3D Punkte

			// Import points 
			XmlNodeList gpList = goNode.SelectNodes("GP", nsmgr);
			var gpData = new List<dynamic>();
			var dmpcount = 0;
			foreach (XmlNode gpNode in gpList)
			{
				// Points whose GP003/GP004 are missing or unparseable are skipped without any
				// message.
				if (!GetPointData(gpNode, nsmgr, out double x, out double y, out double z, out bool zExists))
					continue;
				string geoart = gpNode["GP001", ns]?.InnerText;
				gpData.Add(new { X = x, Y = y, Z = z, ZExists = zExists });
				dmpcount++;
			}

			var filtData = gpData.Where(x => x != null).ToArray();
			// With no readable point, the geometry containers exist and GeoObjektart is set, but
			// no Punkt is added. More than one readable point throws NotSupportedException before
			// any point is added, so the loop runs for exactly one point.
			if (filtData.Length == 0)
				return;

			//*** Import checks 

			if (filtData.Length > 1)
				throw new NotSupportedException("Only DMP is allowed currently");

			for (int i = 0; i < filtData.Length; i++)
			{
				var point = filtData[i];
				var pDMP = new Punkt(gd);
				gd.Punkts.Add(pDMP);
				pDMP.Rechtswert = point.X;
				pDMP.Hochwert = point.Y;
				// Example: Z 105.0 with depth 3.0 gives an SMP height of 102.0. When Z is absent,
				// depth is subtracted from whatever Punkthoehe held before.
				if (point.ZExists)
					pDMP.Punkthoehe = point.Z;
				pDMP.Punkthoehe -= depth;
				pDMP.PunktattributAbwasser = "SMP";
				var pDMK = new Punkt(gd);
				gd.Punkts.Add(pDMK);
				pDMK.Rechtswert = pDMP.Rechtswert;
				pDMK.Hochwert = pDMP.Hochwert;
				// The DMP point is derived from the SMP point, so adding the depth back restores
				// the original Z, 105.0 in the example above.
				pDMK.Punkthoehe = pDMP.Punkthoehe + depth;
				pDMK.PunktattributAbwasser = "DMP";
			}
		}

		private static bool GetPointData(XmlNode gpNode, XmlNamespaceManager nsmgr, out double x, out double y, out double z, out bool zExists)
		{
			double tmp;
			// The chained assignment gives every out parameter a value before the try, as C#
			// requires on every return path, including the one through catch.
			tmp = z = tmp = y = tmp = x = 0;
			zExists = false;
			try
			{
				// A missing GP003 or GP004 makes the indexer return null, so .InnerText throws.
				// That exception and any FormatException fall to the bare catch and become false.
				// The '.' decimal separator is expected whatever the machine culture.
				x = double.Parse(gpNode["GP003", ns].InnerText, System.Globalization.CultureInfo.InvariantCulture);
				y = double.Parse(gpNode["GP004", ns].InnerText, System.Globalization.CultureInfo.InvariantCulture);
				var zstr = gpNode["GP007", ns]?.InnerText;
				// A missing or empty GP007 is not an error: the point is kept with z = 0 and
				// zExists = false. A present but unparseable GP007 rejects the whole point.
				if (String.IsNullOrEmpty(zstr))
				{
					zExists = false;
					z = 0;
				}
				else
				{

					zExists = true;
					z = double.Parse(zstr, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
