/*
 * Keeps the data for joining points with lines. LineConnectionData stores points by their Index, a
 * flag per index telling whether any line uses it, and a list of SingleLine objects that refer to
 * points only by index. LineConnectionSettings records which table columns give point names and
 * connection points, along with linetype, object kind and layers; MaskController keeps one and
 * refills its GroupsLayers map. LineConnectionDialog_DGVManager links a dialog to its grid and
 * puts the grid into virtual mode.
 */
namespace _123ASCII
{
    public class LineConnectionDialog_DGVManager
    {
        LineConnectionDialog parent;
        System.Windows.Forms.DataGridView dataGridView;

        /// <summary>
        /// In virtual mode the grid asks for cell values through events instead of storing them,
        /// and blocking user-added rows leaves the row count under code control.
        /// </summary>
        public LineConnectionDialog_DGVManager(LineConnectionDialog dialog, System.Windows.Forms.DataGridView dgv)
        {
            parent = dialog;
            dataGridView = dgv;
            dgv.AllowUserToAddRows = false;
            dgv.VirtualMode = true;
        }
    }

    public class LineConnectionData
    {
        System.Collections.Generic.Dictionary<int, SinglePoint> points;
        System.Collections.Generic.Dictionary<int, bool> pointsUsedInLines;
        System.Collections.Generic.List<SingleLine> lines;

        /// <summary>
        /// Returns null for an unknown key instead of throwing, unlike IsPointUsedInLine.
        /// </summary>
        public SinglePoint this[int key]
        {
            get
            {
                if (points.ContainsKey(key)) return points[key];
                else return null;
            }
        }

        /// <summary>
        /// Both dictionaries are keyed by point.Index, so a second point with the same Index
        /// throws, and a new point starts out unused.
        /// </summary>
        public void Add(SinglePoint point)
        {
            points.Add(point.Index, point);
            pointsUsedInLines.Add(point.Index, false);
        }

        public bool PointExists(int index)
        {
            return points.ContainsKey(index);
        }

        /// <summary>
        /// The index must have an entry made by Add(SinglePoint) or Add(SingleLine); otherwise the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public bool IsPointUsedInLine(int index)
        {
            return pointsUsedInLines[index];
        }

        public LineConnectionData()
        {
            points = new System.Collections.Generic.Dictionary<int, SinglePoint>();
            pointsUsedInLines = new System.Collections.Generic.Dictionary<int, bool>();
            lines = new System.Collections.Generic.List<SingleLine>();
        }

        /// <summary>
        /// Assigning through the indexer marks both end points as used and creates flag entries
        /// even for indexes never added as points; duplicate lines are not checked.
        /// </summary>
        public void Add(SingleLine line)
        {
            lines.Add(line);
            pointsUsedInLines[line.Point2Index] = true;
            pointsUsedInLines[line.Point1Index] = true;
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes alter this object's lines.
        /// </summary>
        public System.Collections.Generic.List<SingleLine> GetAllLines()
        {
            return lines;
        }

        /// <summary>
        /// Only the lines are removed; the used flags set by Add(SingleLine) stay true.
        /// </summary>
        public void ClearLines()
        {
            lines.Clear();
        }
    }

    public class LineConnectionSettings
    {
        public int PointNameColumnIndex;
        public int ConnectionPointColumnIndex;
        public string Linetype;
        public LineConnectionObject ConnectionObject;
        public string Layer;

        /// <summary>
        /// -1 marks an unset column, so line connection counts as enabled once a point name column
        /// is chosen, whatever ConnectionPointColumnIndex holds.
        /// </summary>
        public bool IsLineConnectionUsed => !(PointNameColumnIndex == -1);
        public bool DrawOnSingleLayer { get; set; }
        public System.Collections.Generic.IDictionary<string, string> GroupsLayers { get; private set; }

        public LineConnectionSettings()
        {
            PointNameColumnIndex = -1;
            ConnectionPointColumnIndex = -1;
            Linetype = "Continuous";
            ConnectionObject = LineConnectionObject.LINE;
            DrawOnSingleLayer = true;
            Layer = "123_Linienverbindungen";
            GroupsLayers = new System.Collections.Generic.Dictionary<string, string>();
        }
    }

    public class SingleLine
    {
        public int Point1Index;
        public int Point2Index;
        public int BlockInsertionPointIndex;
        public BlockDirection Direction;
        public string GroupName { get; set; }

        /// <summary>
        /// A line with no block insertion point gets -1 as its index and FROM_POINT_1 as its
        /// direction.
        /// </summary>
        public SingleLine(int point1index, int point2index) : this(point1index, point2index, -1, BlockDirection.FROM_POINT_1)
        {
        }

        public SingleLine(int point1Index, int point2Index, int insertionPointIndex, BlockDirection direction)
        {
            Point1Index = point1Index;
            Point2Index = point2Index;
            BlockInsertionPointIndex = insertionPointIndex;
            Direction = direction;

            GroupName = "";
        }
    }

    public class SinglePoint
    {
        public int Index;
        public string Name;
        public double X;
        public double Y;
        public double Z;

        public SinglePoint(int index, string name) : this(index, name, 0, 0, 0)
        {
        }
        public SinglePoint(int index, string name, double x, double y, double z)
        {
            Index = index;
            Name = name;
            X = x;
            Y = y;
            Z = z;
        }
    }
}
