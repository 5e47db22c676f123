/*
 * Keeps one shared set of axes for the drawing and sends user commands to the active one. Commands
 * first pick objects through editor prompts, match a picked polyline's handle value against each
 * axis's polylineId, and then delegate to the active Axis. The whole manager is stored with
 * BinaryFormatter. SaveToResBuf serializes it with geometry surrogates into a ResultBuffer, and
 * UpdateXrecord stores that in the Named Objects Dictionary under kMyData. ReadXrecord and
 * NewFromResBuf reverse that path with the same surrogates plus CustomizedBinder, which admits
 * only a fixed set of types. LoadFromDB then installs the result as the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization.Json;
using static Klotoida.Axis.SaveToDB.ResultBufferConverter;
using System.Reflection;
using Utility;

namespace Klotoida.Axis
{
    /// <summary>
    /// SaveToResBuf writes this whole object, including axisList and activeAxis, with
    /// BinaryFormatter, so it must be serializable; the static fields are not part of that state.
    /// Deserialization does not run the private constructor, so axisList then comes only from the
    /// stream.
    /// </summary>
    [Serializable]
    public class AxisManager
    {
        /// <summary>
        /// Filled lazily by Instance. LoadFromDB overwrites it and sets it to null when the drawing
        /// has no stored entry; the next Instance access then creates an empty manager.
        /// </summary>
        private static AxisManager instance;

        /// <summary>
        /// The axis that creation and editing commands act on. NewAxis and the Import methods set
        /// it to the new axis and SelectAxis sets it to a matching picked one. DeleteAxis clears it
        /// when that axis is removed. BinaryFormatter keeps object references within the graph, so
        /// a reloaded manager's active axis is the same object as the one in axisList.
        /// </summary>
        public Axis activeAxis = null;
        /// <summary>
        /// Every axis created, imported or restored from the drawing; lookups compare each axis's
        /// polylineId with a picked handle's Value.
        /// </summary>
        private List<Axis> axisList;

        // Statics for save data logic
        static string kMyData = "123AXIS";
        /// <summary>
        /// Name passed to StreamToResBuf with the serialized stream; kMyData above is the
        /// dictionary key that UpdateXrecord and ReadXrecord use.
        /// </summary>
        static string appName = "AXISENTRY";

        /// <summary>
        /// The stream from the latest SaveToResBuf call, left at position 0 and not disposed.
        /// </summary>
        static MemoryStream _backupSerial;

        /// <summary>
        /// Klasa koja sluzi za razresavanje problema pri deserijalizaciji izmene u ACAD-ovom CLR-u
        /// </summary>
        private sealed class CustomizedBinder : SerializationBinder
        {
            /// <summary>
            /// Metoda za razresavanje grezki
            /// </summary>
            /// <param name="assemblyName"></param>
            /// <param name="typeName"></param>
            /// <returns></returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type tyType = null;
                // The type name is first resolved against the assembly now running, so a type
                // recorded under another identity of this assembly still binds to the loaded type.
                // Only when that fails is the assembly name stored in the stream tried.
                string assemblyFullName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
                tyType = Type.GetType(string.Format("{0}, {1}", typeName,
                                                                assemblyFullName));
                if (tyType == null)
                {
                    tyType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                }
                // A type that cannot be resolved or is outside the allowed set aborts
                // deserialization. The exception propagates out of NewFromResBuf, ReadXrecord and
                // LoadFromDB, so the current singleton is left unchanged.
                if (tyType == null || !IsAxisDataType(tyType))
                {
                    throw new SerializationException("Unexpected type in axis data: " + typeName);
                }
                return tyType;
            }

            /// <summary>
            /// Proverava da li tip pripada podacima ose
            /// </summary>
            private static bool IsAxisDataType(Type type)
            {
                // Arrays are judged by their element type, so Point2d[] passes exactly when
                // Point2d does; jagged arrays recurse down to the innermost element.
                if (type.IsArray)
                    return IsAxisDataType(type.GetElementType());

                Assembly asm = type.Assembly;
                // Every generic argument must pass too, recursively. Example: List<Axis> passes
                // because List<> is in the core library and Axis is in this assembly.
                // Dictionary<string, object> fails because object is neither primitive nor
                // generic.
                bool argsAllowed = !type.IsGenericType || type.GetGenericArguments().All(IsAxisDataType);

                // Types from this assembly and from the assemblies of Point2d, Handle and LineInfo
                // are accepted, subject only to the generic-argument check.
                if (asm == Assembly.GetExecutingAssembly() || asm == typeof(Point2d).Assembly || asm == typeof(Handle).Assembly || asm == typeof(LineInfo).Assembly)
                    return argsAllowed;

                // From the core library and the assembly holding Queue<>, only primitives, enums,
                // string, decimal, DateTime, TimeSpan and Guid are accepted outright. Any other
                // type there must be generic with accepted arguments.
                if (asm == typeof(object).Assembly || asm == typeof(Queue<>).Assembly)
                {
                    if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                        || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                        return true;
                    return type.IsGenericType && argsAllowed;
                }
                // Types from any other assembly are rejected.
                return false;
            }
        }

        /// <summary>
        /// Private, so instances come only from Instance or from deserialization.
        /// </summary>
        private AxisManager()
        {
            this.axisList = new List<Axis>();
        }

        public static AxisManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AxisManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// SelectPolyline throws if the prompt is cancelled, so in that case the command ends
        /// without a change. The loop has no break, so if several axes share a polylineId the last
        /// one wins. If none matches, activeAxis keeps its previous value and the message names
        /// that axis.
        /// </summary>
        public void SelectAxis()
        {
            Handle selectedAxisHandle = SelectPolyline();
            foreach (Axis axis in axisList)
            {
                if (axis.polylineId == selectedAxisHandle.Value)
                {
                    this.activeAxis = axis;
                }
            }
            var editor = Helper.editor;
            if (activeAxis != null)
                editor.WriteMessage("\nSelected axis: " + activeAxis.name);
        }

        public void DeleteAxis()
        {
            Handle selectedAxisHandle = SelectPolyline();
            Axis toDelete = null;
            foreach (Axis axis in axisList)
            {
                if (axis.polylineId == selectedAxisHandle.Value)
                {
                    toDelete = axis;
                    if (activeAxis == axis)
                    {
                        activeAxis = null;
                    }
                }
            }
            if (toDelete == null)
                return;
            // Removal waits until after the loop because removing from axisList inside the foreach
            // would make the enumerator throw InvalidOperationException.
            axisList.Remove(toDelete);
            toDelete.Delete();
        }

        /// <summary>
        /// Cancelling the line prompt returns quietly, while cancelling the point prompt throws
        /// from SelectPoint.
        /// </summary>
        public void NewAxis()
        {
            LineInfo selectedPolyline = SelectLine();
            if (selectedPolyline == null)
                return;
            Point2d selectedPoint = SelectPoint();
            // If the picked point is nearer the line's start, the endpoints are swapped so the end
            // nearest the pick becomes EndPoint. Example: for line (0,0)-(10,0) and pick (2,1),
            // the distances are 2.24 and 8.06, so the line becomes (10,0)-(0,0).
            if (selectedPoint.GetDistanceTo(selectedPolyline.StartPoint2D) < selectedPoint.GetDistanceTo(selectedPolyline.EndPoint2D))
            {
                selectedPolyline.SwapPoints();
            }
            // The new axis is stored and made active at once, so the following creation commands
            // act on it.
            Axis newAxis = new Axis(selectedPolyline);
            axisList.Add(newAxis);
            this.activeAxis = newAxis;
            var editor = Helper.editor;
            editor.WriteMessage("\nSelected axis: " + activeAxis.name);
        }

        public void AddEntity()
        {
            if (!CheckAxisExists())
                return;

            this.activeAxis.AddEntity();
        }

        public void DeleteEntity()
        {
            if (!CheckAxisExists())
                return;

            Handle selectedEntityHandle = SelectEntity();
            activeAxis.DeleteEntity(selectedEntityHandle);
        }

        /// <summary>
        /// Gate for the creation and editing commands: with no active axis it shows a message box
        /// and returns false, and the caller does nothing.
        /// </summary>
        private bool CheckAxisExists()
        {
            if (activeAxis == null)
            {
                ShowNoAxisMessage();
                return false;
            }
            else return true;
        }

        // WPF stays in its own method: where WPF is missing only the message fails, not the check.
        private static void ShowNoAxisMessage() => System.Windows.MessageBox.Show("No axis selected!");

        public void CreateClothoide()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.CreateClotoide();
        }

        public void CreateEggClothoide()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.CreateEggClothoide();
        }

        public void CreateVendeClothoide()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.CreateVendeClotoide();
        }

        public void CreateArc()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.CreateArc();
        }

        public void RefreshNodes()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.RefreshNodes();
        }

        public void CreateVerbundClothoides()
        {
            if (!CheckAxisExists())
                return;

            activeAxis.CreateVerbundClothoides();
        }

        /// <summary>
        /// With no active axis this starts the NewAxis prompts instead. Nothing is added on that
        /// call; a later call adds to the new axis.
        /// </summary>
        public void AutoAddEntity()
        {
            if (activeAxis == null)
            {
                NewAxis();
            }
            else this.activeAxis.AutoAddEntity();
        }

        public void UpdateXrecord()
        {
            Bricscad.EditorInput.Editor editor = Helper.editor;
            Database db = Helper.database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Open the Named Objects dictionary for read
                var dict = (DBDictionary)tr.GetObject(
                                  db.NamedObjectsDictionaryId,
                                  OpenMode.ForRead
                                );

                // Check if Xrecord already exisits
                if (dict.Contains(kMyData))
                {
                    // Open the Xrecord for read
                    var oldXrecord = (Xrecord)tr.GetObject(
                                         dict.GetAt(kMyData),
                                         OpenMode.ForRead
                                       );

                    // Both branches build a fresh Xrecord from SaveToResBuf. SetAt with a key that
                    // already exists replaces the entry, which is how an earlier save gets
                    // overwritten.
                    Xrecord newXrecord = new Xrecord();
                    newXrecord.Data = SaveToResBuf();
                    // The dictionary was opened for read, so it must be upgraded to write before
                    // SetAt.
                    dict.UpgradeOpen();
                    dict.SetAt(kMyData, newXrecord);
                    tr.AddNewlyCreatedDBObject(newXrecord, true);
                }
                else
                {
                    Xrecord xrec = new Xrecord();
                    xrec.Data = SaveToResBuf();

                    dict.UpgradeOpen();
                    dict.SetAt(kMyData, xrec);
                    tr.AddNewlyCreatedDBObject(xrec, true);
                }
                // Nothing is stored unless Commit runs. If serialization throws first, disposing
                // the transaction aborts it and the dictionary keeps its previous entry.
                tr.Commit();
            }
        }

        /// <summary>
        /// Point2d, Vector2d and Point3d values are written through the SaveToDB surrogates.
        /// NewFromResBuf registers the same three, and the two lists must stay identical for stored
        /// data to read back.
        /// </summary>
        public ResultBuffer SaveToResBuf()
        {
            SurrogateSelector surrogateSelector = new SurrogateSelector();
            StreamingContext context = new StreamingContext(StreamingContextStates.All);
            surrogateSelector.AddSurrogate(typeof(Point2d), context, new SaveToDB.Point2dSurrogate());
            surrogateSelector.AddSurrogate(typeof(Vector2d), context, new SaveToDB.Vector2dSurrogate());
            surrogateSelector.AddSurrogate(typeof(Point3d), context, new SaveToDB.Point3dSurrogate());

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.SurrogateSelector = surrogateSelector;

            MemoryStream memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, this);
            // Rewinds the stream so the converter reads the serialized bytes from the beginning.
            memoryStream.Position = 0;

            ResultBuffer resBuf = SaveToDB.ResultBufferConverter.StreamToResBuf(memoryStream, appName);
            _backupSerial = memoryStream;
            return resBuf;
        }

        /// <summary>
        /// Rebuilds a manager without touching the singleton; the caller decides whether to install
        /// it. Any type the binder rejects throws SerializationException.
        /// </summary>
        public static AxisManager NewFromResBuf(ResultBuffer resBuf)
        {
            SurrogateSelector surrogateSelector = new SurrogateSelector();
            StreamingContext context = new StreamingContext(StreamingContextStates.All);
            surrogateSelector.AddSurrogate(typeof(Point2d), context, new SaveToDB.Point2dSurrogate());
            surrogateSelector.AddSurrogate(typeof(Vector2d), context, new SaveToDB.Vector2dSurrogate());
            surrogateSelector.AddSurrogate(typeof(Point3d), context, new SaveToDB.Point3dSurrogate());

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.SurrogateSelector = surrogateSelector;
            binaryFormatter.Binder = new CustomizedBinder();

            MemoryStream memoryStream = ResBufToStream(resBuf);

            AxisManager axisManager = (AxisManager)binaryFormatter.Deserialize(memoryStream);
            return axisManager;
        }

        /// <summary>
        /// Byte-by-byte equality: a length mismatch returns false at once, otherwise the first
        /// differing byte returns false. A null argument throws NullReferenceException on the
        /// Length access.
        /// </summary>
        static bool CompareArrays(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the stored manager, or null when the drawing has no kMyData entry. The
        /// transaction is only read from and is never committed, so disposing it changes nothing.
        /// </summary>
        public static AxisManager ReadXrecord()
        {
            Bricscad.EditorInput.Editor editor = Helper.editor;
            Database db = Helper.database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Open the Named Objects dictionary for read
                var dict = (DBDictionary)tr.GetObject(
                                  db.NamedObjectsDictionaryId,
                                  OpenMode.ForRead
                                );

                // Check if our Xrecord exists inside dictionary
                // If yes, open and read all Xrecord entries
                if (dict.Contains(kMyData))
                {
                    var oldXrecord = (Xrecord)tr.GetObject(
                            dict.GetAt(kMyData),
                            OpenMode.ForRead
                        );

                    AxisManager axisManager = NewFromResBuf(oldXrecord.Data);
                    return axisManager;
                }
                else
                {

                    return null;
                }

            }
        }
        /// <summary>
        /// Replaces the in-memory singleton with the stored one and discards any unsaved axes. With
        /// no stored entry, instance becomes null and Instance later creates an empty manager.
        /// </summary>
        public static void LoadFromDB()
        {
            instance = ReadXrecord();
        }




        /// <summary>
        /// Prompts until a Polyline is picked: other entity kinds print a message and repeat, while
        /// cancelling throws. The read-only transaction is never committed, which is enough for the
        /// type check.
        /// </summary>
        public Handle SelectPolyline()
        {
            Bricscad.EditorInput.Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            ObjectId objId;

            while (true)
            {
                PromptEntityOptions opt = new PromptEntityOptions("\nLinie wählen: ");
                PromptEntityResult res = editor.GetEntity(opt);
                if (res.Status != PromptStatus.OK && res.Status != PromptStatus.Keyword)
                    throw new Exception("Problem kod ucitavanja polilinije!");

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Polyline entity = tr.GetObject(res.ObjectId, OpenMode.ForRead) as Polyline;
                    if (entity != null)
                    {
                        objId = res.ObjectId;
                        break;
                    }
                }
                editor.WriteMessage("\nSelected entity is not a line!");
            }

            return objId.Handle;
        }

        /// <summary>
        /// Same loop as SelectPolyline, but it accepts Line entities and returns null on cancel
        /// instead of throwing. The result copies the line's 3D endpoints.
        /// </summary>
        public LineInfo SelectLine()
        {
            Bricscad.EditorInput.Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            LineInfo answerLine = null;
            while (true)
            {
                PromptEntityOptions opt = new PromptEntityOptions("\nLinie wählen: ");
                PromptEntityResult res = editor.GetEntity(opt);
                if (res.Status != PromptStatus.OK && res.Status != PromptStatus.Keyword)
                    return null;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Line entity = tr.GetObject(res.ObjectId, OpenMode.ForRead) as Line;
                    if (entity != null)
                    {
                        answerLine = new LineInfo(entity.StartPoint, entity.EndPoint);
                        break;
                    }
                }
                editor.WriteMessage("\nSelected entity is not a line!");
            }
            return answerLine;
        }

        private Point2d SelectPoint()
        {
            Bricscad.EditorInput.Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            PromptPointOptions opt = new PromptPointOptions("\nSelect point for Clothoid direction: ");
            PromptPointResult res = editor.GetPoint(opt);
            if (res.Status != PromptStatus.OK)
                throw new Exception("Bad point!");
            // The picked 3D point is reduced to 2D through Helper.ToPoint2d_Em; a cancelled prompt
            // has already thrown above.
            Point2d selectedPoint = Helper.ToPoint2d_Em(res.Value);

            return selectedPoint;
        }

        /// <summary>
        /// A single prompt with no type check: the handle of whatever entity is picked is returned
        /// as is.
        /// </summary>
        public Handle SelectEntity()
        {
            Bricscad.EditorInput.Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            ObjectId resObj;


            PromptEntityOptions opt = new PromptEntityOptions("\nLinie wählen: ");
            PromptEntityResult res = editor.GetEntity(opt);
            if (res.Status != PromptStatus.OK && res.Status != PromptStatus.Keyword)
                throw new Exception("Problem kod ucitavanja polilinije!");

            resObj = res.ObjectId;

            return resObj.Handle;
        }

        /// <summary>
        /// The empty axis is added and made active before its Import runs, so it stays in axisList
        /// and active even if Import throws. ImportS40 and ImportLandXML follow the same order.
        /// </summary>
        public void Import(string filePath)
        {
            Axis newAxis = new Axis();
            this.axisList.Add(newAxis);
            this.activeAxis = newAxis;
            this.activeAxis.Import(filePath);
        }

        public void ImportS40(string filePath)
        {
            Axis newAxis = new Axis();
            this.axisList.Add(newAxis);
            this.activeAxis = newAxis;
            this.activeAxis.ImportS40(filePath);
        }

        public void ImportLandXML(string filePath)
        {
            Axis newAxis = new Axis();
            this.axisList.Add(newAxis);
            this.activeAxis = newAxis;
            this.activeAxis.ImportLandXML(filePath);
        }

        public void Export(string filePath)
        {
            activeAxis.Export(filePath);
        }

        public void ExportS40(string filePath)
        {
            activeAxis.ExportS40(filePath);
        }

        public void ExportXml(string filePath)
        {
            activeAxis.ExportXml(filePath);
        }

        public void ExportLandXml(string filePath)
        {
            activeAxis.ExportLandXml(filePath);
        }

        public void ExportIdmvu(string filePath)
        {
            activeAxis.ExportIdmvu(filePath);
        }

        public void ExportPrint(string filePath)
        {
            activeAxis.ExportPrint(filePath);
        }

        public void RenameAxis(string newName)
        {
            activeAxis.RenameAxis(newName);
        }

        public void SetStartingPoint(double startingPoint)
        {
            activeAxis.SetStartingPoint(startingPoint);
        }

        public void ReverseElements()
        {
            activeAxis.ReverseElements();
        }

    }
}
