/*
 * Keeps a single shared list of DtmObject surfaces with one active entry, and forwards most
 * surface operations to that active entry. Operations that need a second surface find it by name
 * in the same list. The whole set is saved in the drawing's named objects dictionary as an
 * Xrecord: every object's memento is turned into a string, then a memory stream, then a
 * ResultBuffer. LoadFromDB runs that chain in reverse and replaces the singleton. XML and REB
 * files are handled by memento helper classes, and XML imports are renamed first so their names do
 * not clash with existing ones. Members that forward to the active DTM need Initialize, AddDtm,
 * SelectActiveDtm or an import to have set one.
 */
using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DTM.DTM.Extensions;
using DTM.Save;
using Point3d = Teigha.Geometry.Point3d;
using Point2d = Teigha.Geometry.Point2d;

namespace DTM
{
    public class DtmManager
    {
        /// <summary>
        /// Created lazily by Instance. LoadFromDB can replace it, so a reference taken from
        /// Instance earlier keeps pointing at the old manager.
        /// </summary>
        static DtmManager _instance;
        /// <summary>
        /// Target of all forwarding members. It is null until something sets it, and null again
        /// after the last DTM is deleted.
        /// </summary>
        DtmObject _activeDtm;

        public static DtmManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DtmManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Holds the DTMs in insertion order. Names serve as lookup keys, but AddDtm and
        /// RenameActiveDtm allow duplicates. The name searches in the two-DTM operations take the
        /// first match, while SetMemento keeps the last match.
        /// </summary>
        List<DtmObject> _dtmList = new List<DtmObject>();

        /// <summary>
        /// Being private, it means instances come only from Instance or from NewFromResBuf via
        /// ReadXrecord.
        /// </summary>
        DtmManager() { }

        /// <summary>
        /// This and the following pass-through properties read and write the active DTM's members
        /// directly, so they throw NullReferenceException when no DTM is active.
        /// </summary>
        public List<List<Point2d>> InnerBoundaryList
        {
            get { return _activeDtm.InnerBoundaryList; }
            set { _activeDtm.InnerBoundaryList = value; }
        }

        public List<List<Point2d>> OuterBoundaryList
        {
            get { return _activeDtm.OuterBoundaryList; }
            set { _activeDtm.OuterBoundaryList = value; }
        }

        public List<Point3d> SelectedPointsList
        {
            get { return _activeDtm.SelectedPointsList; }
            set { _activeDtm.SelectedPointsList = value; }
        }

        public List<Utility.LineInfo3D> SelectedBreaklinesList
        {
            get { return _activeDtm.SelectedBreaklinesList; }
            set { _activeDtm.SelectedBreaklinesList = value; }
        }

        public DrawType DrawTypeValue
        {
            // Reads DtmObject's _drawType field directly instead of going through a property.
            get { return _activeDtm._drawType; }
            set { _activeDtm._drawType = value; }
        }

        public DtmObject ActiveDtm
        {
            get { return _activeDtm; }
            set { _activeDtm = value; }
        }

        //Actions
        public void DelaunayTriangulation()
        {
            _activeDtm.DelaunayTriangulation();
        }

        public void Draw()
        {
            _activeDtm.Draw();
        }

        public void Drape()
        {
            _activeDtm.Drape();
        }

        public void FlipEdge()
        {
            _activeDtm.FlipEdge();
        }

        public void CreateSlope()
        {
            _activeDtm.CreateSlope();
        }

        public void MarkLine()
        {
            _activeDtm.MarkLine();
        }

        public void MarkIsolinePoint()
        {
            _activeDtm.MarkIsolinePoint();
        }

        public void PointNumbering()
        {
            _activeDtm.PointNumbering();
        }

        public void FaceNumbering()
        {
            _activeDtm.FaceNumbering();
        }

        public void TriangleSidesLengthMarking()
        {
            _activeDtm.TriangleSidesLengthMarking();
        }

        public void TriangleAreaMarking()
        {
            _activeDtm.TriangleAreaMarking();
        }

