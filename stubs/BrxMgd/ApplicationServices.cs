// Stand-in for the BricsCAD .NET API (BrxMgd, Bricscad.ApplicationServices): the application, its
// documents and system variables. Input comes from a line source set by the host (CadHost), output
// goes to a text writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace Bricscad.ApplicationServices
{
    public class Window : System.Windows.Forms.IWin32Window
    {
        System.Windows.Forms.Form window;
        /// <summary>The handle of a hidden form standing for the main window: the owner of the plug-ins' floating windows.</summary>
        public IntPtr Handle => (window ??= new System.Windows.Forms.Form { ShowInTaskbar = false }).Handle;
        public bool Visible { get; set; } = true;
        public string Text { get; set; } = "CadHost";
        public void Focus() { }
    }

    /// <summary>
    /// Disposing this lock does nothing, and LockDocument never holds a lock in this stub, unlike
    /// BricsCAD, where the document stays locked until the lock is disposed.
    /// </summary>
    public class DocumentLock : IDisposable { public void Dispose() { } }
    public enum DocumentLockMode { NotLocked = 0, Write = 1, ProtectedAutoWrite = 2, Read = 4, ExclusiveWrite = 8 }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string name) { GlobalCommandName = name; }
        public string GlobalCommandName { get; }
    }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class Document
    {
        internal readonly Queue<string> Pending = new Queue<string>();
        public Document(Database db, string name)
        {
            Database = db; Name = name; Editor = new Editor(this);
        }
        public Database Database { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        public Editor Editor { get; }
        public string Name { get; internal set; }
        public Window Window { get; } = new Window();
        public Hashtable UserData { get; } = new Hashtable();
        public bool IsActive => Application.DocumentManager.MdiActiveDocument == this;
        /// <summary>
        /// Always false in this stub, unlike BricsCAD, where a drawing opened read-only reports
        /// true.
        /// </summary>
        public bool IsReadOnly => false;
        public string CommandInProgress { get; internal set; } = "";
        public DocumentLock LockDocument() => new DocumentLock();
        public DocumentLock LockDocument(DocumentLockMode mode, string globalCommandName, string localCommandName, bool promptIfFails) => new DocumentLock();
        /// <summary>
        /// Always Write here, even when no lock is held, unlike BricsCAD, which reports the
        /// document's current lock mode.
        /// </summary>
        public DocumentLockMode LockMode() => DocumentLockMode.Write;
        /// <summary>Queues the text as input: each new line or space ends a command name or an answer (Enter).</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            // a LISP (command "name" "argument" ...) hands on its quoted strings as the command and its answers
            if (command.StartsWith("(command "))
            {
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(command, "\"((?:\\\\.|[^\"\\\\])*)\""))
                    Pending.Enqueue(System.Text.RegularExpressions.Regex.Unescape(m.Groups[1].Value));
                return;
            }
            var token = new System.Text.StringBuilder();
            foreach (var c in command.Replace("\r", ""))
                if (c == '\n' || c == ' ') { Pending.Enqueue(token.ToString()); token.Clear(); }
                else token.Append(c);
            if (token.Length > 0) Pending.Enqueue(token.ToString());
        }
        public void CloseAndDiscard() => Application.DocumentManager.Remove(this);
        public void CloseAndSave(string fileName) { Database.SaveAs(fileName, DwgVersion.Current); Application.DocumentManager.Remove(this); }

        public event CommandEventHandler CommandWillStart;
        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;
        public event EventHandler BeginDocumentClose;
        /// <summary>Called by the host around each command it runs.</summary>
        public void RaiseCommand(string name, int stage)
        {
            var e = new CommandEventArgs(name);
            if (stage == 0) { CommandInProgress = name; CommandWillStart?.Invoke(this, e); return; }
            CommandInProgress = "";
            if (stage == 1) CommandEnded?.Invoke(this, e); else if (stage == 2) CommandCancelled?.Invoke(this, e); else CommandFailed?.Invoke(this, e);
        }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document d) { Document = d; }
        public Document Document { get; }
    }
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollection : IEnumerable
    {
        readonly List<Document> docs = new List<Document>();
        Document active;
        public Document MdiActiveDocument
        {
            get => active;
            set { DocumentToBeActivated?.Invoke(this, new DocumentCollectionEventArgs(value)); active = value; HostApplicationServices.WorkingDatabase = value?.Database; DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value)); DocumentBecameCurrent?.Invoke(this, new DocumentCollectionEventArgs(value)); }
        }
        public Document CurrentDocument => active;
        public int Count => docs.Count;
        /// <summary>
        /// Always false in this stub, unlike BricsCAD, where it is true while code runs in the
        /// application context, such as from a modeless window.
        /// </summary>
        public bool IsApplicationContext => false;
        /// <summary>A new empty drawing, made the active one.</summary>
        public Document Add(string template)
        {
            // The template argument is ignored and the drawing starts from database defaults,
            // unlike BricsCAD, which builds the new drawing from the named template.
            var d = new Document(new Database(true, false), "Drawing" + (docs.Count + 1) + ".dwg");
            docs.Add(d);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(d));
            MdiActiveDocument = d;
            return d;
        }
        public Document Open(string fileName, bool forReadOnly)
        {
            var db = new Database(false, false);
            // forReadOnly is ignored here: the file is always read with shared access and
            // IsReadOnly stays false, unlike BricsCAD, which opens the drawing read-only when it
            // is true.
            db.ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, false, "");
            var d = new Document(db, fileName); docs.Add(d);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(d));
            MdiActiveDocument = d;
            return d;
        }
        public Document Open(string fileName) => Open(fileName, false);
        internal void Remove(Document d)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(d));
            docs.Remove(d); if (active == d) MdiActiveDocument = docs.LastOrDefault();
        }
        public Document GetDocument(Database db) => docs.FirstOrDefault(d => d.Database == db);
        public IEnumerator GetEnumerator() => docs.ToList().GetEnumerator();
        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;
        public event DocumentCollectionEventHandler DocumentToBeActivated;
        public event DocumentCollectionEventHandler DocumentBecameCurrent;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;
        public event DocumentCollectionEventHandler DocumentLockModeChanged;
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Window MainWindow { get; } = new Window();
        /// <summary>The host's input: returns the next line, or null at the end of input.</summary>
        public static Func<string> ReadLine { get; set; } = Console.In.ReadLine;
        /// <summary>Where prompts and messages go.</summary>
        public static TextWriter Output { get; set; } = Console.Out;
        public static System.Reflection.Assembly ResourceAssembly => typeof(Application).Assembly;
        public static string Version => "stand-in";

        static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "OSMODE", (short)0 }, { "ORTHOMODE", (short)0 }, { "CMDECHO", (short)1 }, { "FILEDIA", (short)1 }, { "PICKFIRST", (short)1 },
            { "DIMSCALE", 1.0 }, { "LUNITS", (short)2 }, { "LUPREC", (short)4 }, { "AUNITS", (short)0 }, { "ANGBASE", 0.0 }, { "ANGDIR", (short)0 },
            { "PDMODE", (short)0 }, { "PDSIZE", 0.0 }, { "TEXTSIZE", 2.5 }, { "SELECTIONPREVIEW", (short)3 }, { "NOMUTT", (short)0 },
            { "DWGPREFIX", "" }, { "ACADVER", "stand-in" }, { "PLINEWID", 0.0 }, { "TILEMODE", (short)1 }, { "CVPORT", (short)2 }, { "SDI", 0 },
        };
        public static object GetSystemVariable(string name)
        {
            var db = HostApplicationServices.WorkingDatabase;
            if (db != null)
                switch (name.ToUpperInvariant())
                {
                    case "CLAYER": using (var tr = db.TransactionManager.StartTransaction()) return ((SymbolTableRecord)tr.GetObject(db.Clayer, OpenMode.ForRead)).Name;
                    case "DWGNAME": return DocumentManager.MdiActiveDocument?.Name ?? "";
                }
            if (!variables.TryGetValue(name, out var v)) throw new ArgumentException("unknown system variable " + name);
            return v;
        }
        public static void SetSystemVariable(string name, object value)
        {
            var db = HostApplicationServices.WorkingDatabase;
            if (db != null && name.Equals("CLAYER", StringComparison.OrdinalIgnoreCase))
            {
                using (var tr = db.TransactionManager.StartTransaction()) { db.Clayer = ((LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead))[(string)value]; tr.Commit(); }
                return;
            }
            if (variables.TryGetValue(name, out var old) && old != null && value != null && old.GetType() != value.GetType())
                throw new ArgumentException($"system variable {name} takes {old.GetType().Name}");
            variables[name] = value;
        }

        /// <summary>Shows a dialog; a host can answer it instead (see DialogHandler).</summary>
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.Form form) => ShowModalDialog(null, form, true);
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.Form form) => ShowModalDialog(owner, form, true);
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.Form form, bool persist)
            => DialogHandler != null ? DialogHandler(form) : form.ShowDialog(owner);
        public static void ShowModelessDialog(System.Windows.Forms.Form form) => form.Show();
        public static void ShowModelessDialog(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.Form form) => form.Show(owner);
        public static void ShowAlertDialog(string message) => Output.WriteLine(message);
        /// <summary>Set by a host that answers modal dialogs itself (e.g. in tests or scripted runs).</summary>
        public static Func<System.Windows.Forms.Form, System.Windows.Forms.DialogResult> DialogHandler { get; set; }
        public static bool? ShowModalWindow(object window) => (bool?)window.GetType().GetMethod("ShowDialog", Type.EmptyTypes)?.Invoke(window, null);
        public static void ShowModelessWindow(object window) => window.GetType().GetMethod("Show", Type.EmptyTypes)?.Invoke(window, null);
        /// <summary>
        /// The owner is ignored in this stub, unlike BricsCAD, which shows the window owned by the
        /// given one.
        /// </summary>
        public static bool? ShowModalWindow(object owner, object window) => ShowModalWindow(window);
        public static void ShowModelessWindow(object owner, object window) => ShowModelessWindow(window);

        public static event EventHandler Idle;
        public static event EventHandler QuitWillStart;
        public static event EventHandler BeginQuit;
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        /// <summary>
        /// Does nothing in this stub, unlike BricsCAD, which redraws the screen.
        /// </summary>
        public static void UpdateScreen() { }
        /// <summary>
        /// Raises the quit events but leaves the process running, unlike BricsCAD, which closes the
        /// application.
        /// </summary>
        public static void Quit() { BeginQuit?.Invoke(null, EventArgs.Empty); QuitWillStart?.Invoke(null, EventArgs.Empty); }
    }
}

namespace Bricscad.Runtime { /// <summary>Stand-in for the BricsCAD .NET API (Bricscad.Runtime).</summary>
    public static class RuntimeInfo { } }
namespace Bricscad.Windows { /// <summary>Stand-in for the BricsCAD .NET API (Bricscad.Windows).</summary>
    public static class WindowsInfo { } }
namespace Bricscad.PlottingServices { /// <summary>Stand-in for the BricsCAD .NET API (Bricscad.PlottingServices).</summary>
    public static class PlotInfo { } }
namespace Bricscad.DatabaseServices { /// <summary>Stand-in for the BricsCAD .NET API (Bricscad.DatabaseServices).</summary>
    public static class DatabaseInfo { } }
namespace Bricscad.Geometry { /// <summary>Stand-in for the BricsCAD .NET API (Bricscad.Geometry).</summary>
    public static class GeometryInfo { } }
