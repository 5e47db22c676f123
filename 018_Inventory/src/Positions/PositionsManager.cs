/*
 * Holds a priced bill of positions as a tree. The top-level SegmentNodes are kept sorted by Id,
 * SegmentData leaves carry quantity, unit price and VAT, and a header of project fields plus named
 * position groups sits alongside. A segment's full address is the chain of Ids from its root,
 * joined by dots; GetIdPrefix, GetPositionId and the GetSegment lookups all use that form.
 * Segments know their Parent and LevelIndex, and the manager relies on AddSegment to keep the top
 * level ordered. Lookup, listing and cleanup walk the tree from the top-level list down.
 */
using Inventory.Positions.Definitions;
using MyLog;
using MyUtilities;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Inventory.Positions
{
	/// <summary>
	/// Root elements for the segments.
	/// </summary>
	public class PositionsManager
    {
		/// <summary>
		/// Kept in ascending Id order by AddSegment. Code outside this class should add segments
		/// through AddSegment rather than insert them directly.
		/// </summary>
		private List<SegmentNode> segments = new List<SegmentNode>();
		public IEnumerable<Segment> FirstSegmentsCollection { get => segments; }

		public string ServiceInfo { get; set; }

		/// <summary>
		/// The default is the creation time. The flag tells apart a date that was really set from
		/// this default.
		/// </summary>
		private DateTime _ProjectDate = DateTime.Now;
		private bool _ProjectDateSet = false;
		/// <summary>
		/// Any assignment, including one with the default value, marks the date as set.
		/// </summary>
		public DateTime ProjectDate 
		{
			get => _ProjectDate; 
            set {
                _ProjectDate = value;
                _ProjectDateSet = true;
            } 
		}
		public string ProjectDescription { get; set; }
		public string ProjectName { get; set; }
		public string PurchaserName { get; set; }
		public string CompanyName { get; set; }
        /// <summary>
        /// EUR is used unless a loaded file supplies a Currency. The reader in ImportXml replaces
        /// it with an empty string when the element is missing.
        /// </summary>
        public string Currency { get; set; } = "EUR";

        public List<Definitions.PositionGroup> Groups { get; private set; } = new List<Definitions.PositionGroup>();

        /// <summary>
        /// Copies the header fields and the segment tree. The clone's Groups list starts empty.
        /// </summary>
        public PositionsManager Clone()
        {
            PositionsManager pm = new PositionsManager();
            pm.ServiceInfo = this.ServiceInfo;
            // The backing fields are copied directly, because using the setter would always mark
            // the clone's date as set.
            pm._ProjectDate = _ProjectDate;
            pm._ProjectDateSet = this._ProjectDateSet;
            pm.ProjectDescription = this.ProjectDescription;
            pm.ProjectName = this.ProjectName;
            pm.PurchaserName = this.PurchaserName;
            pm.CompanyName = this.CompanyName;
            pm.Currency = this.Currency;

            // Each top-level node is cloned without a parent and put back in order through
            // AddSegment.
            foreach (SegmentNode s in this.segments)
                pm.AddSegment((SegmentNode)s.Clone(null));

            return pm;
        }

        /// <summary>
        /// Inserts the segment before the first existing one whose Id it does not exceed. For
        /// example, with Ids 1, 3 and 10, inserting 2 compares above 1 and at most 3, so it lands
        /// at index 1. A new segment with an Id equal to an existing one goes before it.
        /// </summary>
        public void AddSegment(SegmentNode newSegment)
        {
            // add the segment in order
            int idx = -1;
            int number;
            bool ok = int.TryParse(newSegment.Id, out number);
            for (int i = 0; i < segments.Count; i++)
            {
                SegmentNode s = segments[i];
                // CompareIdTo compares numerically when both Ids are integers, which keeps 10
                // after 3.
                if (newSegment.CompareIdTo(s) <= 0)
                {
                    idx = i;
                    break;
                }
            }
            // No larger Id was found, or the list is empty, so the segment is appended.
            if (idx == -1) idx = segments.Count;

            segments.Insert(idx, newSegment);
            // Top-level segments are always at level 0, whatever the caller set.
            newSegment.LevelIndex = 0;
        }

        /// <summary>
        /// Creates new segment from a definition.
        /// Adds this segment to this manager's main segment list.
        /// </summary>
        /// <param name="definition"></param>
        /// <returns></returns>
        public Segment CreateNewSegment(PositionDefinition definition)
        {
            // The new top-level Id comes from the last, that is the largest, existing Id through
            // the definition's first segment rule. When the list is empty, that rule's StartValue
            // is used.
            string id = "";
            if (segments.Any())
            {
                // Get last segment
                id = segments.Last().Id;
                id = definition.Segments[0].GetNextValue(id);
            }
            else
                id = definition.Segments[0].StartValue;

            SegmentNode newSegment = new SegmentNode(id, null);


            AddSegment(newSegment);
            // The result is the child created under the new top-level node, not the node itself.
            Segment s = newSegment.CreateNewChild(definition);
            return s;
        }

        /// <summary>
        /// First level child.
        /// </summary>
        /// <param name="segment"></param>
        public void DeleteSegment(Segment segment)
        {
            // A node removes itself. A leaf is removed through its parent.
            SegmentData sd = segment as SegmentData;
            SegmentNode sn = segment as SegmentNode;

            if (sn != null)
                sn.DeleteNode();
            else if (sd != null)
                sd.Parent.ChildNodeDeleted(sd);

            // check if there are empty segments here
            SegmentNode emptyNode = null;
            // Removes at most one top-level segment without children, the first one found, after
            // each deletion.
            foreach (var s in segments)
                if (!s.Children.Any())
                {
                    emptyNode = s;
                    break;
                }
            if (emptyNode != null)
                segments.Remove(emptyNode);
        }

        /// <summary>
        /// Get list with its all children nodes.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Segment> GetAllSegments()
        {
            // Lists segments depth-first in pre-order. For example, with roots 1 and 2 where 1 has
            // child 1.1, the order is 1, 1.1, 2.
            List<Segment> list = new List<Segment>();
            foreach (SegmentNode s in segments)
            {
                RetrieveSubtree(s, list);
            }
            return list;
        }

        /// <summary>
        /// Adds the segment first and then its children in their stored order. Leaves add nothing
        /// more.
        /// </summary>
        private void RetrieveSubtree(Segment current, List<Segment> list)
        {
            list.Add(current);

            SegmentNode node = current as SegmentNode;
            SegmentData data = current as SegmentData;
            if (node != null)
            {
                foreach (Segment child in node.Children)
                {
                    RetrieveSubtree(child, list);
                }
            }
            else if (data != null)
            {
            }
        }

        public IEnumerable<SegmentData> GetAllSegmentData()
        {
            // Keeps only the leaves, in the same pre-order.
            List<SegmentData> list = GetAllSegments().Where(x => x is SegmentData).Select(x => (SegmentData)x).ToList();
            return list;
        }

        /// <summary>
        /// Returns the first segment with the given Id. Id is a string where dot (.) is a delimiter.
        /// Example: 1.3.4
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public SegmentData GetSegmentData(string position)
        {
            // For example, 1.3.4 is split into 1, 3 and 4. The as cast returns null when the path
            // ends at a structural node.
            string[] thorpes = position.Split([Segment.SegmentSeparator], StringSplitOptions.None);
            return GetSegment(thorpes) as SegmentData;
        }

        /// <summary>
        /// Returns the first segment with the given Id. Id is a string where dot (.) is a delimiter.
        /// Example: 1.3.4
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Segment GetSegment(string position)
        {
            string[] thorpes = position.Split([Segment.SegmentSeparator], StringSplitOptions.None);
            return GetSegment(thorpes);
        }

		/// <summary>
		/// Returns the first segment with the given Id path.
		/// Example: "1", "3", "4"
		/// </summary>
		/// <param name="ss"></param>
		/// <returns></returns>
		public Segment GetSegment(params string[] ss)
        {
			// An empty path returns null. Otherwise the first part must equal a top-level Id
			// exactly, as strings, so 01 does not match 1.
			if (ss.Length < 1) return null;
			
			string id = ss[0];
			foreach (SegmentNode s in segments)
			{
				if (s.Id == id)
				{
                    // Only the first top-level match is followed. A second top-level segment with
                    // the same Id is never searched.
                    if (ss.Length == 1) return s;
                    else return GetSegmentRecursive(s, ss.Skip(1).ToArray());
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the remaining path parts down the children. It returns null when a part has no
        /// match, or when the path goes on below a leaf.
        /// </summary>
        public Segment GetSegmentRecursive(Segment parent, string[] path)
        {
            SegmentNode sn = parent as SegmentNode;
            if (sn == null) return null;

            // The callers only recurse while parts remain, so the path here always has at least
            // one element.
            string id = path[0];
            foreach (Segment s in sn.Children)
            {
                if (s.Id == id)
                {
                    if (path.Length == 1)
                    {
                        return s;
                    }
                    else
                        return GetSegmentRecursive(s, path.Skip(1).ToArray());
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes every structural node that has no children and reports how many were deleted.
        /// The nodes are collected first and deleted afterwards, so the walk runs over an unchanged
        /// tree.
        /// </summary>
        public void CheckAndFixStructure()
        {
            List<SegmentNode> incompleteNodes = new List<SegmentNode>();
            foreach (SegmentNode s in segments)
                CheckStructure(s, incompleteNodes);

            // Each deleted node is logged with its full dotted Id and its level.
            foreach (var n in incompleteNodes)
            {
                MyTraceSource.Warning($"Position manager: node <{n.GetIdPrefix()}> on level {n.LevelIndex} does not have children!");
                n.DeleteNode();
            }

            if (incompleteNodes.Count > 0)
                System.Windows.Forms.MessageBox.Show($"Segment count of <{incompleteNodes.Count}> was deleted because positions were missing.\nCheck log for details.");
        }

        /// <summary>
        /// Collects empty nodes at any depth. It recurses only into structural children, because
        /// leaves cannot be empty nodes.
        /// </summary>
        private void CheckStructure(SegmentNode node, List<SegmentNode> incompleteNodes)
        {
            // No children, fix this segment by removing it
            if (!node.Children.Any())
            {
                incompleteNodes.Add(node);
            }
            // Check its children
            foreach (Segment child in node.Children)
            {
                SegmentNode snode = child as SegmentNode;
                if (snode != null)
                    CheckStructure(snode, incompleteNodes);
            }
        }

        /// <summary>
        /// Format price as 100,000.23
        /// </summary>
        /// <param name="price"></param>
        /// <returns></returns>
        public static string FormatPrice(double price)
        {
            // For example, 1234567.891 gives 1,234,567.89. The invariant culture keeps the comma
            // and the dot the same on every locale.
            string holder = price.ToString("0,0.00", CultureInfo.InvariantCulture);
            return holder;
        }
    }

    /// <summary>
    /// Hierarchical segment list structure.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay}")]
    public abstract class Segment
	{
		/// <summary>
		/// Joins the Ids of the levels into a path string. Ids that contain a dot therefore cannot
		/// be told apart in lookups.
		/// </summary>
		public static readonly char SegmentSeparator = '.';

        private string DebuggerDisplay { get => $"Type: {this.GetType().Name} Name: {GetIdPrefix()} "; }
        /// <summary>
        /// If this is not the root level segment, its Id is appended to parent Id.
        /// For example: root segment with Id 1, its child element has Id 8, and its child has Id 3, GetIdPrefix() will return 1.8.3.
        /// </summary>
        public string Id { get; private set; }
        /// <summary>
        /// Just converted into a number if Id is a number.
        /// </summary>
        private int _Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; } = "";
        public int LevelIndex { get; set; } = 0;
        public SegmentNode Parent { get; set; } = null;

        /// <summary>
        /// True when Id parses as an int. In that case _Id holds the number used by CompareIdTo.
        /// </summary>
        private bool IsIdNumber = false;


		protected Segment(string id, SegmentNode parent)
		{
			this.Id = id;
			int num;
			// An Id such as 7 sets _Id to 7, while an Id such as 7a leaves _Id at 0 and marks the
			// Id as non-numeric.
			IsIdNumber = int.TryParse(id, out num);
			if (IsIdNumber)
				this._Id = num;

			Parent = parent;
		}

        /// <summary>
        /// Copies the fields but not Parent, so the copy has no parent until its caller attaches
        /// it.
        /// </summary>
        protected Segment(Segment source)
        {
            this.Id = source.Id;
            this._Id = source._Id;
            this.IsIdNumber = source.IsIdNumber;
            this.Title = source.Title;
            this.Description = source.Description;
            this.LevelIndex = source.LevelIndex;
        }

        /// <summary>
        /// Copies the object.
        /// </summary>
        /// <param name="parent">The parent, if the copy will be placed as a child.</param>
        /// <returns></returns>
        public abstract Segment Clone(SegmentNode parent);

        /// <summary>
        /// Walks up the Parent chain by recursion, so its cost grows with the depth of the segment.
        /// </summary>
        public string GetIdPrefix()
        {
            string id = Id;
            if (Parent != null)
                id = Parent.GetIdPrefix() + SegmentSeparator + id;
            return id;
        }

		/// <summary>
		/// Returns a negative, zero or positive value, in the manner of CompareTo.
		/// </summary>
		public int CompareIdTo(Segment s1)// s1 is element in the segments list
		{
			// The comparison is numeric only when both Ids parse as integers. For example, 3 and
			// 10 give a negative result.
			if (this.IsIdNumber)
			{
				int num;
				bool success = int.TryParse(s1.Id, out num);
				if (success)
				{
					return this._Id.CompareTo(num);
				}
			}
			// In mixed or non-numeric cases string comparison applies. For example, 3a compared
			// with 10 is positive, because 3 sorts after 1.
			return this.Id.CompareTo(s1.Id);
		}

        public abstract int GetDepth();

        public abstract double GetTotalPrice();
	}

    public class SegmentData : Segment
    {
		/// <summary>
		/// For example, a quantity of 2 at a unit price of 10 with 19 percent VAT gives 20 before
		/// tax, 3.8 tax and 23.8 in total.
		/// </summary>
		public double TotalPriceNoTax { get => Quantity * UnitPrice; }
        /// <summary>
        /// Double precision value.
        /// </summary>
        public double TotalTax { get => Quantity * UnitPrice * (VatPercent/100.0); }
		public double TotalPrice { get => TotalPriceNoTax + TotalTax; }
        public double Quantity { get; set; } = 0;
        public string UnitOfMeasurement { get; set; } = "";
        public double UnitPrice { get; set; } = 0;
        public double VatPercent { get; set; } = 0;

        public SegmentData(string id, SegmentNode parent) : base(id, parent) { }

        /// <summary>
        /// The copy attaches itself to the given parent through AddChild, so parent must not be
        /// null for a leaf.
        /// </summary>
        public override Segment Clone(SegmentNode parent)
        {
            SegmentData s = new SegmentData(this.Id, parent);
            parent.AddChild(s);

            s.LevelIndex = this.LevelIndex;
            s.Title = this.Title;
            s.Description = this.Description;
            s.Quantity = this.Quantity;
            s.VatPercent = this.VatPercent;
            s.UnitOfMeasurement = this.UnitOfMeasurement;
            s.UnitPrice = this.UnitPrice;

            return s;
        }

        /// <summary>
        /// Builds the full dotted path from the root through the parents and ends with this Id. For
        /// example, parents 1 and 8 with leaf Id 3 give 1.8.3. The leaf must have a Parent, because
        /// the recursion starts from it.
        /// </summary>
        public string GetPositionId()
        {
            StringBuilder b = new StringBuilder();
            CreatePositionRecursive(b, this.Parent);
            b.Append(SegmentSeparator);
            b.Append(this.Id);
            return b.ToString();
        }

        /// <summary>
        /// The recursion reaches the root first, so the Ids are written from the top down, with a
        /// separator after every level except the last.
        /// </summary>
        private void CreatePositionRecursive(StringBuilder b, Segment s)
        {
            if (s.Parent != null)
            {
                CreatePositionRecursive(b, s.Parent);
                b.Append(SegmentSeparator);
            }
            b.Append(s.Id);
        }

        /// <summary>
        /// A leaf's total is its own TotalPrice, including VAT.
        /// </summary>
        public override double GetTotalPrice()
        {
            return TotalPrice;
        }

        public override int GetDepth()
        {
            return 1;
        }
    }


}