        public void TriangleSlopeMarkingText()
        {
            // Both slope markings call one method and differ only in the flags: this one creates
            // text only, and the colour variant creates triangles only.
            _activeDtm.TriangleSlopeMarking(createText: true, createTriangles: false);
        }

        public void TriangleSlopeMarkingColor()
        {
            _activeDtm.TriangleSlopeMarking(createText: false, createTriangles: true);    
        }
        
        public void TriangleMiddleHeightMark(string secondDtm)
        {
            // If no DTM has that name, this returns without doing anything. DtmIntersection and
            // CalculateMass throw in that case instead.
            var second = _dtmList.FirstOrDefault(x => x.Name == secondDtm);

            if(second == null)
                return;

            _activeDtm.TriangleMiddleHeightMark(second);
        }

        public void DtmIntersection(string secondDtm)
        {
            // Linear search by name: the first match is used and the method returns at once.
            // Finishing the loop means the name was not found.
            foreach (var item in _dtmList)
            {
                if (item.Name == secondDtm)
                {
                    _activeDtm.DtmIntersection(item);
                    return;
                }
            }

            throw new Exception("Can't find second DTM!");
        }

        public void CalculateMass(string secondDtm)
        {
            foreach (var item in _dtmList)
            {
                if (item.Name == secondDtm)
                {
                    _activeDtm.CalculateMass(item);
                    return;
                }
            }

            throw new Exception("Can't find second DTM!");
        }

        //New DTM, Rename DTM, Change active DTM, Delete DTM, Import, Export
        public void Initialize()
        {
            // Creates the default "dtm1" only when nothing is active, so calling this again is
            // harmless. It also runs after DeleteActiveDtm has emptied the list.
            if (_activeDtm == null)
            {
                _activeDtm = new DtmObject();
                _activeDtm.Name = "dtm1";
                _dtmList.Add(_activeDtm);
            }
        }

        public void AddDtm(DtmObject dtmObject)
        {
            // The added object becomes active right away. SetMemento relies on this and corrects
            // the active choice afterwards.
            _activeDtm = dtmObject;
            _dtmList.Add(dtmObject);
        }

        public void SelectActiveDtm(int index)
        {
            // The index refers to _dtmList order, which is also the order GetDtmListInfo reports.
            // An index out of range throws ArgumentOutOfRangeException.
            _activeDtm = _dtmList[index];
        }

        public void RenameActiveDtm(string name)
        {
            _activeDtm.Name = name;
        }

        public void DeleteActiveDtm()
        {
            // Afterwards the first remaining DTM becomes active. For example, deleting active b
            // from [a, b, c] leaves a active. If nothing was active, Remove(null) finds nothing
            // and the list stays the same.
            _dtmList.Remove(_activeDtm);
            
            if(_dtmList.Count > 0)
                _activeDtm = _dtmList[0];
            else
                _activeDtm = null;
        }

        public List<DtmObjectInfo> GetDtmListInfo()
        {
            List<DtmObjectInfo> info = new List<DtmObjectInfo>();
            foreach (var item in _dtmList)
            {
                DtmObjectInfo inf = new DtmObjectInfo();
                inf.Name = item.Name;
                // The null-conditional and ?? 0 report a missing vertex or triangle list as zero
                // instead of throwing.
                inf.NumberOfVertices = item.Vertices?.Count ?? 0;
                inf.NumberOfTriangles = item.Triangles?.Count ?? 0;
                info.Add(inf);
            }

            return info;
        }

        private MementoDtmManager GetMemento()
        {
            List<MementoDtmObject> objList = new List<MementoDtmObject>();
            foreach(var item in _dtmList)
            {
                objList.Add(item.GetMemento());
            }

            var memento = new MementoDtmManager();
            memento.MementoObjectList = objList;
            // "-1" stands for no active DTM. On restore it matches nothing unless a DTM really has
            // that name, so the last restored DTM stays active.
            memento.ActiveDtmName = _activeDtm != null ? _activeDtm.Name : "-1";
            return memento;
        }

