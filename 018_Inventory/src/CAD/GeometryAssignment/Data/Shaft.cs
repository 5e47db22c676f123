/*
 * Models one shaft read from an ISYBAU Knoten record, holding its diameter and one centre point;
 * Pipe.ApplyPoints uses these for heights and radii. The constructor reads the diameter from the
 * Schacht's Unterteil length, falling back to 1.2, and takes the geo-object kind when geometry
 * exists. CreateGeometry writes the diameter back, creating any missing Knoten, Schacht or
 * Unterteil. It also replaces the record's geometry with one SMP point at CenterSMP.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Inventory.CAD.Geometry;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using MyUtilities.Geometry;
using Point = Inventory.CAD.Geometry.Point;
using Geometriedatens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

namespace Inventory.CAD.GeometryAssignment.Data
{
	public class Shaft : InventoryObject
	{
		private const double DefaultShaftDiameter = 1.2;

		public string Material { get; set; }
		public int DiameterMM { get; set; }
		/// <summary>
		/// Integer halving: 1200 gives 600 and a Radius of 0.6, and 1201 also gives 600.
		/// </summary>
		public int RadiusMM => DiameterMM / 2;

		public double Radius => RadiusMM / 1000.0;

		public override int ObjektArt => 2;
		/// <summary>
		/// Geometry counts as assigned as soon as CenterSMP holds a non-null point.
		/// </summary>
		public override bool IsGeometryAssigned => __CenterSMP != null;

		public Point CenterSMP
		{ 
			get { return this.__CenterSMP; }
			set 
			{ 
				this.__CenterSMP = value; 
			}
		}

		private Point __CenterSMP = null;
		public override string GeoobjektArt { get; set; } = "1";

		public Shaft(AbwassertechnischeAnlagen ab) : base(ab)
		{
			this.Name = ab.Objektbezeichnung;
			// The stored length is multiplied by 1000 and cast to int, so 1.2 gives 1200 and any
			// fractional millimetre is dropped.
			this.DiameterMM = (int)(GetShaftDiameter(DefaultShaftDiameter) * 1000);

			if (ab.Geometrie != null)
			{
				var geo = ab.Geometrie;
				GeoobjektArt = geo.GeoObjektart.ToString();
			}
		}

		/// <summary>
		/// Returns the first stored point whose attribute equals punktAbwasser. When none matches,
		/// or when the record lacks geometry data or has any edges, it returns a new SMP point at
		/// the origin.
		/// </summary>
		private Point GetPoint(string punktAbwasser)
		{
			Point point = new(0, 0, 0, PointType.SMP);
			if (AbwasserObject.Geometrie == null ||
				AbwasserObject.Geometrie.GeometrieDaten == null ||
				AbwasserObject.Geometrie.GeometrieDaten.Kantes == null ||
				AbwasserObject.Geometrie.GeometrieDaten.Kantes.Count > 0)
			{
				return point;
			}

			var punkte = AbwasserObject.Geometrie.GeometrieDaten.Punkts;
			for (int i = 0; i < punkte.Count; i++)
			{
				var p = punkte[i];
				if (p.PunktattributAbwasser == punktAbwasser)
				{
					point = new(p);
					break;
				}
			}
			return point;
		}

		/// <summary>
		/// Unlike Pipe.CreateGeometry, this always replaces the record's Geometrie instead of
		/// reusing it.
		/// </summary>
		internal void CreateGeometry()
		{
			if (IsGeometryAssigned == false)
				return;
			var knoten = (Knoten)AbwasserObject.Auswahlelement;
			this.UpdateShaftDiameter();

			Geometrie geo = new(this.AbwasserObject);
			this.AbwasserObject.Geometrie = geo;

			Geometriedaten geoDaten = new(geo);
			geo.GeometrieDaten = geoDaten;


			geo.GeoObjektart = int.Parse(this.GeoobjektArt);

			var isyP1 = new Geometriedatens.Punkt(geoDaten);
			isyP1.Rechtswert = CenterSMP.X;
			isyP1.Hochwert = CenterSMP.Y;
			isyP1.Punkthoehe = CenterSMP.Z;
			isyP1.PunktattributAbwasser = "SMP";
			geoDaten.Punkts.Add(isyP1);
		}

		private double GetShaftDiameter(double defaultDiameter = 1.2d)
		{
			double dia = defaultDiameter;
			// Each link is pattern-matched, so a missing or differently typed Knoten, Schacht or
			// Unterteil falls back to defaultDiameter.
			if (AbwasserObject.Auswahlelement is Knoten knoten)
				if (knoten.Auswahlelement is Schacht schacht)
					if (schacht.Unterteil is Unterteil unterteil)
						dia = unterteil.LaengeUnterteil;

			return dia;
		}

		private void UpdateShaftDiameter()
		{
			// Creates each missing level of Knoten, Schacht and Unterteil and links it through
			// both its constructor and its parent's property.
			var knoten = AbwasserObject.Auswahlelement as Knoten;
			if (knoten == null)
			{
				knoten = new Knoten(AbwasserObject);
				AbwasserObject.Auswahlelement = knoten;
			}

			var schacht = knoten.Auswahlelement as Schacht;
			if (schacht == null)
			{
				schacht = new Schacht(knoten);
				knoten.Auswahlelement = schacht;
			}

			Unterteil unterteil = schacht.Unterteil;
			if (unterteil == null)
			{
				unterteil = new Unterteil(schacht);
				schacht.Unterteil = unterteil;
			}

			// Length and width both receive the diameter in metres, so 1200 gives 1.2. This is the
			// same LaengeUnterteil that the constructor reads back.
			unterteil.LaengeUnterteil = this.DiameterMM / 1000.0;
			unterteil.BreiteUnterteil = this.DiameterMM / 1000.0;
		}
	}
}
