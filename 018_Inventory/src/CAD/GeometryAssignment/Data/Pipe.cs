/*
 * Models one sewer pipe read from an ISYBAU Kante record and writes edited geometry back into it.
 * The constructor copies name, material, diameter and both connected shafts, and it takes the
 * slope when two stored points are flagged RAP. Callers then set points with SetPoints,
 * UpdateStartPoint or UpdateEndPoint, which also decides whether the ends lie at shaft centres or
 * on shaft walls. ApplyPoints combines those points with both shafts to compute the RAP and SMP
 * points and replaces the ends of the list. CreateGeometry reads CalculatedPoints, so ApplyPoints
 * must run before it.
 */
using Inventory.CAD.Geometry;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Linq;
using Point = Inventory.CAD.Geometry.Point;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
using GeoKante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante;
using Geometriedatens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

namespace Inventory.CAD.GeometryAssignment.Data
{
	public class Pipe : InventoryObject
	{
		public PipePointsPoisitionType AssignedPointsDefinition { get; private set; }

		public string Material { get; set; }


		public int Diameter { get; set; } = 1000;

		public double SlopePermille
		{
			get; set;
		}

		/// <summary>
		/// Views the same slope as a plain ratio. SlopePermille 5 reads as 0.005, and setting 0.005
		/// stores 5.
		/// </summary>
		public double SlopeRatio
		{
			get { return SlopePermille / 1000.0; }
			set { SlopePermille = value * 1000; }
		}


		/// <summary>
		/// Backing list for Points. SetPoints replaces its content, while ApplyPoints edits its Z
		/// values and both of its ends in place.
		/// </summary>
		private List<Point> points { get; set; } = new List<Point>();

		public override int ObjektArt => 1;

		public string FromShaft { get; private set; }

		public string ToShaft { get; private set; }

		public IEnumerable<Point> Points => points;

		public PipePoints CalculatedPoints { get; private set; }

		/// <summary>
		/// A single point already counts as assigned, but ApplyPoints needs at least two points to
		/// act.
		/// </summary>
		public override bool IsGeometryAssigned => Points.Any();

		public override string GeoobjektArt { get; set; } = "4";



		public Pipe(AbwassertechnischeAnlagen ab) : base(ab)
		{
			this.Name = ab.Objektbezeichnung;
			// The cast throws InvalidCastException when Auswahlelement is not a Kante, so only
			// edge records can be wrapped.
			Kante kante = (Kante)ab.Auswahlelement;
			this.Material = kante.Material;
			var profil = kante.Profil;
			this.Diameter = profil.Profilbreite;
			this.FromShaft = kante.KnotenZulauf;
			this.ToShaft = kante.KnotenAblauf;



			if (ab.Geometrie != null)
			{
				var geo = ab.Geometrie;
				GeoobjektArt = geo.GeoObjektart.ToString();

				if (ab.Geometrie.GeometrieDaten != null)
				{
					Point3d start = new Point3d();
					Point3d end = new Point3d();
					bool foundStart = false;
					bool foundEnd = false;

					// Scans the edges for a start and an end flagged RAP and stops once both are
					// seen. Without both, the slope keeps its default of 0.
					if (ab.Geometrie.GeometrieDaten.Kantes.Count > 0)
					{
						foreach (GeoKante kanteDat in ab.Geometrie.GeometrieDaten.Kantes)
						{
							if (kanteDat.Start.PunktattributAbwasser == "RAP")
							{
								start = new Point(kanteDat.Start).GetAsMyPoint3d();
								foundStart = true;
							}
							if (kanteDat.Ende.PunktattributAbwasser == "RAP")
							{
								end = new Point(kanteDat.Ende).GetAsMyPoint3d();
								foundEnd = true;
							}
							if (foundStart && foundEnd) break;
						}
						if(foundStart && foundEnd)
						{
							var vec = start.GetVectorTo(end);
							var vec2d = vec.GetAs2d();
							// The slope is the height drop over the horizontal run. Start Z 100.0,
							// end Z 99.9 and a run of 20 give vec.Z -0.1 and a ratio of 0.005. The
							// run has a floor of 0.001 so that coincident plan positions do not
							// divide by zero.
							var Pl = vec2d.Length;
							if (Pl < 0.001) Pl = 0.001;
							var rSlope = -vec.Z / Pl;
							this.SlopeRatio = rSlope;
						}
					}

				}

			}



		}