        /// <summary>
        /// Adds to the current list rather than replacing it, so it expects a fresh manager, as
        /// NewFromResBuf provides. Each AddDtm makes the new object active; the loop below then
        /// picks the saved active DTM by name, and the last match wins.
        /// </summary>
        private void SetMemento(MementoDtmManager memento)
        {
            foreach(var item in  memento.MementoObjectList)
            {
                var newDtm = new DtmObject();
                newDtm.SetMemento(item);
                AddDtm(newDtm);
            }

            foreach(var item in _dtmList)
            {
                if(item.Name == memento.ActiveDtmName)
                {
                    _activeDtm = item;
                }
            }
        }

        public void UpdateXrecord()
        {
            Editor ed = Utility.Helper.editor;
            Database db = Utility.Helper.database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Start a transaction so that the dictionary could be opened for read
                DBDictionary dict = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);

                // Whether or not an entry exists, a new Xrecord holding the full serialized
                // manager is stored under kMyData, replacing any earlier one.
                if (dict.Contains(kMyData))
                {
                    Xrecord xRec = (Xrecord)tr.GetObject(dict.GetAt(kMyData), OpenMode.ForRead);
                    Xrecord newRec = new Xrecord();
                    newRec.Data = this.SaveToResBuf();
                    // The dictionary was opened for read, so it must be upgraded to write before
                    // SetAt can add or replace the entry.
                    dict.UpgradeOpen();
                    dict.SetAt(kMyData, newRec);
                    tr.AddNewlyCreatedDBObject(newRec, true);
                    newRec.Dispose();
                }
                else
                {
                    Xrecord newRec = new Xrecord();
                    newRec.Data = this.SaveToResBuf();
                    dict.UpgradeOpen();
                    dict.SetAt(kMyData, newRec);
                    newRec.Dispose();
                }
                // Without Commit the transaction is aborted when it is disposed, and the
                // dictionary change is lost.
                tr.Commit();
            }
        }

        public ResultBuffer SaveToResBuf()
        {
            ResultBuffer res;
            MementoDtmManager mementoDtm = GetMemento();
 
            // ConvertToString fills memento.Data, which is read on the next line, so it must run
            // first.
            mementoDtm.ConvertToString();
            string res1 = mementoDtm.Data;
            using (MemoryStream stream = GenerateMemoryStreamFromString(res1))
            {
                // ResultBufferConverter reads the stream contents and builds the buffer with
                // appName. The using disposes the stream once the buffer exists.
                res = ResultBufferConverter.StreamToResBuf(stream, appName);
            }

            return res;
        }

        public MemoryStream GenerateMemoryStreamFromString(string s)
        {
            // The writer is not disposed because that would also close the returned stream. Flush
            // moves the text into the stream, and resetting Position lets readers start at the
            // first byte.
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Key of the Xrecord in the named objects dictionary. Writing and reading use the same
        /// constant, so changing it stops older drawings from loading.
        /// </summary>
        static string kMyData = "123DTM";
        static string appName = "DTMENTRY";
        public static string GenerateStringFromMemoryStream(MemoryStream ms)
        {
            // Reads from the stream's current position to the end, so the caller must pass a
            // stream positioned at its start.
            StreamReader reader = new StreamReader(ms);
            string text = reader.ReadToEnd();
            return text;
        }

        public static void LoadFromDB()
        {
            // When the drawing has no entry, ReadXrecord returns null. _instance then becomes
            // null, and the next Instance access creates an empty manager.
            _instance = ReadXrecord();
        }

        public static DtmManager ReadXrecord()
        {
            // get the editor
            Editor ed = Utility.Helper.editor;
            Database db = Utility.Helper.database;

            // Start a transaction
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Start a transaction so that the dictionary could be opened for read
                DBDictionary dict = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                // This path only reads and never commits; disposing the transaction just ends it.
                if (dict.Contains(kMyData))
                {
                    Xrecord xRec = (Xrecord)tr.GetObject(dict.GetAt(kMyData), OpenMode.ForRead);
                    DtmManager manager = DtmManager.NewFromResBuf(xRec.Data);
                    return manager;
                }
                else
                {
                    return null;
                }
            }
        }

        public static DtmManager NewFromResBuf(ResultBuffer resBuf)
        {
            // Runs the SaveToResBuf chain backwards: buffer to stream, stream to string, then
            // string to memento.
            MemoryStream stream = ResultBufferConverter.ResBufToStream(resBuf);
            string parse = GenerateStringFromMemoryStream(stream);
            var memento = new MementoDtmManager();
            memento.Data = parse;
            memento.ConvertFromString();

            var dtm = new DtmManager();
            dtm.SetMemento(memento);
            return dtm;
        }

        //Xml
        public void ExportXml(string filePath, string documentPath)
        {
            MementoXml memento = new MementoXml();
            memento.ConvertToXml(filePath, documentPath, _dtmList);
        }

        public void ImportXml(string filePath, 
            ref List<List<Point3d>> breaklines)
        {
            MementoXml memento = new MementoXml();
            memento.ConvertFromXml(filePath, ref breaklines);

            // The imported data is renamed before any DtmObject is built from it.
            AdjustNaming(memento.MementoXmlDataList);

            foreach (var item in memento.MementoXmlDataList)
            {
                // Each imported DTM becomes active in turn, so the last one imported ends up
                // active. ImportReb does the same.
                _activeDtm = new DtmObject();
                _dtmList.Add(_activeDtm);
                _activeDtm.SetMementoXml(item);
            }
        }

        void AdjustNaming(List<MementoXmlData> data)
        {
            //get existing names
            var hash = new HashSet<string>(_dtmList.Select(x => x.Name).Distinct());

            int index = 0;
            string prefix = "_";
            // The lambda captures index itself, not a copy, so each call uses the loop's current
            // suffix.
            Func<string, string> createName = (s) => { return index == 0 ? s : $"{s}{prefix}{index}"; };

            //loop until import names are different from existing
            Dictionary<string, string> renamedDict = new Dictionary<string, string>();
            // Tries suffixes 0, 1, 2 and so on until no imported name clashes with an existing
            // one. Example: existing {a, a_1}, imports [a, b]. Index 0 gives a (taken) and index 1
            // gives a_1 (taken). Index 2 gives a_2 and b_2, both free, so both get suffix 2, even
            // b, which never clashed.
            while (true)
            {
                // True when at least one candidate name is already taken, which sends the loop on
                // to the next index.
                bool different = data.Any(x => hash.Contains(createName(x.Name)));

                if (different == false)
                {
                    //rename procedure
                    foreach (var item in data)
                    {
                        var newName = createName(item.Name);
                        // Names are only checked against existing DTMs above, not against each
                        // other, so an entry whose name an earlier imported entry took gets a
                        // further suffix. The message lists one line per original name.
                        for (int n = index + 1; !hash.Add(newName); n++)
                            newName = $"{item.Name}{prefix}{n}";
                        renamedDict[item.Name] = newName;
                        item.Name = newName;
                    }

                    break;
                }

                index++;
            }

            // A message appears only when a suffix was added to all names. Names changed only by
            // the inner duplicate loop while index is 0, such as two imports both called x
            // becoming x and x_1, are not reported.
            if(index > 0)
            {
                var info = $"DTM Import names changed: \n{string.Join("\n", renamedDict.Select(x => x.Key + " => " + x.Value))}";
                Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(info);
            }
        }

        public RebExportSettings ExportRebPrepare()
        {
            // Builds the REB export settings from every DTM in the list, not just the active one.
            return MementoReb.PrepareSettings(_dtmList);
        }

        public void ExportReb(string filePath, RebExportSettings settings)
        {
            MementoReb reb = new MementoReb();
            reb.ConvertToReb(filePath, _dtmList, settings);
        }

        public void ImportReb(string filePath) {
            MementoReb memento = new MementoReb();
            memento.ConvertFromReb(filePath);
            foreach (var item in memento.MementoRebDataList)
            {
                _activeDtm = new DtmObject();
                _dtmList.Add(_activeDtm);
                _activeDtm.SetMementoReb(item);
            }
        }

        public void ExportReadable()
        {
            _activeDtm.ExportReadable();
        }
    }
}
