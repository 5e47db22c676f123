using Format066Holder;
using Profiler.Construction;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Forms;
using Profiler.Select;
using Profiler.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Profiler.Controllers
{
    /// <summary>
    /// Kontroler pojedyńczego okna do rysowania na ekranie nowej polilinii wzorzowej/przekrojowej
    /// </summary>
    public class ControllerPolylineWindow
    {
        /// <summary>
        /// Jeśli wartość flagi wynosi true, to podana nazwa polilinii sprawdzana jest pod kątem dostępności. Użytkownik nie powinien móc wybrać nazwy istniejącej już polilinii dla innej
        /// </summary>
        private bool CheckName = false;

        /// <summary>
        /// Przechowuje wartość oryginalnego numeru liniału w przypadku gdy użytkownik edytuje istniejącą polilinię
        /// </summary>
        private int oldLevelline = 0;

        /// <summary>
        /// Zwraca okno tego kontrolera
        /// </summary>
        private PolylineForm form { get { return PolylineForm.Instance; } }

        /// <summary>
        /// Lista numerów ID punktów dostępnych na stacji (aktualnie edytowanej/wyświetlanej)
        /// </summary>
        private List<ID> points = null;

        /// <summary>
        /// Lista numerów ID linii dostępnych na stacji (aktualnie edytowanej/wyświetlanej)
        /// </summary>
        private List<ID> lines = null;

        /// <summary>
        /// Lista numerów ID łuków dostępnych na stacji (aktualnie edytowanej/wyświetlanej)
        /// </summary>
        private List<ID> arcs = null;

        /// <summary>
        /// Zbiór wszystkich dodanych na etapie edycji/dodawania obiektów oraz ich indeksów w kolekcjach (punkty, linie, łuki)
        /// </summary>
        private Dictionary<ID, int> polylineObjects = null;

        /// <summary>
        /// Lista identyfikatorów obiektów dodanych na etapie edycji/dodawania w kolejności ich dodawania
        /// </summary>
        private List<ID> polylineObjectsAddedOrder = null;

        /// <summary>
        /// Metoda wywoływana jest po załadowaniu okna
        /// </summary>
        internal void FormLoaded(PolylineForm polylineForm)
        {
            PictureBox pictureBoxMiddle = form.PictureBoxMiddle;
            PictureBox pictureBoxTop = form.PictureBoxTop;

            // The bitmaps take the current box sizes before they are handed to the drawer, which
            // draws into them.
            pictureBoxTop.Image = new Bitmap(pictureBoxTop.Width, pictureBoxTop.Height);
            pictureBoxMiddle.Image = new Bitmap(pictureBoxMiddle.Width, pictureBoxMiddle.Height);

            Drawer.Instance.ImageResized(pictureBoxTop.Width, pictureBoxTop.Height, 0, 0, (Bitmap)pictureBoxTop.Image, (Bitmap)pictureBoxMiddle.Image, null, null, 0, 0);

            RedrawAll();
        }

        /// <summary>
        /// Wywoływane przez bieżący stan (lub kolejny stan) aplikacji w przypadku gdy użytkownik wciśnie przycisk dodawania nowej polilinii. Zwraca nowy obiekt polilinii w formie parametru lub null w przypadku gdy użytkownik anuluje operację.
        /// </summary>
        /// <returns>Nowy obiekt polilinii lub null w przypadku gdy użytkownik anuluje operację</returns>
        public virtual PolylineData AddPolyline()
        {
            // Name availability is checked only for a new polyline. An edited one may keep its own
            // name.
            CheckName = true;
            // The drawing mode is switched on only for the time the modal window is open.
            Drawer.Instance.PolylineDrawingStarted();
            PolylineData data = PolylineForm.AddPolyline(this);
            Drawer.Instance.PolylineDrawingFinished();
            return data;
        }

        /// <summary>
        /// Wywoływane przez bieżący stan (lub kolejny stan) aplikacji w przypadku gdy użytkownik wciśnie przycisk edycji istniejącej już polilinii. Zwraca nowy obiekt polilinii w formie parametru, null w przypadku gdy użytkownik anuluje operację.
        /// </summary>
        /// <returns>Nowy obiekt polilinii lub null w przypadku gdy użytkownik anuluje operację</returns>
        public virtual PolylineData EditPolyline(string name)
        {
            CheckName = false;
            Drawer.Instance.PolylineDrawingStarted();
            IPolylineData data = Selection.SelectedStation.GetPolylineForEdit(name);
            // Keeps the level the polyline had before editing.
            oldLevelline = data.Level;
            PolylineData ret = PolylineForm.EditPolyline(data, this);
            Drawer.Instance.PolylineDrawingFinished();
            return ret;
        }

        /// <summary>
        /// Metoda zwraca numer liniału dla wzorca nazwy polilinii. Takiego jak FL, UL, UCL itp.
        /// </summary>
        /// <param name="name">nazwa polilinii wzorca takiego jak FL, UL, UCL.
        /// null brak takiego wzorca</param>
        /// <returns></returns>
        internal int GetLevellineForDefaultName(string name)
        {
            // The dictionary indexer throws for a name that is not a configured pattern, and for
            // null.
            return AppSettings.PolylineNamesAndLevellinePairs[name];
        }

        /// <summary>
        /// Zwraca tablicę domyślnych nazw (wzorców) polilinii wczytanych z pliku ustawień
        /// </summary>
        /// <returns></returns>
        internal string[] GetDefaultNames()
        {
            return AppSettings.PolylineNamesAndLevellinePairs.Keys.ToArray();
        }

        /// <summary>
        /// Zwraca pierwszą nieużytą nazwę domyślną polilinii. Jeśli są użyte wszystkie - zwraca null.
        /// </summary>
        /// <returns>Pierwsza nieużyta nazwa wzorca polilinii lub null, jeśli nieuzyta nazwa nie istnieje.</returns>
        internal string GetFirstAvailableDefaultName()
        {
            // Returns the first configured name in key order that the selected station has no
            // polyline for.
            foreach (string key in AppSettings.PolylineNamesAndLevellinePairs.Keys)
                if (Selection.SelectedStation.GetPolylineForEdit(key) == null) return key;
            return null; //nie ma nieużywanej domyślnej nazwy
        }

        /// <summary>
        /// Waliduje nazwę podanej polilinii. Jeśli ta jest niedostępna lub sama nazwa jest pusta - ta metoda zwraca false jako wynik walidacji.
        /// </summary>
        /// <param name="name">sprawdzana nazwa polilinii</param>
        /// <returns>true - nazwa OK, false - nazwa NIEOK</returns>
        internal bool Validate(string name, string levelline)
        {
            // Collects every check instead of returning early. The result is false for an empty
            // name, a name already taken (checked only when adding), a non-integer level, or fewer
            // than two chosen objects.
            bool ret = true;

            if (name == "") ret = false;
            else if (CheckName) if (!Provider.Instance.IsNameAllowedInSelectedStations(name, DisplaySide.MIDDLE)) ret = false;

            int level = 0;
            if (!int.TryParse(levelline, out level))
                ret = false;

            // A polyline needs at least two objects.
            if (polylineObjects.Count <= 1)
                ret = false;

            return ret;
        }

        /// <summary>
        /// Tworzy nowy obiekt i wypełnia atrybut name oraz atrybut levelline. Używane do walidacji formularza i połączenia danych stworzonych za jego pomocą i za pomocą aktualnego stanu kontrolera.
        /// </summary>
        /// <param name="name">nazwa polilinii</param>
        /// <param name="levelline">numer liniału polilinii</param>
        /// <returns>Nowo utworzona polilinia o podanej nazwie</returns>
        internal PolylineData CreateData(string name, string levelline)
        {
            // int.Parse throws on non-numeric text, so Validate must have passed first.
            PolylineData data = new PolylineData();

            data.Name = name;
            data.LevellineNumber = int.Parse(levelline);

            // The returned data gets its own list, so later edits in this window do not change it.
            var list = new List<ID>();
            foreach (var id in polylineObjectsAddedOrder) list.Add(id);

            data.ListOfObjects = list;

            return data;
        }

        /// <summary>
        /// Wypełnia atrybuty kontrolek DataGridViewPoints, DataGridViewLines i DataGridViewArcs
        /// </summary>
        internal void PopulateDataGrids()
        {
            // The station lists and both polyline collections are built only on the first call.
            // Later calls only refill the three grids from the cached lists, so grid row order
            // matches list order, and DataGridViewCellPainting relies on that.
            if (points == null)
            {
                points = new List<ID>();
                lines = new List<ID>();
                arcs = new List<ID>();
                polylineObjects = new Dictionary<ID, int>();
                polylineObjectsAddedOrder = new List<ID>();
                foreach (var pdata in Selection.SelectedStation.GetAllPoints())
                    points.Add(pdata.MyId);
                foreach (var ldata in Selection.SelectedStation.GetAllLines())
                    lines.Add(ldata.MyId);
                foreach (var adata in Selection.SelectedStation.GetAllArcs())
                    arcs.Add(adata.MyId);
            }

            form.DataGridViewPoints.Rows.Clear();
            form.DataGridViewLines.Rows.Clear();
            form.DataGridViewArcs.Rows.Clear();
            foreach (ID id in points)
            {
                // The row Tag carries the ID that AddObject and InsertObject read back from the
                // current row.
                DataGridViewRow prow = new DataGridViewRow { Tag = id };
                prow.CreateCells(form.DataGridViewPoints, id.ObjectName, ControllerMainForm.SideToString(id.ObjectSide));
                form.DataGridViewPoints.Rows.Add(prow);
            }
            foreach (ID id in lines)
            {
                DataGridViewRow prow = new DataGridViewRow { Tag = id };
                prow.CreateCells(form.DataGridViewLines, id.ObjectName, ControllerMainForm.SideToString(id.ObjectSide));
                form.DataGridViewLines.Rows.Add(prow);
            }
            foreach (ID id in arcs)
            {
                DataGridViewRow prow = new DataGridViewRow { Tag = id };
                prow.CreateCells(form.DataGridViewArcs, id.ObjectName, ControllerMainForm.SideToString(id.ObjectSide));
                form.DataGridViewArcs.Rows.Add(prow);
            }
        }

        /// <summary>
        /// Fills the polyline grid and both collections from an existing polyline, in the order
        /// given. PopulateDataGrids must run first, because the point, line and arc lists are
        /// searched here. An ID found on none of them throws, and an ID repeated in ids throws from
        /// Dictionary.Add.
        /// </summary>
        internal void PopulatePolylineObjectsForEdit(List<ID> ids)
        {
            DataGridView view = form.DataGridViewPolylineObjects;
            view.Rows.Clear();
            // polylineObjects is not cleared here, so it still holds the empty dictionary created
            // in PopulateDataGrids.
            polylineObjectsAddedOrder = new List<ID>();

            foreach (ID pdata in ids)
            {
                String[] row = new string[3];

                row[0] = pdata.ObjectName;

                bool typeFound = false;
                int i;
                for (i = 0; i < points.Count; i++)
                {
                    if (points[i].Equals(pdata))
                    {
                        typeFound = true;
                        break;
                    }
                }

                if (typeFound) row[1] = ToObjectTypeName(ObjectType.POINT);
                else
                {
                    for (i = 0; i < lines.Count; i++)
                    {
                        if (lines[i].Equals(pdata))
                        {
                            typeFound = true;
                            break;
                        }
                    }

                    if (typeFound) row[1] = ToObjectTypeName(ObjectType.LINE);
                    else
                    {
                        for (i = 0; i < arcs.Count; i++)
                        {
                            if (arcs[i].Equals(pdata))
                            {
                                typeFound = true;
                                break;
                            }
                        }

                        if (typeFound) row[1] = ToObjectTypeName(ObjectType.ARC);
                        else throw new Exception();
                    }
                }

                row[2] = ControllerMainForm.SideToString(pdata.ObjectSide);

                DataGridViewRow prow = new DataGridViewRow { Tag = pdata };
                prow.CreateCells(view, row);
                view.Rows.Add(prow);

                // i is the position found in whichever list matched, not the row index in the
                // polyline grid.
                polylineObjects.Add(pdata, i);
                polylineObjectsAddedOrder.Add(pdata);
            }

            SetSelectedObjects();
            RedrawAll();
        }

        internal string GetObjectTypeName(ID id)
        {
            // Checked in the order point, line, arc; the first match wins. If nothing is found on
            // the selected station, the result is an empty string.
            if (Selection.SelectedStation.GetPointForEdit(id.ObjectName, id.ObjectSide) != null) return ToObjectTypeName(ObjectType.POINT);
            else if (Selection.SelectedStation.GetLineForEdit(id.ObjectName, id.ObjectSide) != null) return ToObjectTypeName(ObjectType.LINE);
            else if (Selection.SelectedStation.GetArcForEdit(id.ObjectName, id.ObjectSide) != null) return ToObjectTypeName(ObjectType.ARC);
            else return "";
        }

        private string ToObjectTypeName(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.POINT: return "POINT";
                case ObjectType.LINE: return "LINE";
                case ObjectType.ARC: return "ARC";
                default: throw new NotSupportedException();
            }
        }

        internal void AddObject(DataGridView view)
        {
            if (view.CurrentCell == null) return;

            DataGridViewCell cell = view.CurrentCell;
            string type = "";
            ID id = (ID)view.CurrentRow.Tag;

            if (view == form.DataGridViewPoints)
            {
                type = "POINT";
            }
            else if (view == form.DataGridViewLines)
            {
                type = "LINE";
            }
            else if (view == form.DataGridViewArcs)
            {
                type = "ARC";
            }
            else return;

            // An ID that is in the arcs list is always labelled ARC, whichever grid it was picked
            // from.
            if (arcs.Contains(id))
            {
                type = "ARC";
            }

            // Each object may appear in the polyline at most once; picking it again does nothing.
            if (!(polylineObjects.ContainsKey(id)))
            {
                // The stored value is the row index in the source grid. Only the key is used for
                // the duplicate check and for painting.
                polylineObjects.Add(id, cell.RowIndex);
                polylineObjectsAddedOrder.Add(id);

                DataGridViewRow prow = new DataGridViewRow { Tag = id };
                prow.CreateCells(form.DataGridViewPolylineObjects,
                    id.ObjectName, type,
                    ControllerMainForm.SideToString(id.ObjectSide));
                form.DataGridViewPolylineObjects.Rows.Add(prow);

                // Makes the freshly appended row current, so a following insert lands before it.
                int newIndex = form.DataGridViewPolylineObjects.Rows.Count;
                form.DataGridViewPolylineObjects.CurrentCell = form.DataGridViewPolylineObjects.Rows[newIndex - 1].Cells[0];

                // Invalidating the source grids repaints them so the newly used row shows the
                // highlight.
                form.DataGridViewPoints.Invalidate();
                form.DataGridViewLines.Invalidate();
                form.DataGridViewArcs.Invalidate();

                //ustawiamy zbiory obiektów zaznaczonych dla kontrolek do przerysowania
                SetSelectedObjects();
                RedrawSelection();
            }
            else
            {
                //taki obiekt już istnieje w polilinii, nie dodajemy obiektu drugi raz
            }
        }

        internal void InsertObject(DataGridView view)
        {
            if (view.CurrentCell == null) return;

            DataGridViewCell cell = view.CurrentCell;
            string type = "";
            ID id = (ID)view.CurrentRow.Tag;

            if (view == form.DataGridViewPoints)
            {
                type = "POINT";
            }
            else if (view == form.DataGridViewLines)
            {
                type = "LINE";
            }
            else if (view == form.DataGridViewArcs)
            {
                type = "ARC";
            }
            else return;

            if (arcs.Contains(id))
            {
                type = "ARC";
            }

            if (!(polylineObjects.ContainsKey(id)))
            {
                // With no current row in the polyline grid, -1 means append at the end. Otherwise
                // the new object goes before the current row; for example with rows A,B,C and B
                // current (1), the result is A,new,B,C.
                int selected = form.DataGridViewPolylineObjects.CurrentCell != null ? form.DataGridViewPolylineObjects.CurrentCell.RowIndex : -1;
                int newIndex = form.DataGridViewPolylineObjects.Rows.Count;

                polylineObjects.Add(id, cell.RowIndex);

                if (selected == -1)
                {
                    polylineObjectsAddedOrder.Add(id);
                }
                else
                {
                    // The order list and the grid rows must stay index-aligned, because the row
                    // position is used directly as the list index.
                    polylineObjectsAddedOrder.Insert(selected, id);
                }

                DataGridViewRow prow = new DataGridViewRow { Tag = id };
                prow.CreateCells(form.DataGridViewPolylineObjects,
                    id.ObjectName, type,
                    ControllerMainForm.SideToString(id.ObjectSide));

                if (selected == -1)
                {
                    form.DataGridViewPolylineObjects.Rows.Add(prow);
                    newIndex = form.DataGridViewPolylineObjects.Rows.Count;
                    form.DataGridViewPolylineObjects.CurrentCell = form.DataGridViewPolylineObjects.Rows[newIndex - 1].Cells[0];
                }
                else
                {
                    form.DataGridViewPolylineObjects.Rows.Insert(selected, prow);
                    form.DataGridViewPolylineObjects.CurrentCell = form.DataGridViewPolylineObjects.Rows[selected].Cells[0];
                }


                form.DataGridViewPoints.Invalidate();
                form.DataGridViewLines.Invalidate();
                form.DataGridViewArcs.Invalidate();

                //ustawiamy zbiory obiektów zaznaczonych dla kontrolek do przerysowania
                SetSelectedObjects();
                RedrawSelection();
            }
            else
            {
                //taki obiekt już istnieje w polilinii, nie dodajemy obiektu drugi raz
            }
        }

        internal void RemoveObject(DataGridView viewPL)
        {
            if (viewPL.CurrentCell == null) return;

            ID id = (ID)viewPL.CurrentRow.Tag;

            // The object is removed from the dictionary, the order list and the grid row together,
            // so the three stay consistent.
            polylineObjects.Remove(id);

            polylineObjectsAddedOrder.Remove(id);

            viewPL.Rows.Remove(viewPL.CurrentRow);

            DataGridView view = null;
            int index = 0;

            for (int i = 0; i < points.Count; i++) if (points[i].Equals(id))
                {
                    view = form.DataGridViewPoints;
                    index = i;
                    break;
                }

            if (view == null)
                for (int i = 0; i < lines.Count; i++) if (lines[i].Equals(id))
                    {
                        view = form.DataGridViewLines;
                        index = i;
                        break;
                    }


            for (int i = 0; i < arcs.Count; i++) if (arcs[i].Equals(id))
                {
                    view = form.DataGridViewArcs;
                    index = i;
                    break;
                }
            
            if (view != null)
            {
                // Clearing the current cell drops the grid's own selection colour, so the repaint
                // shows only the usage highlight.
                view.CurrentCell = null;
                view.Invalidate();

                if (view == form.DataGridViewArcs)
                {
                    form.DataGridViewPoints.Invalidate();
                }

                form.DataGridViewLines.Invalidate();
                form.DataGridViewArcs.Invalidate();

                //ustawiamy zbiory obiektów zaznaczonych dla kontrolek do przerysowania
                SetSelectedObjects();
                RedrawSelection();
            }
        }

        /// <summary>
        /// Paints rows of objects already in the polyline with grey text on a red background. The
        /// grid row index is mapped back through the cached list of the same order.
        /// </summary>
        internal void DataGridViewCellPainting(DataGridView sender, DataGridViewCellPaintingEventArgs e)
        {
            bool isUsedInPolyline = false;

            // A row index of -1 is the header row, which has no object.
            if (e.RowIndex == -1) return;
            if (sender == form.DataGridViewPoints)
            {

                // The Count check keeps rows beyond the cached list from indexing out of range.
                if (points.Count > e.RowIndex && polylineObjects.ContainsKey(points[e.RowIndex])) isUsedInPolyline = true;
            }
            else if (sender == form.DataGridViewLines)
            {
                if (lines.Count > e.RowIndex && polylineObjects.ContainsKey(lines[e.RowIndex])) isUsedInPolyline = true;
            }
            if (sender == form.DataGridViewArcs)
            {
                if (arcs.Count > e.RowIndex && polylineObjects.ContainsKey(arcs[e.RowIndex])) isUsedInPolyline = true;
            }

            if (isUsedInPolyline)
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
                Color color = Color.FromArgb(255, 240, 40, 40);
                e.CellStyle.BackColor = color;
            }
        }

        /// <summary>
        /// Rebuilds the highlight set from scratch in polyline order, so every add, insert, remove
        /// or move must call this before redrawing. Left-side objects have X negated and their
        /// point order reversed by inserting at the front; for example left points (2,5),(4,6)
        /// become (-4,6),(-2,5).
        /// </summary>
        private void SetSelectedObjects()
        {
            SelectedObjects.ClearObjects();

            foreach (ID id in polylineObjectsAddedOrder)
            {
                List<Point2D> oldPoints = Selection.SelectedStation.GetPositionsOfPLAPObject(id);
                List<Point2D> newPoints = new List<Point2D>(oldPoints.Count);

                // The sign is -1 only for Side.LEFT; every other side keeps X as it is.
                int multi = id.ObjectSide == DisplaySide.LEFT ? -1 : 1;

                if (multi == -1)
                {
                    foreach (Point2D p in oldPoints) newPoints.Insert(0, new Point2D(p.X * multi, p.Y));
                }
                else
                {
                    foreach (Point2D p in oldPoints) newPoints.Add(new Point2D(p.X * multi, p.Y));
                }

                SelectedObjects.AddObjects(newPoints);
            }
        }

        private void RedrawSelection()
        {
            Drawer.Instance.RedrawTopLayer();
            form.PictureBoxTop.Refresh();
            form.PictureBoxMiddle.Refresh();
        }

        private void RedrawAll()
        {
            Drawer.Instance.RedrawAll();
            form.PictureBoxTop.Refresh();
            form.PictureBoxMiddle.Refresh();
        }

        internal void MovePolylineObjectUp()
        {
            if (form.DataGridViewPolylineObjects.CurrentRow == null) return;

            // Moves the current object one place earlier in both the order list and the grid; for
            // example index 2 becomes 1. The first row cannot move up.
            int index = form.DataGridViewPolylineObjects.CurrentRow.Index;

            if (index == 0) return;

            var currentCells = form.DataGridViewPolylineObjects.CurrentRow.Cells;

            String[] cells = new string[currentCells.Count];

            // The cell values are copied before the row is removed, because the new row is rebuilt
            // from them.
            for (int i = 0; i < currentCells.Count; i++) cells[i] = (string)currentCells[i].Value;
            ID id = (ID)form.DataGridViewPolylineObjects.CurrentRow.Tag;

            polylineObjectsAddedOrder.Remove(id);
            polylineObjectsAddedOrder.Insert(index - 1, id);

            form.DataGridViewPolylineObjects.Rows.RemoveAt(index);
            DataGridViewRow row = new DataGridViewRow { Tag = id };
            row.CreateCells(form.DataGridViewPolylineObjects, cells);
            form.DataGridViewPolylineObjects.Rows.Insert(index - 1, row);


            // The moved row stays current, so repeated clicks keep moving the same object.
            form.DataGridViewPolylineObjects.CurrentCell = form.DataGridViewPolylineObjects.Rows[index - 1].Cells[0];

            SetSelectedObjects();
            RedrawSelection();
        }

        internal void MovePolylineObjectDown()
        {
            if (form.DataGridViewPolylineObjects.CurrentRow == null) return;

            int index = form.DataGridViewPolylineObjects.CurrentRow.Index;
            int count = form.DataGridViewPolylineObjects.Rows.Count;

            // The last row cannot move down.
            if (index + 1 == count) return;

            var currentCells = form.DataGridViewPolylineObjects.CurrentRow.Cells;

            String[] cells = new string[currentCells.Count];

            for (int i = 0; i < currentCells.Count; i++) cells[i] = (string)currentCells[i].Value;
            ID id = (ID)form.DataGridViewPolylineObjects.CurrentRow.Tag;

            polylineObjectsAddedOrder.Remove(id);
            // The item is removed first, so index+1 in the shortened list is one place after its
            // old spot; for example index 1 of 3 moves to 2.
            polylineObjectsAddedOrder.Insert(index + 1, id);

            form.DataGridViewPolylineObjects.Rows.RemoveAt(index);
            DataGridViewRow row = new DataGridViewRow { Tag = id };
            row.CreateCells(form.DataGridViewPolylineObjects, cells);
            form.DataGridViewPolylineObjects.Rows.Insert(index + 1, row);

            form.DataGridViewPolylineObjects.CurrentCell = form.DataGridViewPolylineObjects.Rows[index + 1].Cells[0];

            SetSelectedObjects();
            RedrawSelection();
        }
    }
}