		/// <summary>
		/// Ends at equal height (within 0.0001) are taken as shaft centres, and the current slope
		/// is kept. Otherwise the ends are taken as wall points and the slope comes from them; Z
		/// 10.0 to 9.8 over 40 horizontal gives 0.005. First and Last throw on an empty pts.
		/// </summary>
		public void SetPoints(List<Point> pts)
		{
			points.Clear();

			var start = pts.First().GetAsMyPoint3d();
			var end = pts.Last().GetAsMyPoint3d();
			points.AddRange(pts);

			if (System.Math.Abs(start.Z - end.Z) < 0.0001)
			{
				this.AssignedPointsDefinition = PipePointsPoisitionType.ShaftCenter;
			}
			else
			{
				this.AssignedPointsDefinition = PipePointsPoisitionType.ShaftRadius;
				var rpLength = start.GetAs2d().GetVectorTo(end.GetAs2d()).Length;
				// A zero horizontal length is replaced by 0.00001 so the division stays finite.
				if (rpLength == 0) rpLength = 0.00001;
				this.SlopeRatio = (start.Z - end.Z) / rpLength;
			}
		}

		public enum PipePointsPoisitionType : int
		{
			ShaftCenter = 0,
			ShaftRadius = 1,
		}

		/// <summary>
		/// Berechnet aus gesetzten Points die Rohrpunkte für die Datenbank
		/// </summary>
		public void ApplyPoints(Shaft startShaft, Shaft endShaft)
		{
			// With fewer than two points, CalculatedPoints keeps its previous value.
			if (points.Count < 2) return;


			// Shifts every point by the same amount so the first one sits at the start shaft's
			// centre height. For example, centre Z 100.0 and first Z 98.5 add 1.5 to all points,
			// and their relative heights stay the same.
			if (startShaft.CenterSMP != null)
			{
				double rOffset = startShaft.CenterSMP.Z - points.First().Z;
				foreach (Point p in points) p.Z += rOffset;
			}



			this.CalculatedPoints = new();

			var start = points.First().GetAsMyPoint3d();
			var end = points.Last().GetAsMyPoint3d();

			var start2d = start.GetAs2d();
			var end2d = end.GetAs2d();

			var vec2d = start2d.GetVectorTo(end2d);

			var unit = vec2d.GetUnitVector();

			switch (AssignedPointsDefinition)
			{
				case PipePointsPoisitionType.ShaftCenter:
					CalculatedPoints.StartPointSMP = start;

					// The ends are shaft centres, so each RAP moves one radius inward and the drop
					// uses only the wall-to-wall length. For example, 30 between centres with
					// radii 0.6 gives 28.8, which drops 0.144 at slope 0.005. The end SMP takes
					// the end RAP height.
					var len = vec2d.Length - startShaft.Radius - endShaft.Radius;
					var relev = len * SlopeRatio;
					CalculatedPoints.StartPointRAP = start2d.Add(unit.Multiply(startShaft.Radius)).GetWithHeight(start.Z);
					CalculatedPoints.EndPointRAP = end2d.Add(unit.Negate().Multiply(endShaft.Radius)).GetWithHeight(start.Z - relev);
					CalculatedPoints.EndPointSMP = end2d.GetWithHeight(CalculatedPoints.EndPointRAP.Z);
					break;

				case PipePointsPoisitionType.ShaftRadius:
					// The ends are on shaft walls, so the end RAP is rebuilt from the start by the
					// horizontal vector lowered by length times slope. Each SMP lies one radius
					// outward, behind the start and beyond the end.
					var relev2 = vec2d.Length * SlopeRatio;
					var path3d = vec2d.GetAs3d(-relev2);
					CalculatedPoints.StartPointRAP = start;
					CalculatedPoints.EndPointRAP = start.Add(path3d);

					end = CalculatedPoints.EndPointRAP;

					CalculatedPoints.StartPointSMP = start2d.Add(unit.Negate().Multiply(startShaft.Radius)).GetWithHeight(start.Z);
					CalculatedPoints.EndPointSMP = end2d.Add(unit.Multiply(endShaft.Radius)).GetWithHeight(end.Z);
					break;
			}

			// Only the two ends of the list are replaced by the RAP points; points between them
			// keep their positions.
			points[0] = CalculatedPoints.StartPointRAP.ToPoint(PointType.RAP);
			points[points.Count - 1] = CalculatedPoints.EndPointRAP.ToPoint(PointType.RAP);

		}

