/*
 * Turns one sewage object into CAD entities. MainDrawerManager picks a subclass by number, and its
 * Draw calls one of the protected routines here, which walk the object's points, pipe edges or
 * polygons. For each point, a routine asks GetDrawer for a per-point drawer that reflection found
 * in the subclass's own Drawers namespace. It lets that drawer build a block reference, then sets
 * the layer and attribute text size and registers the entity with drawer.Shaft.CreatedEntities.
 * The per-point drawers call back into the static CreateBlockReference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Pipes;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.ReferenceTables;
using Isybau2015.ReferenceTables.G;
using MyUtilities.Geometry;
using SewageUtilities.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using KANTE = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante;
using POINT = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;
using KNOTEN = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
using BAUWERKE = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Bauwerk;


namespace CadPlugin.Inventories.DrawerControllers
{
    abstract internal class MainDrawer
    {
        /// <summary>
        /// Class names a per-point drawer may have; classes in the Drawers namespace with other
        /// names are not instantiated. Shared is the fallback used by GetDrawer.
        /// </summary>
        static private HashSet<string> allowedDrawerClasses = [];

        static MainDrawer()
        {
            //Drawers
            string[] coll =
                [ "DMP", "SMP",
                  "RAP", "LHP", "AP",
                  "NN", "ER", "GA", "RR", "SE", "SBD", "SBW",
                  "KOP", "FLP", "ZLK", "KP", "HP", "GOK", "KMP",
                  "PAU", "AV", "RV", "EG",
                  "BA", "ZG", "DR", "GP", "SCH", "AUS", "PU",
                  "WE", "ZIS", "REC", "SIE", "HE",
                "Shared"
                ];
            foreach (var item in coll.Distinct())
                allowedDrawerClasses.Add(item);
        }
        Dictionary<string, ICustomDrawer> drawerCollection = [];
        protected MainDrawer()
        {
            var assm = System.Reflection.Assembly.GetExecutingAssembly();
            // GetType() yields the concrete subclass even inside this base constructor, so for
            // V_101_50 the searched namespace is its own namespace plus .Drawers, where its Shared
            // class lives.
            string ns = GetType().Namespace;
            string drawerNs = ns + ".Drawers";

            // drawer classes live in the ".Drawers" sub-namespace of the concrete main drawer
            var queryAssm = assm.GetTypes().Where(x => x.IsClass && allowedDrawerClasses.Contains(x.Name) && x.Namespace == drawerNs);
            var collOfType = queryAssm.ToList();
            foreach (var item in collOfType)
            {
                // Each matching class needs a public parameterless constructor and must implement
                // ICustomDrawer; otherwise CreateInstance or the cast throws and the main drawer
                // cannot be built.
                var inst = Activator.CreateInstance(item);
                var gaer = (ICustomDrawer)inst!;
                drawerCollection.Add(item.Name, gaer);
            }
        }
        // If s is not found on a drawer class, Shared drawer class is returned
        public ICustomDrawer? GetDrawer(string s)
        {
            // Exact, case-sensitive match on the point attribute: a key with its own drawer class
            // gets that drawer, any other key gets Shared, and null comes back only when Shared is
            // absent too. A null s throws from ContainsKey.
            if (drawerCollection.ContainsKey(s))
                return drawerCollection[s];
            else if (drawerCollection.ContainsKey("Shared"))
                return drawerCollection["Shared"];
            return null;
        }

        abstract public int GeoObjektArt { get; }
        abstract public void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer);

        /// <summary>
        /// Finds the block definition for the pair of main drawer type and per-point drawer type
        /// and inserts it at position in the caller's transaction; returns null, creating nothing,
        /// when blocks has no entry for that pair.
        /// </summary>
        public static BlockReference? CreateBlockReference(TransactionData data, Type t, Type subType, BlockAssociations blocks, AbwassertechnischeAnlagen ab, POINT pt, Teigha.Geometry.Point3d position, Dictionary<string, string> attributes, Dictionary<string, Teigha.Colors.Color>? attColors = null)
        {

            BlockReference? br = null;

            var blockType = blocks.GetBlockPath(t, subType);

            if (blockType is null)
                return null;

            var name = blockType.Name;

            Teigha.Geometry.Point3d point = position;
            br = CADBlockHelper.CreateBlockReference(data.Tr, data.Bt, data.Btr, name, point, attributes, attColors);

            return br;
        }

        public static void AdjustBlockReferenceAttributes(TransactionData data, BlockReference br, TextSizeDefinitions textDef)
        {
            // Passes ShaftBlockAttributeNotName as the general size and a one-entry map that gives
            // the NAME tag ShaftBlockAttributeName.
            CADBlockHelper.SetAttributesTextSize(br, data.Tr,
                    textDef.ShaftBlockAttributeNotName,
                    new()
                {
                    {"NAME", textDef.ShaftBlockAttributeName }
                });
        }
        //------------------------------------------------
        //                 VARIOUS METHODS
        //------------------------------------------------

        protected string GetLayerName(AbwassertechnischeAnlagen ab)
        {
            return LayerManager.Instance.GetMainDataLayer(ab, false);
        }

        /// <summary>
        /// obj must be a Pipe, or the casts throw. Nothing is drawn when Kantes is null; an empty
        /// Kantes reaches only DrawMiddleBlock, with an empty list.
        /// </summary>
        protected static void SharedDrawPipe(SewageObject obj, DrawerManager drawer)
        {
            var ab = obj.Abwasser;
            var geom = ab.Geometrie;
            var geomId = geom.GeometrieDaten;
            List<Point3d> points3d = [];
            if (geomId.Kantes is not null)
            {
                foreach (KANTE kante in geomId.Kantes)
                {
                    double diameter = 0;
                    PipeSewageObjectHelpers.GetPipeDiameter(ab, ref diameter);

                    // The pipe is drawn whole (all its edges), once: at the first edge.
                    if (points3d.Count == 0) drawer.Pipe!.DrawPipe((CadPlugin.Inventories.Pipes.Pipe)obj);

                    Point3d startPoint = kante.Start.GetPoint3d(),
                            endPoint = kante.Ende.GetPoint3d();

                    // Edges are chained into one vertex list: an edge start is added only when it
                    // lies more than 0.0001 from the last stored point, so A→B, B→C gives [A, B,
                    // C], while A→B, D→E with a gap gives [A, B, D, E].
                    if (points3d.Count == 0)
                        points3d.Add(startPoint);
                    else
                    {
                        if (points3d.Last().GetVectorTo(startPoint).Length > 0.0001)
                            points3d.Add(startPoint);
                    }
                    points3d.Add(endPoint);
                }
                drawer.Pipe!.DrawMiddleBlock((Pipes.Pipe)obj, points3d);
            }
        }

        /// <summary>
        /// Places one block per geometry point. Blocks from the drawer whose exact type is
        /// smpDrawerType are also registered as attribute blocks; with the default null none are,
        /// since a runtime type is never null.
        /// </summary>
        protected void DrawPointsAsBlockReference(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer, Type? smpDrawerType = null)
        {
            var ab = obj.Abwasser;
            var geom = ab.Geometrie;
            var geomId = geom.GeometrieDaten;

            var layerName = GetLayerName(obj.Abwasser);

            Point3d? prev = null;
            bool prevFound = false;
            foreach (var point in geomId.Punkts)
            {
                var pt = point.GetPoint3d();
                // A point without Rechtswert reuses the last point that had one: with P1 set, P2
                // unset with Hochwert 5 and P3 unset with neither, P2 lands at P1's X and Y with Z
                // 5 and P3 exactly on P1. Unset points before the first set one are skipped.
                if (!point.RechtswertIsSet)
                {
                    if (!prevFound)
                        continue;
                    pt = prev.Value;
                    if (point.HochwertIsSet)
                        pt = new Point3d(pt.X, pt.Y, point.Hochwert);
                }
                else
                {
                    prev = pt;
                    prevFound = true;
                }

                // The point attribute selects the drawer, with Shared as fallback; when no drawer
                // resolves or it is not an ICustomDrawerPunkt, the point gets no block.
                if (GetDrawer(point.PunktattributAbwasser) is ICustomDrawerPunkt icp)
                {
                    var br = icp.Draw(data, obj, point, CADGraphicsConverter.ToCADPoint(pt), blocks, drawer);
                    br.Layer = layerName;

                    if (icp.GetType() == smpDrawerType)
                        drawer.Shaft.CreatedEntities.AddAttributeBlock(br);

                    AdjustBlockReferenceAttributes(data, br, drawer.Shaft.TextSize);

                    drawer.Shaft.CreatedEntities.AddShaftEntity(br);
                }
            }
        }

        /// <summary>
        /// Draws each polygon of the object: a block per corner, the outline and, when at least
        /// three corners are known, a label block carrying name and type.
        /// </summary>
        protected void DrawPolygon(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            var ab = obj.Abwasser;
            var geom = ab.Geometrie;
            var geomId = geom.GeometrieDaten;

            var layerName = GetLayerName(obj.Abwasser);


            List<Teigha.Geometry.Point3d> points = [];
            foreach (var polyg in geomId.Polygone)
            {
                bool firstCycle = true;
                List<Tuple<POINT, Teigha.Geometry.Point3d>> list = [];

                if (polyg.Kantes is not null)
                {
                    // The corner list takes the first edge's start plus every edge's end, so edges
                    // A→B, B→C, C→D, D→A give [A, B, C, D, A].
                    foreach (var k in polyg.Kantes)
                    {
                        if (firstCycle)
                        {
                            firstCycle = false;
                            var p1 = k.Start;
                            list.Add(new(p1, CADGraphicsConverter.ToCADPoint(p1.GetPoint3d())));
                        }
                        var pAdd = k.Ende;
                        list.Add(new(pAdd, CADGraphicsConverter.ToCADPoint(pAdd.GetPoint3d())));

                    }
                    void action(POINT pk, Teigha.Geometry.Point3d pt)
                    {
                        if (GetDrawer(pk.PunktattributAbwasser) is ICustomDrawerPunkt icp)
                        {
                            var br = icp.Draw(data, obj, pk, pt, blocks, drawer);
                            AdjustBlockReferenceAttributes(data, br, drawer.Shaft.TextSize);
                            drawer.Shaft.CreatedEntities.AddShaftEntity(br);
                        }
                    }
                    for (int pt2Draw = 0; pt2Draw < list.Count; pt2Draw++)
                    {
                        var item = list[pt2Draw];
                        if (pt2Draw < list.Count - 1)
                            action(item.Item1, item.Item2);
                        else
                        {
                            // The last corner gets a block only when it lies more than 0.01 from
                            // the first, so the repeated closing A above is not drawn twice.
                            var p1Start = list[0].Item2;
                            var vecBetween = p1Start.GetVectorTo(item.Item2);
                            if (vecBetween.Length > 0.01)
                                action(item.Item1, item.Item2);
                        }
                    }

                    points = list.Select(x => x.Item2).ToList();
                }

                var ePoly = SewageObjectHelpers.DrawPolygon2d(data, polyg);
                if (polyg.PolygonArt != 3)
                    ePoly.Closed = true;
                ePoly.Layer = layerName;
                drawer.Shaft.CreatedEntities.AddShaftEntity(ePoly, true);

                // Block with attributes
                var points3dAmount = points.Count;
                if (points3dAmount > 2)
                {
                    var firstPoint = points[0];
                    var vectorP1P2 = firstPoint.GetVectorTo(points[1]);
                    var vectorP2P3 = points[1].GetVectorTo(points[2]);
                    // P1 plus half of P1→P2 plus half of P2→P3 equals the midpoint of P1 and P3;
                    // corners (0,0), (10,0), (10,10) give (5,5).
                    var textPosition = firstPoint + (vectorP1P2.MultiplyBy(0.5).Add(vectorP2P3.MultiplyBy(0.5)));

                    var attributes = new Dictionary<string, string>();
                    attributes.Add("NAME", obj.Abwasser.Objektbezeichnung);
                    var bw = ((obj.Abwasser.Auswahlelement as KNOTEN)?.Auswahlelement as BAUWERKE);

                    // TYPE is looked up in G400 from the type of the Bauwerk held by a Knoten; a
                    // null lookup result becomes an empty string.
                    var bwtyp = G400.Instance.GetValue(bw?.Bauwerkstyp.ToString()) ?? "";
                    attributes.Add("TYPE", bwtyp);

                    var bp = new Dictionary<string, Teigha.Colors.Color>();
                    // Only NAME gets a colour, taken from ColorAssociations by Entwaesserungsart.
                    bp.Add("NAME", ColorAssociations.GetEntwaesserungColor(ab.Entwaesserungsart));
                    var brPoly = CADBlockHelper.CreateBlockReference(data.Tr, data.Bt, data.Btr,
                        BlockAssociations.PolygonBlockName, textPosition, attributes, bp);
                    brPoly.Layer = layerName;
                    drawer.Shaft.CreatedEntities.AddShaftEntity(brPoly, true);
                }
            }

        }
    }
}
