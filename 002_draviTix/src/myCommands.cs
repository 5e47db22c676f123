/*
 * Registers the command class and an empty extension application, and drives loading of NAS XML
 * files into the active drawing. The load paths follow one order: choose a file (or the embedded
 * test resource), read its declaration, show the selection dialog, rewind the stream, load the
 * full data asynchronously, show any load errors, then draw through DrawService in
 * NASDefinitionManager order and zoom to extents. Alongside these are a point-in-polyline checker
 * with a preview line, a connection-chain viewer, a repeating selection loop, and a routine that
 * shifts gml coordinates in a file. The static WriteLog flag gates progress messages for all of
 * them.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Data;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using dwg = Teigha.DatabaseServices;
using System.Drawing;
using _draviTix.Views;
using Window = System.Windows.Window;
using System.Reflection;
using System.IO.Compression;
using _draviTix.Models.IO;
using _draviTix.Models.NAS;
using static _draviTix.myCommands;
using System.Diagnostics;
using CadGeoms = SharedUtilities.Geometry.PointCheck;
using CadPlugin.Common;
using _draviTix.Views.LoadSelections;
using _draviTix.Models.DrawingData;
using _draviTix.Models.NAS.Models.Core;
using MyLog;
using _draviTix.Models.NAS.Models;
using _draviTix.ViewModel.NASConnectionModels;

[assembly: CommandClass(typeof(_draviTix.MyCommands))]
[assembly: ExtensionApplication(typeof(_draviTix.MyPlugin))]

namespace _draviTix
{
    public class MyCommands
    {
        /// <summary>
        /// This is read again on every access, so each use acts on whichever drawing is active at
        /// that moment.
        /// </summary>
        private static Document Doc => Application.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// Used as the centre of the demo marker and as the target of the shift applied by
        /// OffsetNASFile.
        /// </summary>
        private static Teigha.Geometry.Point2d Position123CAD_UTM = new Point2d(444800.202, 5547426.607);
        private static Teigha.Geometry.Point2d Position123CAD_GPS = new Point2d(50.0765470, 8.2285450);


        /// <summary>
        /// Shared by every command. loadParcelsInternal sets it to true, and nothing in this class
        /// sets it back, so later loads keep printing progress messages.
        /// </summary>
        public static bool WriteLog = false;
        public static bool SeparateInvalidPolylines = false;

        /// <summary>
        /// Returns the name of every record in the active drawing's layer table, in table order.
        /// The transaction is only read from and is disposed without a commit.
        /// </summary>
        public static List<string> GetLayers()
        {
            List<string> layerList = new List<string>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable layerTable = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;

                foreach (ObjectId layerId in layerTable)
                {
                    LayerTableRecord layerRecord = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                    layerList.Add(layerRecord.Name);
                }
            }
            return layerList;
        }


        /// <summary>
        /// Puts the text on the clipboard; false when the clipboard cannot be reached.
        /// </summary>
        public static bool CopyToClipboard(string text)
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(text);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The user picks one polyline, then is asked for points repeatedly until a prompt is not
        /// OK. Each point is reported as inside or outside, and a preview polyline is redrawn from
        /// the test point to the closest point.
        /// </summary>
        public async void CheckPoint()
        {
            var resEnt = Doc.Editor.GetEntity($"Select polyline:");
            if (resEnt.Status != PromptStatus.OK) return;
            var polylineId = resEnt.ObjectId;

            ObjectId previewLineId;
            // The preview polyline is created and committed in its own transaction, so its id
            // stays valid across all the loop's later transactions.
            using (var tw = Doc.StartTransaction())
            {
                var line = tw.CreateEntity<Polyline>();
                previewLineId = line.Id;
                tw.Commit();
            }

            while (true)
            {

                var res = Doc.Editor.GetPoint($"Select point to check:");
                if (res.Status != PromptStatus.OK)
                {
                    // Leaving the loop keeps the last preview polyline in the drawing.
                    return;
                }
                Point3d selectedPoint = res.Value;

                using (var tw = Doc.StartTransaction())
                {
                    using (var pointCheck = new CadGeoms.PointLocationCheck())
                    {
                        Polyline pl = tw.GetObjectRead<Polyline>(polylineId);
                        var result = pointCheck.CheckIsInside(pl, selectedPoint);

                        if (result.IsInside)
                        {
                            Doc.Editor.WriteMessage($"Inside\n");
                        }
                        else
                        {
                            Doc.Editor.WriteMessage($"Outside\n" );
                        }

                        Polyline previewPl = tw.GetObjectWrite<Polyline>(previewLineId);
                        // The two vertices replace all of the preview's points, so it always shows
                        // a single segment from the tested point to the closest point on the
                        // polyline.
                        previewPl.ReplacePoints(
                                new PolylineVertex<Point2d>(result.TestPoint.To2d(), 4),
                                new PolylineVertex<Point2d>(result.ClosestPoint.To2d())
                            );
                    }
                    tw.Commit();
                }
            }
        }


        /// <summary>
        /// Loads a file and opens the connection view on the loaded data and its connection chains.
        /// Nothing is drawn.
        /// </summary>
        [CommandMethod("1234NASConnections")]
        public async void ConnectionsDisplayCommand()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "XML files (.xml)|*.xml";
            dlg.CheckFileExists = true;
            var modalResult = dlg.ShowDialog();
            if (modalResult != System.Windows.Forms.DialogResult.OK)
            {
                Doc.Editor.WriteMessage($"Canceled.\n");
                return;
            }
            string filePath = dlg.FileName;

            LoadedNAS data;
            using (FileStream fileStream = File.OpenRead(filePath))
            {
                // The declaration is read from the same stream, which is why the stream is rewound
                // before the full load.
                NASFileDeclaration declaration = XMLDeclarationLoader.LoadDeclaration(fileStream);

                bool? dialogResult = ShowLoadSelection(declaration);
                // Both false and null count as a cancel, so closing the dialog without confirming
                // ends the command.
                if (dialogResult != true)
                {
                    Doc.Editor.WriteMessage($"Canceled.\n");
                    return;
                }

                fileStream.Seek(0, SeekOrigin.Begin);
                if (WriteLog) Doc.Editor.WriteMessage("Starting NAS XML load...\n");
                data = await XMLLoader.LoadNASData(fileStream);
            }
            if (WriteLog) Doc.Editor.WriteMessage("NAS loading finished.\n");

            var connectionChains = new LoadedNASConnectionChains();
            try
            {
                connectionChains.Initialize(data);
            }
            catch
            {
                // If building the chains throws, the view model is given null chains and the view
                // still opens with the loaded data.
                connectionChains = null;
            }

            var nasConnectionView = new Views.NASConnectionView();
            var nasConnectionViewModel = new NASConnectionViewModel(data, connectionChains);
            nasConnectionView.DataContext = nasConnectionViewModel;
            nasConnectionView.ShowDialog();
        }



        public static void LoadParcelsCommand()
        {
            LoadParcels(Doc);
        }

        /// <summary>
        /// Same flow as LoadParcels, but passes debug true through to DrawService.DrawData, and any
        /// exception raised synchronously is swallowed.
        /// </summary>
        public async void LoadParcelsDebug()
        {
            var timer = new NASTimeDiagnostics();
            try
            {
                loadParcelsInternal(timer, true);
            }
            catch
            {

            }
            finally
            {
                timer.Dispose();
            }
        }


        void MarkParcelFromTextCommand()
        {
            MarkParcelFromText(Doc);
        }

        /// <summary>
        /// Exceptions raised synchronously by the load are logged through MyTraceSource. The
        /// finally block stops the timer and flushes the log.
        /// </summary>
        public static void LoadParcels(Document doc)
        {
            var timer = new NASTimeDiagnostics();
            try
            {
                loadParcelsInternal(timer);
            }
            catch (System.Exception e)
            {
                MyTraceSource.Error($"Load NAS XML failed: {e}");
            }
            finally
            {
                timer.Dispose();
                MyTraceSource.Current.Flush();
            }
        }

        /// <summary>
        /// Runs the full load sequence. It captures the draw-all override here and restores it
        /// after the zoom. The timer measures only the time after the dialog is confirmed, split
        /// into load, draw and remainder.
        /// </summary>
        private static async void loadParcelsInternal(NASTimeDiagnostics timer, bool debug = false)
        {
            WriteLog = true;
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "XML files (.xml)|*.xml";

            dlg.CheckFileExists = true;
            var modalResult = dlg.ShowDialog();
            if (modalResult != System.Windows.Forms.DialogResult.OK)
            {
                Doc.Editor.WriteMessage($"Canceled.\n");
                return;
            }
            string filePath = dlg.FileName;
            bool currentDefinitionOverride = NASDefinitionManager.Instance.OverrideDrawAll;
            LoadedNAS data;
            using (FileStream fileStream = File.OpenRead(filePath))
            {
                NASFileDeclaration declaration = XMLDeclarationLoader.LoadDeclaration(fileStream);
                // Draw-all is turned on only when the file has a declaration.
                NASDefinitionManager.Instance.SetOverrideDrawAll(declaration != null);

                bool? dialogResult = ShowLoadSelection(declaration);
                if (dialogResult != true)
                {
                    Doc.Editor.WriteMessage($"Canceled.\n");
                    return;
                }

                // Starting here leaves the time spent in both dialogs out of the measured
                // durations.
                timer.Start();
                fileStream.Seek(0, SeekOrigin.Begin);
                if (WriteLog) Doc.Editor.WriteMessage("Starting NAS XML load...\n");
                data = await XMLLoader.LoadNASData(fileStream);
            }
            timer.FinishedXMLLoad();
            if (WriteLog) Doc.Editor.WriteMessage("NAS loading finished.\n");

            var errorList = data.Errors;
            // All error messages are joined with CRLF and shown in one modal window. Drawing
            // continues after the window is closed.
            if (errorList.Any())
            {
                // Handle exceptions
                string errorText = string.Join("\r\n", errorList.Select(x => x.ErrorMessage));
                ShowErrors(errorText);
            }

            if (WriteLog) Doc.Editor.WriteMessage("Start NAS drawing...\n");
            await Task.Delay(500);
            DrawService mgr = new DrawService();
            // The draw order comes from the shared NASDefinitionManager, not from the file.
            mgr.LoadFrom(data, NASDefinitionManager.Instance.Order);

            if (WriteLog) Doc.Editor.WriteMessage($"NAS drawing prepared.");
            mgr.DrawData(Application.DocumentManager.MdiActiveDocument, debug);

            if (WriteLog) Doc.Editor.WriteMessage($"cleanup...\n");
            await Task.Delay(500);

            timer.FinishedDrawing();
            if (WriteLog) Doc.Editor.WriteMessage($"NAS draw finished.\n");
            await Task.Delay(500);

            Doc.Editor.ZoomExtents();

            if (WriteLog) Doc.Editor.WriteMessage($"Zoom finished...\n");
            await Task.Delay(500);

            NASDefinitionManager.Instance.SetOverrideDrawAll(currentDefinitionOverride);

            if (WriteLog) Doc.Editor.WriteMessage($"NAS Manager finished...\n");

            // The total is the load time plus the draw time plus whatever ran after drawing, which
            // covers the cleanup, zoom and delays.
            timer.FinishedAll();

            Doc.Editor.WriteMessage("\n" + timer.ToString());
            Doc.Editor.WriteMessage($"\n{$"Total items: {data.Nodes.Count}"}");

            await Task.Delay(1000);
            Doc.Editor.WriteMessage($"\nOpened file: {filePath}\n");
        }


        /// <summary>
        /// The manager is initialized once and reinitialized before every selection prompt. Only a
        /// Cancel status ends the loop; every other status prompts again. The using block disposes
        /// the manager on exit.
        /// </summary>
        public static void MarkParcelFromText(Document document)
        {
            using (DisplaySelectionManager manager = new DisplaySelectionManager(Doc))
            {
                manager.Initialize();

                while (true)
                {
                    manager.Reinitialize();
                    PromptSelectionResult prResult = Doc.Editor.GetSelection();
                    if (prResult.Status == PromptStatus.Cancel)
                    {
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Demo command: draws a marker circle and labels at the fixed position, then loads the
        /// embedded test file through the same dialog and draw path as a normal load.
        /// </summary>
        /// <summary>
        /// The WPF selection dialog sits in a method of its own, so the loads run where WPF is
        /// absent (Mono) as long as a file has no declaration.
        /// </summary>
        private static bool? ShowLoadSelection(NASFileDeclaration declaration)
        {
            var loadSelectionController = new LoadSelectionController();
            // ShowModalWindow returns the window's DialogResult, which is true only when the
            // dialog was confirmed.
            return Application.ShowModalWindow(loadSelectionController.CreateView(declaration));
        }

        /// <summary>
        /// Draws a 1-unit circle at the stored position and two MText labels next to it. The first
        /// label sits at the centre plus (1, TextHeight + 1, 0), which is (1, 5, 0) for height 4.
        /// The second sits at the centre plus (1, -1, 0) and carries a hyperlink. The method then
        /// loads and draws the embedded test file.
        /// </summary>
        public static async void NASLoadDefault()
        {
            string umrechnerMap = "https://www.koordinaten-umrechner.de/decimal/50.076547,8.228545?karte=OpenStreetMap&zoom=18";
            string googleMap = "https://www.google.com/maps/@50.076547,8.228545,19z";

            using (var tw = Doc.StartTransaction())
            {
                var createdShape = tw.CreateEntity<Circle>();
                createdShape.Center = Position123CAD_UTM.GetAs3d();
                createdShape.Diameter = 1;

                var textInfo = tw.CreateEntity<MText>();
                textInfo.Contents = "Alkis NAS: DEMO";
                textInfo.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.DarkRed);
                textInfo.TextHeight = 4.0;
                textInfo.Location = createdShape.Center.Add(new Vector3d(1, textInfo.TextHeight + 1, 0));

                var text = tw.CreateEntity<MText>();
                text.Contents = "TALNORIO ingenieursoftware (UTM)";
                text.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Blue);
                text.TextHeight = 4.0;
                text.Location = createdShape.Center.Add(new Vector3d(1, -1, 0));

                var link = new Teigha.DatabaseServices.HyperLink();
                link.Description = "TALNORIO on map (double click)";
                link.Name = umrechnerMap;
                text.Hyperlinks.Add(link);
                tw.Commit();
            }

            Stream fileStream = GetTestFile();

            NASFileDeclaration declaration = XMLDeclarationLoader.LoadDeclaration(fileStream);
            // The selection dialog appears only when a declaration exists; a file without one is
            // loaded and drawn in full without any dialog.
            if (declaration != null)
            {
                if (declaration == null)
                {
                    Doc.Editor.WriteMessage($"Declaration load error. Canceled.\n");
                    return;
                }

                bool? dialogResult = ShowLoadSelection(declaration);
                if (dialogResult != true)
                {
                    Doc.Editor.WriteMessage($"Canceled.\n");
                    return;
                }
            }

            // The declaration load has consumed the stream, so it has to be rewound before the
            // full load.
            fileStream.Seek(0, SeekOrigin.Begin);
            var data = await XMLLoader.LoadNASData(fileStream);

            var errorList = data.Errors;
            if (errorList.Any())
            {
                // Handle exceptions
                string errorText = string.Join("\r\n", errorList.Select(x => x.ErrorMessage));
                ShowErrors(errorText);
            }

            DrawService mgr = new DrawService();
            mgr.LoadFrom(data, NASDefinitionManager.Instance.Order);
            mgr.DrawData(Application.DocumentManager.MdiActiveDocument, false);

            Doc.Editor.ZoomExtents();

            await Task.Delay(1000);
            var message = "Visit us on map:";
            message = "Besuchen Sie uns auf der Karte";
            Doc.Editor.WriteMessage($"{message}\n");
            Doc.Editor.WriteMessage($"{googleMap}\n");
            Doc.Editor.WriteMessage($"{umrechnerMap}\n");
        }

        // The WPF error window stays in a method of its own, so the loads run where WPF is absent (Mono).
        private static void ShowErrors(string errorText)
        {
            // The window shows errorText, which holds every error message joined with CRLF.
            Window errorWin = new _draviTix.Views.ShowErrors(errorText);
            Application.ShowModalWindow(errorWin);
        }

        /// <summary>
        /// The resource name is namespace-qualified as "_draviTix.Resources.Test_NAS.xml". The file
        /// must stay an embedded resource in the Resources folder under that root namespace.
        /// </summary>
        private static Stream GetTestFile()
        {
            // The caller gets null both when the resource is missing (GetManifestResourceStream
            // returns null) and when an exception is thrown.
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string resource = $"{nameof(_draviTix)}.Resources.Test_NAS.xml";
                Stream fileStream = asm.GetManifestResourceStream(resource);
                return fileStream;
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// A lap timer. Each Finished call reads the elapsed time and restarts the stopwatch, so
        /// each duration covers only its own phase. The expected order is Start, FinishedXMLLoad,
        /// FinishedDrawing, FinishedAll.
        /// </summary>
        class NASTimeDiagnostics
        {
            private Stopwatch stopwatch = new Stopwatch();

            public long DurationXMLLoad { get; set; }
            public long DurationDraw { get; set; }
            public long DurationTotal { get; set; }

            public void Start() => stopwatch.Restart();
            public void FinishedXMLLoad()
            {
                DurationXMLLoad = stopwatch.ElapsedMilliseconds;
                stopwatch.Restart();
            }
            public void FinishedDrawing()
            {
                DurationDraw = stopwatch.ElapsedMilliseconds;
                stopwatch.Restart();
            }
            public void FinishedAll()
            {
                stopwatch.Stop();
                // For example, 2500 ms of loading, 4000 ms of drawing and 700 ms after drawing
                // give a DurationTotal of 7200 ms.
                DurationTotal = DurationXMLLoad + DurationDraw + stopwatch.ElapsedMilliseconds;
            }

            public override string ToString()
            {
                // Milliseconds are divided by 1000d for display, so 2500 ms becomes 2.5 seconds.
                var xml = (DurationXMLLoad / 1000d);
                var draw = (DurationDraw / 1000d);
                var total = (DurationTotal / 1000d);
                return $"Total: {total.ToStringInvariant(1)}s (xml load in: {xml.ToStringInvariant(1)}, draw in: {draw.ToStringInvariant(1)}s)";
            }

            /// <summary>
            /// This only stops the stopwatch; the recorded durations stay readable afterwards.
            /// </summary>
            public void Dispose()
            {
                stopwatch.Stop();
            }
        }
        class GuideLineAdjust
        {
        }

        /// <summary>
        /// Rewrites the file in place. On each line it takes the first matching prefix and shifts
        /// the text between the end of that prefix and the next '&lt;'. The shift is the vector
        /// from (0,0) to the stored position.
        /// </summary>
        public static void OffsetNASFile()
        {
            string nasPath = $@"[your path]\NAS.xml";

            // "<gml:pos>" does not match "<gml:posList>" because its '>' comes right after "pos",
            // so the two prefixes never both match the same tag.
            List<string> prefixes = new List<string>() { "<gml:pos>", "<gml:posList>" };
            var pointOffset = new Point2d()
            .GetVectorTo(Position123CAD_UTM);

            var lines = File.ReadAllLines(nasPath);
            int changedCount = 0;

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                var line = lines[lineIndex];
                foreach (var prefix in prefixes)
                {
                    int startIndex = line.IndexOf(prefix);
                    if (startIndex > -1)
                    {
                        startIndex = startIndex + prefix.Length;
                        var endIndex = line.IndexOf("<", startIndex);

                        var pointsLen = endIndex - startIndex;
                        var pointLine = line.Substring(startIndex, pointsLen);

                        // Example: "<gml:pos>10 20</gml:pos>" becomes "<gml:pos>444810.202
                        // 5547446.607</gml:pos>". The text before and after the coordinates is
                        // kept exactly as it was.
                        if (AddOffset(pointOffset, lineIndex, ref pointLine))
                        {
                            lines[lineIndex] = line.Substring(0, startIndex) + pointLine + line.Substring(endIndex);
                            changedCount++;
                        }
                        // Only the first matching prefix on a line is processed, so at most one
                        // coordinate run per line is shifted.
                        break;
                    }
                }
            }
            File.WriteAllLines(nasPath, lines);
        }

        /// <summary>
        /// Values are split on single spaces. Even indices are treated as X and odd indices as Y.
        /// An odd count, an empty entry (for example from a double space) or an unparsable number
        /// makes the method return false without changing pointLine.
        /// </summary>
        private static bool AddOffset(Vector2d offset, int lineIndex, ref string pointLine)
        {
            try
            {
                var parsedPoints = pointLine.Split(' ');
                if (parsedPoints.Length % 2 != 0)
                {
                    throw new NotSupportedException("Odd number of coordinates.");
                }
                var doublePoints = parsedPoints.Select(x => double.Parse(x.Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToArray();

                for (int i = 0; i < doublePoints.Length; i += 2)
                    doublePoints[i] += offset.X;

                for (int i = 1; i < doublePoints.Length; i += 2)
                    doublePoints[i] += offset.Y;

                // Each value is written with three decimals in invariant culture, so 1.23456
                // becomes "1.235".
                pointLine = string.Join(" ",
                    doublePoints
                    .Select(x => x.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture))
                    .ToArray());
                return true;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Invalid points: {pointLine} on line {lineIndex}");
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return false;
            }
        }
    }

    public class MyPlugin : IExtensionApplication
    {
        #pragma warning disable CA1822
        void IExtensionApplication.Initialize()
        {
        }

        void IExtensionApplication.Terminate()
        {
        }
        #pragma warning restore CA1822
    }
}
