/*
 * Tests that drive the inventory drawing path end to end and the sewage geometry helpers. Draw
 * loads an ISYBAU XML network from the test output folder and wraps each record in a SingleObject.
 * It answers the options dialog through the static Application.DialogHandler hook, calls
 * InventoryManager.DrawData, and reads the whole model space back for assertions. Other tests
 * cover CadManager geometry assignment, pipe profile lookup, KDraw and arc label positions. They
 * feed handles through the static Application.ReadLine hook and restore it afterwards. Each test
 * builds a fresh drawing, because these hooks and the active document are shared host state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.Inventories;
using CadPlugin.Inventories.GeometryAssignment;
using CadPlugin.Inventories.GeometryAssignment.Data;
using Inventory.CAD;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using CadPlugin.Sewage.Pipe3dProfiles;
using CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using SewageUtilities.Pipes.PipeCreate;
using SewageUtilities.Pipes.PipeCreaters;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using ComboBox = System.Windows.Forms.ComboBox;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Tests.SewageUtilities
{
    /// <summary>
    /// Joining the CadHost collection, whose definition turns off parallel runs, keeps two tests
    /// from replacing the same static dialog and input hooks at once.
    /// </summary>
    [Collection("CadHost")]
    public class InventoryDrawingTests
    {
        /// <summary>
        /// Only the facilities of the first Stammdatenkollektiv are returned, in file order; a file
        /// without one fails on the index.
        /// </summary>
        static List<AbwassertechnischeAnlagen> Load(string name) =>
            IsybauLoader.LoadFromXMLFile(Path.Combine(AppContext.BaseDirectory, "032_CadPlugin", name)).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.ToList();

        /// <summary>
        /// A drawing with the block library loaded (the library folder is a fixed Windows path; here
        /// the stand-in's placeholder blocks).
        /// </summary>
        static Document NewDrawing()
        {
            // The new empty drawing is made the active one, so each test starts from a drawing
            // that no earlier test has touched.
            var doc = Application.DocumentManager.Add("");
            Application.DocumentManager.MdiActiveDocument = doc;
            // LoadBlockFromOutside takes the folder and the name separately, so the folder path
            // gets a trailing separator; each .dwg in it is loaded under its file name without
            // extension.
            var dir = Path.Combine(HostApplicationServices.SupportFolder, "TALNORIO Blöcke") + Path.DirectorySeparatorChar;
            foreach (var f in Directory.GetFiles(dir, "*.dwg"))
                CadPlugin.Common.CADBlockHelper.LoadBlockFromOutside(doc.Database, dir, Path.GetFileNameWithoutExtension(f));
            return doc;
        }

        /// <summary>
        /// Every model-space object is opened read-only and cast to Entity, so a non-entity there
        /// would throw; the transaction is never committed.
        /// </summary>
        static List<Entity> ModelSpace(Document doc)
        {
            using (var tw = doc.StartTransaction())
                return tw.MS.Cast<ObjectId>().Select(id => (Entity)tw.Tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        /// <summary>Draws the network with the options dialog answered by the given choice (null = OK as shown).</summary>
        static List<Entity> Draw(Document doc, string field = null, string choice = null, bool cancel = false, string file = "netz_geo.xml")
        {
            // The named control is searched for recursively and must be unique, or Single throws.
            // A CheckBox is ticked and the choice is ignored; any other control is cast to
            // ComboBox and given the choice as its selected item. With no field the dialog is
            // accepted unchanged.
            Application.DialogHandler = f =>
            {
                if (field != null && f.Controls.Find(field, true).Single() is System.Windows.Forms.CheckBox check) check.Checked = true;
                else if (field != null) ((ComboBox)f.Controls.Find(field, true).Single()).SelectedItem = choice;
                return cancel ? DialogResult.Cancel : DialogResult.OK;
            };
            var objects = Load(file).Select(a => { var o = new SingleObject(); o.UpdateAbwasser(a); return o; }).ToList();
            // The hook is cleared in finally, so a failing draw cannot leave it answering dialogs
            // in later tests.
            try { InventoryManager.DrawData(doc, new DisplayData { DrawGeometry = true, DrawDamages = true, Objects = objects }); }
            finally { Application.DialogHandler = null; }
            // The result is all of model space, not just what this call added, so a second Draw on
            // the same drawing also sees the first one's entities.
            return ModelSpace(doc);
        }

        /// <summary>
        /// Single throws when the tag is missing or appears twice; the read-only transaction is
        /// only disposed, never committed.
        /// </summary>
        static string Attribute(BlockReference br, string tag)
        {
            using (var tr = br.Database.TransactionManager.StartTransaction())
                return br.AttributeCollection.Cast<ObjectId>().Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).Single(a => a.Tag == tag).TextString;
        }

        [Fact]
        public void DrawToCad_PutsShaftsPipeAndLabelsIntoTheDrawing()
        {
            var doc = NewDrawing();
            // The colour option is switched to Status before drawing.
            var ents = Draw(doc, "ColorOfObjects", "Status");

            // The two shaft blocks are taken in model-space order, which is expected to follow the
            // file order SA, SB; depths are formatted with three decimals.
            var shafts = ents.OfType<BlockReference>().Where(b => b.Name == "RegelSchacht").ToList();
            Assert.Equal(new[] { "SA", "SB" }, shafts.Select(b => Attribute(b, "BEZEICHNUNG")));
            Assert.Equal(new[] { "2.000", "2.200" }, shafts.Select(b => Attribute(b, "TIEFE")));
            Assert.Equal(2, ents.OfType<BlockReference>().Count(b => b.Name == "Schachtdeckel"));
            // The pipe is found as the only line of length 30: from (100,200,0) to (130,200,0) is
            // 30 along X.
            var pipe = ents.OfType<Line>().Single(l => l.Length == 30);
            Assert.Equal((new Point3d(100, 200, 0), new Point3d(130, 200, 0)), (pipe.StartPoint, pipe.EndPoint));
            Assert.Equal("DASHED_21", pipe.Linetype); // KR: rain water
            Assert.NotEqual("0", pipe.Layer);
            Assert.Equal("HA", Attribute(ents.OfType<BlockReference>().Single(b => b.Name == "Rohr_Daten"), "NAME"));
            // The label layer is the pipe layer from the next assertion with "_label" appended.
            Assert.Contains(ents.OfType<DBText>(), t => t.TextString.StartsWith("10.0‰") && t.Layer == "123_RW_Haltung_label");
            Assert.Equal(("123_SW_Schacht", "123_RW_Haltung"), (shafts[0].Layer, pipe.Layer));
            // The damage of the inspection: code, station and class beside the pipe.
            Assert.Equal(new[] { "BAB", "12.30", "3" }, ents.OfType<MText>().Where(t => t.Layer == "123_Kanal_Zustand").Select(t => t.Contents.Trim()));
            // Labels are asked for the shaft blocks; the source of each drawn entity is kept.
            Assert.Equal(shafts.Select(b => b.ObjectId), _TALNORIOAttributes.BlockAttributesFacade.Labels.Skip(_TALNORIOAttributes.BlockAttributesFacade.Labels.Count - 2).Select(l => l.Key));
            // EntitySources is keyed by the raw handle value of each drawn entity.
            Assert.Contains("line:", InventoryManager.CreatedCADEntities.EntitySources[pipe.Handle.Value]);
        }

        [Fact]
        public void DrawToCad_ShaftsAreMarkedWithTheirHighestDamageClass()
        {
            // Ticking the check box is expected to give exactly two outline polylines on the
            // classification layer, as many as the shafts SA and SB.
            var ents = Draw(NewDrawing(), "DrawObjectWithHighestDamageClass");
            Assert.Equal(2, ents.OfType<Polyline>().Count(p => p.Layer == "123_Kanal_Zustand_Klassifizierung"));
        }

        [Fact]
        public void DrawToCad_CancelledDialogDrawsNothing_Visual3dDrawsSolids()
        {
            var doc = NewDrawing();
            // Because Draw returns the whole model space, an empty result shows that cancelling
            // drew nothing at all.
            Assert.Empty(Draw(doc, cancel: true));
            // The same drawing is reused, so the solids and the two cylinder blocks come from this
            // second call alone.
            var ents = Draw(doc, "DrawType", "ViewVisual3d");
            Assert.NotEmpty(ents.OfType<Solid3d>());
            Assert.Equal(2, ents.OfType<BlockReference>().Count(b => b.Name == "cylinder"));
        }

        [Fact]
        public void DrawToCad_ShaftDamageOutlineSitsAtItsStation()
        {
            // Shaft SA gets a damage 1 m up.
            string file = Path.Combine(Path.GetTempPath(), "netz_shaft_damage.xml");
            // One inspection record for SA is inserted before the closing Zustandsdatenkollektiv
            // tag, with a vertical position of 1.00 and code DAB. The file has a fixed name in the
            // temp folder and is overwritten on each run.
            File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "032_CadPlugin", "netz_geo.xml")).Replace("</Zustandsdatenkollektiv>",
                "<InspizierteAbwassertechnischeAnlage><Objektbezeichnung>SA</Objektbezeichnung><Anlagentyp>3</Anlagentyp><OptischeInspektion><Knoten><Inspektionsdaten>" +
                "<KZustand><VertikaleLage>1.00</VertikaleLage><InspektionsKode>DAB</InspektionsKode></KZustand></Inspektionsdaten></Knoten></OptischeInspektion></InspizierteAbwassertechnischeAnlage></Zustandsdatenkollektiv>"));
            // Exactly one circle is drawn; its Z is the height 50 plus the 1.00 given in the
            // inserted record, giving 51.
            Assert.Equal(new Point3d(100, 200, 51), Draw(NewDrawing(), file: file).OfType<Circle>().Single().Center); // SMP at height 50
        }

        [Fact]
        public void DrawToCad_EachPolygonOfAStructureGetsItsVertexSymbolsAndLabel()
        {
            // A structure of two open polygons (0,0) (4,0) (4,2), the second 10 further right.
            string Edge(double x0, double y0, double x1, double y1) =>
                $"<Kante><Start><Rechtswert>{x0}</Rechtswert><Hochwert>{y0}</Hochwert><Punkthoehe>50</Punkthoehe><PunktattributAbwasser>SBW</PunktattributAbwasser></Start>" +
                $"<Ende><Rechtswert>{x1}</Rechtswert><Hochwert>{y1}</Hochwert><Punkthoehe>50</Punkthoehe><PunktattributAbwasser>SBW</PunktattributAbwasser></Ende></Kante>";
            // Each polygon is two edges, (dx,0)→(dx+4,0)→(dx+4,2), so the end of the first edge
            // and the start of the second are the same point.
            string Polygon(double dx) => $"<Polygon><PolygonArt>3</PolygonArt>{Edge(dx, 0, dx + 4, 0)}{Edge(dx + 4, 0, dx + 4, 2)}</Polygon>";
            string file = Path.Combine(Path.GetTempPath(), "netz_polygons.xml");
            // A facility named BW with both polygons is appended before the closing
            // Stammdatenkollektiv tag.
            File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "032_CadPlugin", "netz_geo.xml")).Replace("</Stammdatenkollektiv>",
                "<AbwassertechnischeAnlage><Objektbezeichnung>BW</Objektbezeichnung><Objektart>2</Objektart><Entwaesserungsart>KS</Entwaesserungsart><Geometrie><GeoObjektart>23</GeoObjektart>" +
                $"<Geometriedaten><Polygone>{Polygon(0)}{Polygon(10)}</Polygone></Geometriedaten></Geometrie></AbwassertechnischeAnlage></Stammdatenkollektiv>"));
            var ents = Draw(NewDrawing(), file: file);
            // Each label sits at the middle of its polygon's extent, x 0..4 and y 0..2, which is
            // (2,1), and at (12,1) for the polygon shifted by 10. Z is 0 although the points are
            // at height 50.
            Assert.Equal(new[] { new Point3d(2, 1, 0), new Point3d(12, 1, 0) }, ents.OfType<BlockReference>().Where(b => b.Name == "Bauwerk").Select(b => b.Position));
            // Each polygon has four edge ends but only three distinct points, so the shared point
            // gets one symbol: 2 × 3 = 6.
            Assert.Equal(6, ents.OfType<BlockReference>().Count(b => b.Name == "Bauwerkspunkt")); // a symbol at each vertex
        }

        [Fact]
        public void DamageIcons_AreReadFromTheDefinitionFilesAndPlacedAtTheStation()
        {
            var result = Isolated.Run(() =>
            {
                string icons = Path.Combine(Installation.Make(), "install", "Support", "SewageIcons");
                // Both the pipe and the shaft icon folders get a definition.txt: a line starting
                // with #, the mapping of BAB to bab.png, and a default entry.
                foreach (var (dir, line) in new[] { ("PipeDamages", "default_pipe;pipe.png"), ("ShaftDamages", "default_shaft;shaft.png") })
                {
                    Directory.CreateDirectory(Path.Combine(icons, dir));
                    File.WriteAllLines(Path.Combine(icons, dir, "definition.txt"), new[] { "# code;file", "BAB;bab.png", line });
                    // A 4×4 bitmap is saved under each file name that the definition refers to.
                    foreach (var png in new[] { "bab.png", line.Split(';')[1] })
                        using (var bmp = new System.Drawing.Bitmap(4, 4)) bmp.Save(Path.Combine(icons, dir, png));
                }
                var ents = Draw(NewDrawing(), "DamageDisplayType", "ImageHorizontal");
                // The layers of all raster images are joined with commas, so the single layer name
                // expected below means exactly one image was drawn.
                Isolated.Return(string.Join(",", ents.OfType<RasterImage>().Select(i => i.Layer)));
            });
            Assert.Equal("123_Kanal_Zustand", result);
        }

        [Fact]
        public void GeometryAssignment_PolylineAndBlockUpdateTheInventory()
        {
            var doc = NewDrawing();
            var data = Load("netz_geo.xml");
            ObjectId plId, brId;
            // The wrapper is opened with true, which commits on dispose, so CadManager later finds
            // both entities.
            using (var tw = doc.StartTransaction(true))
            {
                var pl = tw.CreateEntity<Polyline3d>();
                // The polyline drops from 5 to 4.8 over 20 m of plan length.
                pl.AddPoints(new Point3d(0, 0, 5), new Point3d(10, 0, 4.9), new Point3d(20, 0, 4.8));
                plId = pl.ObjectId;
                // The shaft is linked to a circle; its centre (50,60,3) is what the shaft takes as
                // its position.
                brId = tw.CreateEntity<Circle>().ObjectId;
                tw.Tr.GetObjectWrite<Circle>(brId).Center = new Point3d(50, 60, 3);
            }
            var pipe = new PipeAdapter(new Inventory.CAD.GeometryAssignment.Data.Pipe(data.Single(a => a.Objektbezeichnung == "HA")));
            var shaft = new ShaftAdapter(new Inventory.CAD.GeometryAssignment.Data.Shaft(data.Single(a => a.Objektbezeichnung == "SA")));
            // Each assignment prompt reads one line: the polyline handle first for the pipe, then
            // the circle handle for the shaft.
            var input = new Queue<string>(new[] { plId.Handle.ToString(), brId.Handle.ToString() });
            var readLine = Application.ReadLine;
            // After the queue is empty, null is returned instead of throwing.
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            using (var cad = new CadManager(doc))
            try
            {
                Assert.True(cad.AssignPipeEntity(pipe));
                Assert.True(cad.AssignShaftEntity(shaft));
                Assert.Equal(new[] { 0d, 10, 20 }, pipe.Pipe.Points.Select(p => p.X));
                // 5 − 4.8 = 0.2 m over 20 m is 0.01, or 10 per mille.
                Assert.Equal(10, pipe.Pipe.SlopePermille, 6); // 0.2 m over 20 m plan length
                Assert.Equal((50d, 60d, 3d), (shaft.Shaft.CenterSMP.X, shaft.Shaft.CenterSMP.Y, shaft.Shaft.CenterSMP.Z));
                // Reversing is checked after the block: the X values run 20, 10, 0.
                cad.ReversePipePoints(pipe);
                // Moving the linked circle moves the shaft (the observer passes the change on).
                ShaftAdapter updated = null;
                cad.ShaftUpdated += s => updated = s;
                // The transaction commits on dispose, and that commit is the change the observer
                // reports.
                using (var tw = doc.StartTransaction(true))
                    tw.Tr.GetObjectWrite<Circle>(brId).Center = new Point3d(51, 60, 3);
                Assert.Same(shaft, updated);
            }
            finally { Application.ReadLine = readLine; }
            // The shaft keeps the moved centre after the CadManager has been disposed.
            Assert.Equal(51, shaft.Shaft.CenterSMP.X);
            Assert.Equal(new[] { 20d, 10, 0 }, pipe.Pipe.Points.Select(p => p.X));
            Assert.True(pipe.IsCadObjectAssigned && shaft.IsGeometryAssigned);
        }

        [Fact]
        public void Profiles_IsybauTypesPickTheirCreator_OthersFallBackToCircle()
        {
            Assert.Same(PipeProfileEgg.Instance, Pipe3dProfileManager.GetProfile(S104_Profiltyp.Eiprofil));
            Assert.Same(PipeProfileRectangleOpen.Instance, Pipe3dProfileManager.GetProfile(S104_Profiltyp.Rechteckprofil_O));
            // The oval type has no creator of its own and gets the shared circle instance.
            Assert.Same(PipeProfileCircle.Instance, Pipe3dProfileManager.GetProfile(S104_Profiltyp.oval));
            // The collection is disposed after the check, so the created entities don't outlive
            // the test.
            using (var c = new CadPlugin.Common.ComplexSolidEntitiesCollection())
            {
                Assert.True(PipeProfileEgg.Instance.CreateEntityBase(new PipeParameters(0.3), c));
                Assert.NotEmpty(c);
            }
            Assert.True(PipeProfileEgg.Instance.GetBaseTotalWidth(new PipeParameters(0.3)) > 0.3); // outer wall around the egg
        }

        [Fact]
        public void KDraw_DrawsADesignedPipeWithLabelAndTheFinalLine()
        {
            var doc = NewDrawing();
            using (var tw = doc.StartTransaction(true))
            {
                // The pipe runs from (0,0,10) to (40,0,9.8), and each shaft point lies 1 m beyond
                // the pipe end.
                var result = new KDraw().DrawPipe(tw, new KDrawOptions { PipeType = global::SewageUtilities.Pipes.PipeWaterType.MISCHWASSER, PipeMaterial = "PVC", PipeDiameter = 0.3 },
                    new KDrawDataSinglePipe { StartPipe = new Point3d(0, 0, 10), EndPipe = new Point3d(40, 0, 9.8), StartShaft = new Point3d(-1, 0, 10), EndShaft = new Point3d(41, 0, 9.8) });
                var ents = result.CreatedObjects.Select(id => tw.Tr.GetObject(id, OpenMode.ForRead)).ToList();
                // The bands are the polylines on the coloured pipe layer, and exactly three are
                // expected.
                var bands = ents.OfType<Polyline>().Where(p => p.Layer == KDrawLayerManager.pipeColoredLayerName).ToList();
                Assert.Equal(3, bands.Count);
                Assert.All(bands, p => Assert.Equal(KDrawLayerManager.pipeColoredLayerName, p.Layer));
                // One band has start width 0.2 and its second vertex at the pipe end (40,0).
                Assert.Contains(bands, p => Math.Abs(p.GetStartWidthAt(0) - 0.2) < 1e-9 && p.GetPoint2dAt(1).GetDistanceTo(new Point2d(40, 0)) < 1e-9);
                Assert.Contains(bands, p => Math.Abs(Math.Abs(p.GetPoint2dAt(0).Y) - 0.125) < 1e-9); // sides touch the centre band
                var texts = ents.OfType<DBText>().Select(t => t.TextString).ToList();
                Assert.Contains(texts, t => t.Contains("PVC"));
                // 42.00 is the distance between the shaft points (−1,0) and (41,0), not the 40 of
                // the pipe itself.
                Assert.Contains(texts, t => t.Contains("42.00")); // plan length between the shafts

                var final = new KDrawDataFinal();
                // The first shaft has no first point and the last has no third; the final polyline
                // is expected to have only the four given points.
                final.AddShaft(null, new Point3d(0, 0, 10), new Point3d(1, 0, 10));
                final.AddShaft(new Point3d(39, 0, 9.8), new Point3d(40, 0, 9.8), null);
                // DrawFinal is expected to create exactly one object, a 3D polyline.
                var p3d = tw.Tr.GetObjectRead<Polyline3d>(new KDraw().DrawFinal(tw, final).CreatedObjects.Single());
                Assert.Equal(4, p3d.GetPoints(tw.Tr).Count());
                Assert.Equal(KDrawLayerManager.pipe3dPolyLayerName, p3d.Layer);
            }
        }

        [Fact]
        public void LabelOnAnArc_RunsAlongTheBendInEitherDirection()
        {
            // The third point lies on the arc between the ends. Halfway along, the position is its
            // top (0,5), and Z is halfway from 10 to 8, which is 9.
            var ccw = new global::SewageUtilities.PipeLabels.LabelPositions.PipeLabelArc(new Point3d(5, 0, 10), new Point3d(-5, 0, 8), new Point3d(0, 5, 0), false);
            Assert.True(ccw.PositionFromParameter(0.5).IsEqualTo(new Point3d(0, 5, 9), new Tolerance(1e-9, 1e-9)));
            var cw = new global::SewageUtilities.PipeLabels.LabelPositions.PipeLabelArc(new Point3d(-5, 0, 10), new Point3d(5, 0, 8), new Point3d(0, 5, 0), true);
            // A quarter of the way along the upper half from (−5,0), the position is 45° round
            // from the start.
            Assert.True(cw.PositionFromParameter(0.25).IsEqualTo(new Point3d(-5 * Math.Cos(Math.PI / 4), 5 * Math.Sin(Math.PI / 4), 0), new Tolerance(1e-9, 1e-9)));
            // A quarter circle across the X axis: half its length (r·π/4) is its middle.
            var r = Math.Sqrt(18);
            // (3,−3) and (3,3) are both √18 from the origin, so (r,0) lies on the same circle,
            // midway between them.
            var quarter = new global::SewageUtilities.PipeLabels.LabelPositions.PipeLabelArc(new Point3d(3, -3, 0), new Point3d(3, 3, 0), new Point3d(r, 0, 0), true);
            Assert.True(quarter.PositionFromDistance(r * Math.PI / 4).IsEqualTo(new Point3d(r, 0, 0), new Tolerance(1e-9, 1e-9)));
        }

        [Fact]
        public void Pipe3d_SegmentsAndABendJointBecomeSolids()
        {
            var doc = NewDrawing();
            using (var tw = doc.StartTransaction(true))
            using (var profile = new CadPlugin.Common.ComplexSolidEntitiesCollection())
            {
                PipeProfileCircle.Instance.CreateEntityBase(new PipeParameters(0.3), profile);
                // The three vertices make a right-angle bend at (10,0).
                var solids = global::SewageUtilities.Geometry.Pipe3dVisualDrawer.DrawPipeSegments(tw, 0.3, profile,
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(0, 0, 0)),
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(10, 0, 0)),
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(10, 10, 0))).ToList();
                Assert.Equal(3, solids.Count); // two straight segments and the joint of the bend
                // An incoming segment shorter than the 0.1 sample step bends as well.
                Assert.Equal(3, global::SewageUtilities.Geometry.Pipe3dVisualDrawer.DrawPipeSegments(tw, 0.3, profile,
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(0, 0, 0)),
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(0.08, 0, 0)),
                    new global::SewageUtilities.Geometry.Pipe3dVisualDrawer.PipeVertex(new Point3d(0.08, 10, 0))).Count());
            }
        }
    }
}
