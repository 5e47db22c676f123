// Stand-in for the 123 CAD application: its commands, typed in CadHost. The 123 entry commands create
// the COM server object directly (no registration) and call its entry point; the dialogs they open
// are answered on the command line like the host's own (CadHost Dialogs). A few commands make the
// application's data from entities of the drawing: road axes, surfaces, area proofs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Interop.C123YardXRXLib;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using CadApp = Bricscad.ApplicationServices.Application;

namespace C123Host
{
    public class Commands
    {
        static Editor Ed => CadApp.DocumentManager.MdiActiveDocument.Editor;
        static readonly HashSet<Form> answered = new HashSet<Form>();

        /// <summary>Dialogs the COM servers show with ShowDialog are handed to the host's dialog answerer once
        /// they are up (the modal loop goes idle).</summary>
        static void OnIdle(object sender, EventArgs e)
        {
            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !answered.Contains(f));
            if (form == null || CadApp.DialogHandler == null) return;
            answered.Add(form);
            var r = CadApp.DialogHandler(form);
            // Enter presses the dialog's OK button also where the form names no accept button.
            if (r == DialogResult.OK && form.AcceptButton == null)
                Controls(form).OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.OK)?.PerformClick();
            if (!form.IsDisposed && form.Visible) form.DialogResult = r == DialogResult.None ? DialogResult.Cancel : r;
        }

        static IEnumerable<Control> Controls(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));

        /// <summary>True where the host itself answers the dialogs that code shows with ShowDialog.</summary>
        static bool HostAnswersModal => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("CadHost.Dialogs")).FirstOrDefault(t => t != null)?.GetMethod("AnswerModal") != null;

        static void Run(string name, Func<bool> entry)
        {
            if (!HostAnswersModal) System.Windows.Forms.Application.Idle += OnIdle;
            try { Ed.WriteMessage($"\n{name}: {(entry() ? "OK" : "Cancel")}"); }
            catch (System.Exception ex) { Ed.WriteMessage($"\n{name}: {ex.GetType().Name}: {ex.Message}"); Console.Error.WriteLine(ex); }
            finally { System.Windows.Forms.Application.Idle -= OnIdle; answered.Clear(); }
        }

        static double[] Coords(string prompt)
        {
            var pts = new List<double>();
            while (true)
            {
                var r = Ed.GetPoint(new PromptPointOptions($"\n{prompt} (Enter to end): ") { AllowNone = true });
                if (r.Status != PromptStatus.OK) return pts.ToArray();
                pts.AddRange(new[] { r.Value.X, r.Value.Y, r.Value.Z });
            }
        }

        [CommandMethod("123AXOPT")] public void AxOpt() => Run("123AXOPT", () => new CoSELVINOR().Execute123AXOPT());
        [CommandMethod("123FLAECHEOPT")] public void AreaOpt() => Run("123FLAECHEOPT", () => new CoSELVINOR().Execute123FLAECHEOPT());
        [CommandMethod("123QS")]
        public void QSect()
        {
            var gui = new CoSELVINOR();
            Run("123QS", () => gui.Execute123QS() && Inserted(gui));
        }
        /// <summary>After OK the application inserts the cross sections the dialog listed.</summary>
        static bool Inserted(CoSELVINOR gui)
        {
            var mgr = (WELBEBEX.ComManager)typeof(CoSELVINOR).GetField("m_pComMgr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gui);
            var mi = (Co123QSectMultiInsertClass)mgr.IQSectMultiInsert;
            Ed.WriteMessage($"\n{mi.Insert()} cross sections inserted.");
            return true;
        }
        [CommandMethod("123DA66IMPORT")] public void Da66() => Run("123DA66IMPORT", () => new CoSELVINOR().Execute123DA66IMPORT());
        [CommandMethod("123TXT2DA11")] public void Txt2Da11() => Run("123TXT2DA11", () => new CoSELVINOR().Execute123TXT2DA11());
        [CommandMethod("123LINIE")] public void Linie() => Run("123LINIE", () => new CoSELVINOR().Execute123LINIE());
        [CommandMethod("123BLOCKPRUEF")] public void BlockCheck() => Run("123BLOCKPRUEF", () => new CoSELVINOR().Execute123BLOCKPRUEF());
        [CommandMethod("123AXKOTE")] public void AxKote() { var c = Coords("Geometry point"); Run("123AXKOTE", () => new CoSELVINOR().Execute123AXKOTE(c)); }
        [CommandMethod("123POLYSEG")] public void PolySeg() { var c = Coords("Polyline point"); Run("123POLYSEG", () => new CoSELVINOR().Execute123POLYSEG(0, c)); }
        [CommandMethod("123PICKTERRAIN")]
        public void PickTerrain()
        {
            var ls = Ed.GetKeywords("\nLongitudinal section? [Yes/No]", "Yes", "No");
            string name = null;
            Run("123PICKTERRAIN", () => new CoSELVINOR().PickSectTerrainLine(ls.StringResult == "Yes", out name));
            Ed.WriteMessage($"\nTerrain line: {name}");
        }
        /// <summary>Axis administration (Dlg123FAXISADMIN): the 123 application opens it with the axis manager.</summary>
        [CommandMethod("123FAXISADMIN")]
        public void AxisAdmin()
        {
            var mgr = new WELBEBEX.ComManager();
            mgr.BuildRoadAxesArray();
            Run("123FAXISADMIN", () => new WELBEBEX.Dlg123FAXISADMIN(mgr).ShowDialog() == DialogResult.OK);
        }

        [CommandMethod("123LSOPT")] public void LsOpt() => Run("123LSOPT", () => new OBDEREL.Co123GUI().Execute123LSOPT());
        [CommandMethod("123QSOPT")] public void QsOpt() => Run("123QSOPT", () => new OBDEREL.Co123GUI().Execute123QSOPT());
        [CommandMethod("123QSELLING")] public void QsElling() => Run("123QSELLING", () => new OBDEREL.Co123GUI().Execute123QSELLING());

        /// <summary>Makes a section of the 123 drawing: longitudinal (along an axis) or cross (at a station of the
        /// active axis), with its ground line TERR_0 from a polyline in section coordinates (station, height).</summary>
        [CommandMethod("123SECTION")]
        public void Section()
        {
            bool ls = Ed.GetKeywords("\nSection [Longitudinal/Cross]", "Longitudinal", "Cross").StringResult == "Longitudinal";
            var s = new C123Section { IsLSect = ls, AxisIndex = C123Yard.CurrentAxis, Description = Ed.GetString("\nDescription: ").StringResult };
            if (!ls) s.QSStation = Ed.GetDouble("\nStation: ").Value;
            var e = Ed.GetEntity("\nGround line polyline: ");
            var ground = new C123Terrain { Name = "TERR_0", Description = "Gelände" };
            if (e.Status == PromptStatus.OK)
                using (var tr = e.ObjectId.Database.TransactionManager.StartTransaction())
                {
                    var pl = (Polyline)tr.GetObject(e.ObjectId, OpenMode.ForRead);
                    for (int i = 0; i < pl.NumberOfVertices; i++)
                    {
                        var p = pl.GetPoint2dAt(i);
                        ground.Vertices.Add(new C123COMTerrainVertex { dStation = p.X, dOwnStation = p.X, dX = p.X, dZ = p.Y, bReal = 1, bValid = 1, cDescription = "" });
                    }
                    tr.Commit();
                }
            s.Terrains.Add(ground);
            s.Rows.Add(new C123Row { Name = "ROW_0", Title = "Geländehöhen", Description = "Geländehöhen", TypeInt = (short)dsMCSectionRowTypeEnum.ssMCSectionRowSurface });
            s.Rows.Add(new C123Row { Name = "ROW_1", Title = "Stationen", Description = "Stationen", TypeInt = (short)dsMCSectionRowTypeEnum.ssMCSectionRowFixed });
            C123Yard.Sections.Add(s);
            C123Yard.CurrentSection = C123Yard.Sections.Count - 1;
            Ed.WriteMessage($"\n{(ls ? "Longitudinal" : "Cross")} section {C123Yard.IndexOf(s)} \"{s.Description}\", {ground.Vertices.Count} ground vertices");
        }

        /// <summary>Makes a road axis of the 123 drawing from a polyline (name, start station).</summary>
        [CommandMethod("123AXIS")]
        public void Axis()
        {
            var e = Ed.GetEntity("\nSelect axis polyline: ");
            if (e.Status != PromptStatus.OK) return;
            var name = Ed.GetString("\nAxis name: ").StringResult;
            var sta = Ed.GetDouble(new PromptDoubleOptions("\nStart station <0>: ") { AllowNone = true });
            var a = new C123Axis { Name = name, Description = name, StartStation = sta.Status == PromptStatus.OK ? sta.Value : 0, SortIndex = C123Yard.Axes.Count };
            using (var tr = e.ObjectId.Database.TransactionManager.StartTransaction())
            {
                var o = tr.GetObject(e.ObjectId, OpenMode.ForRead);
                if (o is Polyline pl) for (int i = 0; i < pl.NumberOfVertices; i++) { var p = pl.GetPoint3dAt(i); a.Points.Add(new[] { p.X, p.Y, p.Z }); }
                else if (o is Polyline3d p3) foreach (ObjectId id in p3) { var p = ((PolylineVertex3d)tr.GetObject(id, OpenMode.ForRead)).Position; a.Points.Add(new[] { p.X, p.Y, p.Z }); }
                tr.Commit();
            }
            C123Yard.Axes.Add(a);
            C123Yard.CurrentAxis = (short)(C123Yard.Axes.Count - 1);
            Ed.WriteMessage($"\nAxis {C123Yard.CurrentAxis} \"{name}\": {a.StartStation:0.000} - {a.EndStation:0.000}");
        }

        [CommandMethod("123SURFACE")]
        public void Surface()
        {
            C123Yard.Surfaces.Add(Ed.GetString("\nSurface name: ").StringResult);
            Ed.WriteMessage($"\nSurface {C123Yard.Surfaces.Count - 1}");
        }

        /// <summary>Makes an area proof of the 123 drawing from a polyline.</summary>
        [CommandMethod("123AREA")]
        public void Area()
        {
            var e = Ed.GetEntity("\nSelect area polyline: ");
            if (e.Status != PromptStatus.OK) return;
            var p = new C123AreaProofData { Description = Ed.GetString("\nDescription: ").StringResult, SortIndex = C123Yard.AreaProofs.Count };
            using (var tr = e.ObjectId.Database.TransactionManager.StartTransaction())
            {
                var pl = (Polyline)tr.GetObject(e.ObjectId, OpenMode.ForRead);
                for (int i = 0; i < pl.NumberOfVertices; i++) p.Vertices.Add(new[] { pl.GetPoint2dAt(i).X, pl.GetPoint2dAt(i).Y });
                tr.Commit();
            }
            C123Yard.AreaProofs.Add(p);
            C123Yard.CurrentAreaProof = C123Yard.AreaProofs.Count - 1;
            Ed.WriteMessage($"\nArea proof {C123Yard.CurrentAreaProof}: {p.Area:0.000}");
        }

        /// <summary>The application asks the licence manager (its COM server) whether a module of a version is activated;
        /// while nothing is, the manager opens its activation dialog first.</summary>
        [CommandMethod("123MODULE")]
        public void Module()
        {
            Manager.Interfaces.I123CADCManager mgr = new WELBEBEXCManager.WELBEBEXCManager();
            int version = Ed.GetInteger("\nVersion: ").Value, module = Ed.GetInteger("\nModule: ").Value;
            Run("123MODULE", () => { Ed.WriteMessage($"\nModule {module}: {mgr.IsModuleActivated(version, module)}"); return true; });
        }

        /// <summary>The application's menu entry that opens the licence manager's activation dialog.</summary>
        [CommandMethod("123ACTIVATION")]
        public void Activation()
        {
            int version = Ed.GetInteger("\nVersion: ").Value;
            Run("123ACTIVATION", () => { new WELBEBEXCManager.WELBEBEXCManager().ShowActivationDialog(version); return true; });
        }
    }
}