		public void UpdateStartPoint(Point p)
		{
			if (points.Count < 2) return;

			// The new two-point list is built before SetPoints clears points, so the current end
			// survives. Intermediate points are dropped, and SetPoints reclassifies the ends and
			// may recompute the slope.
			this.SetPoints(new List<Point> { p, points[points.Count - 1] });

		}

		public void UpdateEndPoint(Point p)
		{
			if (points.Count < 2) return;

			this.SetPoints(new List<Point> { points[0], p });

		}

		/// <summary>
		/// Reads the stored edges as a chain, yielding the start of the first edge and the end of
		/// every edge, so three edges give four points. A missing or empty edge list yields
		/// nothing.
		/// </summary>
		private IEnumerable<Point> GetPipePoints()
		{
			if (AbwasserObject.Geometrie == null ||
				AbwasserObject.Geometrie.GeometrieDaten == null ||
				AbwasserObject.Geometrie.GeometrieDaten.Kantes == null ||
				AbwasserObject.Geometrie.GeometrieDaten.Kantes.Count == 0)
			{
				yield break;
			}

			var kantes = AbwasserObject.Geometrie.GeometrieDaten.Kantes;

			for (int i = 0; i < kantes.Count; i++)
			{
				var kante = kantes[i];

				if (i == 0)
					yield return new Point(kante.Start);

				yield return new Point(kante.Ende);
			}
		}

		/// <summary>
		/// Writes material, a profile of Diameter by Diameter and the point list back into the
		/// Kante record. Existing Geometrie and GeometrieDaten are reused after their points, edges
		/// and polygons are cleared, or they are created when absent.
		/// </summary>
		internal void CreateGeometry()
		{
			if (IsGeometryAssigned == false)
				return;
			var kante = (Kante)AbwasserObject.Auswahlelement;

			kante.Material = Material;
			kante.Profil.Profilbreite = Diameter;
			kante.Profil.Profilhoehe = Diameter;

			var length = CalculatedPoints.StartPointSMP.GetVectorTo(CalculatedPoints.EndPointSMP).Length;
			kante.Laenge = length;

			Geometrie geo = AbwasserObject.Geometrie;


			if (geo == null)
			{
				geo = new Geometrie(this.AbwasserObject);
				this.AbwasserObject.Geometrie = geo;
			}

			Geometriedaten geoDaten = geo.GeometrieDaten;

			if (geoDaten == null)
			{
				geoDaten = new(geo);
				geo.GeometrieDaten = geoDaten;
			}
			else
			{
				geoDaten.Punkts.Clear();
				geoDaten.Kantes.Clear();
				geoDaten.Polygone.Clear();
			}

			geo.GeoObjektart = int.Parse(this.GeoobjektArt);

			double lengthCalc = 0;

			// Each consecutive pair becomes one GeoKante with two new Punkt objects. The first and
			// last vertices are RAP and inner ones are LHP, so three points give RAP-LHP and
			// LHP-RAP.
			for (int i = 1; i < points.Count; i++)
			{
				var p1 = points[i - 1];
				var p2 = points[i];

				var isyP1 = new Geometriedatens.Punkt(geoDaten);
				var isyP2 = new Geometriedatens.Punkt(geoDaten);

				p1.ApplyToPunkt3d(isyP1);
				// SohlhoeheZulauf takes the first point's Z, and SohlhoeheAblauf below takes the
				// last point's Z.
				if (i == 1)
				{
					kante.SohlhoeheZulauf = p1.Z;
				}
				if (i + 1 == points.Count)
				{
					kante.SohlhoeheAblauf = p2.Z;
				}

				if (i == 1)
					isyP1.PunktattributAbwasser = "RAP";
				else
					isyP1.PunktattributAbwasser = "LHP";

				p2.ApplyToPunkt3d(isyP2);
				if (i + 1 < points.Count)
					isyP2.PunktattributAbwasser = "LHP";
				else
					isyP2.PunktattributAbwasser = "RAP";

				GeoKante dbKante = new GeoKante(geoDaten);

				dbKante.Start = isyP1;
				dbKante.Ende = isyP2;

				lengthCalc += p1.GetAsMyPoint3d().GetVectorTo(p2.GetAsMyPoint3d()).Length;
				geoDaten.Kantes.Add(dbKante);
			}

			// The final Laenge is the summed 3D length of all segments, replacing the SMP-to-SMP
			// distance written above.
			kante.Laenge = lengthCalc;

		}
	}
}
