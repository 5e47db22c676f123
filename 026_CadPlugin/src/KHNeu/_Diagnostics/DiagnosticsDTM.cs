/*
 * Debug commands that draw a DTM's section grid, mark the triangles of one section and highlight
 * the triangle under a picked point. They all work on DTMManager.Instance.Current and return early
 * when no DTM is selected. Markers drawn for a section are remembered by ObjectId in a shared
 * static list. Each new section marking, and each LoadDTM, erases the markers from the previous
 * one. The grid outlines and the highlight from TrackPoint are not added to that list, so they
 * stay in the drawing.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.KHNeu.Models.DTMs;
using MyUtilities.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Acap = Bricscad.ApplicationServices.Application;
using Point2d = Teigha.Geometry.Point2d;

namespace CadPlugin.KHNeu._Diagnostics
{
    public class DiagnosticsDTM
    {
        /// <summary>
        /// Read on every access, so each command works on whichever document is active when it
        /// runs.
        /// </summary>
        private static Document doc => Acap.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// Holds the triangle outlines, labels and boundary outlines drawn by
        /// MarkTrianglesForSection, so deletePreviousSectionData can erase them later.
        /// </summary>
        private static List<ObjectId> currentSectionData { get; } = new List<ObjectId>();

        public static void LoadDTM()
        {
            DTMManager.Instance.SelectDTM(doc);

            if (DTMManager.Instance.Current == null)
                return;

            drawDTMSections();

            // Runs after the new grid is drawn, so markers from a section of the earlier DTM are
            // erased.
            deletePreviousSectionData();
        }

        public static void MarkTrianglesForSection()
        {
            // AllowArbitraryInput returns typed text that is not a point with Keyword status, so
            // "row,column" can be entered as well as a picked point.
            PromptPointOptions ppo = new PromptPointOptions("Enter (row,column): ")
            {
                AllowArbitraryInput = true
            };

            PromptPointResult res = doc.Editor.GetPoint(ppo);

            if (res.Status != PromptStatus.OK && res.Status != PromptStatus.Keyword)
                return;

            if (DTMManager.Instance.Current == null)
                return;

            DTMSection? section = null;
            if (res.Status == PromptStatus.OK)
            {
                // A picked point is converted to the DTM's point type, and FindSection chooses the
                // section that contains it.
                section = DTMManager.Instance.Current.FindSection(res.Value.FromCADPoint());
            }
            else if (res.Status == PromptStatus.Keyword)
            {
                // Commas become dots before splitting, so "3,5" and "3.5" both give row 3 and
                // column 5. Extra parts after the second are ignored.
                string input = res.StringResult.Replace(',', '.');
                string[] split = input.Split('.');

                if (split.Length < 2 || !int.TryParse(split[0], out int i) || !int.TryParse(split[1], out int j))
                    return;

                var sections = DTMManager.Instance.Current.Sections;
                // Indexes are checked against both dimensions of the grid, so an out-of-range pair
                // ends the command without drawing anything.
                if (i < 0 || j < 0 || i >= sections.GetLength(0) || j >= sections.GetLength(1))
                    return;

                section = sections[i, j];
            }

            deletePreviousSectionData();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var sec = section;
                int counter = 0;

                foreach (var triangle in sec.Triangles)
                {
                    Polyline pl = drawTriangle(tw, triangle);
                    currentSectionData.Add(pl.Id);

                    MText mtext = tw.CreateEntity<MText>();
                    mtext.TextHeight = 0.4;
                    // The label shows the triangle's position in this section, followed by its DTM
                    // id in brackets, for example "0(17)".
                    mtext.Contents = $"{counter}({triangle.Id})";
                    mtext.Location = triangle.GetCenterOfGravity().ToCADPoint();
                    currentSectionData.Add(mtext.Id);

                    pl = drawBoundary(tw, section);
                    currentSectionData.Add(pl.Id);
                    counter++;
                }
            }
        }

        /// <summary>
        /// Draws the section's rectangle as a closed gray polyline with constant width 0.17. The
        /// corners go top-left, top-right, bottom-right, bottom-left, so the outline does not cross
        /// itself.
        /// </summary>
        private static Polyline drawBoundary(TransactionWrapper tw, DTMSection section)
        {
            Polyline pl = tw.CreateEntity<Polyline>();
            pl.Closed = true;
            pl.Color = Color.FromColor(System.Drawing.Color.Gray);

            Rectangle<double> bd = section.Boundary;
            MyUtilities.Geometry.Point2d[] bdVrs = new MyUtilities.Geometry.Point2d[] {
                bd.GetTopLeft(),
                bd.GetTopRight(),
                bd.GetBottomRight(),
                bd.GetBottomLeft()
            };

            double width = 0.17;

            pl.AddPoints(
                new PolylineVertex<Point2d>(bdVrs[0].ToCADPoint(), width, width),
                new PolylineVertex<Point2d>(bdVrs[1].ToCADPoint(), width, width),
                new PolylineVertex<Point2d>(bdVrs[2].ToCADPoint(), width, width),
                new PolylineVertex<Point2d>(bdVrs[3].ToCADPoint(), width, width)
            );

            return pl;
        }

        /// <summary>
        /// Outlines one triangle as a closed green polyline. Callers can restyle it afterwards, as
        /// TrackPoint does with a wider purple outline.
        /// </summary>
        private static Polyline drawTriangle(TransactionWrapper tw, Triangle t, double width = 0.1)
        {
            Polyline pl = tw.CreateEntity<Polyline>();
            pl.Closed = true;
            pl.Color = Color.FromColor(System.Drawing.Color.Green);

            var trVrts = t.GetPoints();

            pl.AddPoints(trVrts.Select(
                x => new PolylineVertex<Point2d>(x.ToCADPoint().To2d(), width, width)
                ).ToArray());

            return pl;
        }

        public static void TrackPoint()
        {
            ObjectId plId = ObjectId.Null;

            if (DTMManager.Instance.Current == null)
                return;

            // Keeps prompting until the user cancels or enters anything that is not a point. Picks
            // that fall outside every triangle are ignored, and the prompt is shown again.
            while (true)
            {
                PromptPointOptions ppo = new PromptPointOptions("Select point: ");

                PromptPointResult res = doc.Editor.GetPoint(ppo);

                if (res.Status != PromptStatus.OK)
                    return;

                Triangle? triangle = DTMManager.Instance.Current.GetTriangle(res.Value.FromCADPoint());
                if (triangle == null)
                    continue;

                using (TransactionWrapper tw = doc.StartTransaction(true))
                {
                    // Erases the previous highlight, so only the triangle from the latest pick
                    // stays marked.
                    if (!plId.IsNull)
                        tw.GetObjectWrite<DBObject>(plId).Erase();

                    Polyline polyline = drawTriangle(tw, triangle, 0.15);
                    polyline.Color = Color.FromColor(System.Drawing.Color.Purple);

                    plId = polyline.Id;
                }
            }
        }

        private static void deletePreviousSectionData()
        {
            if (currentSectionData == null 
                || !currentSectionData.Any())
                return;
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                foreach (ObjectId id in currentSectionData)
                {
                    // Erase failures are ignored. This covers an id whose entity can no longer be
                    // opened, for example one the user already deleted, so the remaining markers
                    // are still processed.
                    try
                    {
                        tw.GetObjectWrite<DBObject>(id).Erase();
                    }
                    catch
                    {

                    }
                }
            }
            // Cleared outside the transaction, so the same ids are not erased a second time later.
            currentSectionData.Clear();
        }

        /// <summary>
        /// Draws each grid cell as a closed red polyline with its "row,column" label. These are the
        /// same indexes MarkTrianglesForSection accepts as typed input.
        /// </summary>
        private static void drawDTMSections()
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var sections = DTMManager.Instance.Current.Sections;
                int rows = sections.GetLength(0);
                int cols = sections.GetLength(1);

                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        var sec = sections[i, j];
                        Polyline pl = tw.CreateEntity<Polyline>();
                        pl.Closed = true;
                        pl.Color = Color.FromColor(System.Drawing.Color.Red);

                        double width = 0.1;

                        MyUtilities.Geometry.Point2d[] bdVrs = new MyUtilities.Geometry.Point2d[]
                        {
                            sec.Boundary.GetTopLeft(),
                            sec.Boundary.GetTopRight(),
                            sec.Boundary.GetBottomRight(),
                            sec.Boundary.GetBottomLeft()
                        };
                        pl.AddPoints(bdVrs.Select(
                            x => new PolylineVertex<Point2d>(x.ToCADPoint(), width, width))
                            .ToArray());

                        string indexLabel = $"{i},{j}";
                        MText textLabel = tw.CreateEntity<MText>();
                        textLabel.Contents = indexLabel;
                        textLabel.TextHeight = 1.5;
                        // The label starts 40% of the way along the diagonal from the top-left
                        // corner toward the bottom-right corner. For a 10×10 cell this is 4 units
                        // right and 4 units down from the corner.
                        textLabel.Location = bdVrs[0]
                            .Add(bdVrs[0].GetVectorTo(bdVrs[2]).Multiply(0.4))
                            .ToCADPoint()
                            .GetAs3d(0);
                    }
                }
            }
        }
    }
}
