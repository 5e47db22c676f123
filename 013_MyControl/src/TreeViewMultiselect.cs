/*
 * Keeps its own set of selected nodes, separate from the built-in single selection, and toggles a
 * node in that set on each mouse click unless FixedSelection is on. The public add, remove and
 * clear methods and the click handler all change this set, then invalidate the control so the
 * owner-drawn DrawNode handler repaints. Only leaf nodes in the set get the SelectedBackColor
 * background.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MyControl {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [System.Drawing.ToolboxBitmap(typeof(TreeView))]
    public class TreeViewMultiselect : TreeView {
        /// <summary>
        /// A HashSet, so adding a node twice keeps one entry.
        /// </summary>
        private HashSet<TreeNode> selectedNodes;
        /// <summary>
        /// The node clicked most recently, used only to decide whether a click invalidates the
        /// control.
        /// </summary>
        private TreeNode lastNode = null;
        public Color SelectedBackColor;

        /// <summary>Create a new multi-select tree view.</summary>
        public TreeViewMultiselect() {
            this.FixedSelection = false;

            // Selected nodes are drawn by the control itself so that a custom selection colour can be used
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.DrawNode += new DrawTreeNodeEventHandler(this.treeView_DrawNode);
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.click_NodeMouseClick);
            this.selectedNodes = new HashSet<TreeNode>();

            // This is a plain field, so assigning it later does not repaint by itself.
            this.SelectedBackColor = DefaultSelectedBackColor;
        }

        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e) {
            int x = e.Bounds.X;
            if (x == -1) return;

            int y = e.Bounds.Y;
            int width = e.Bounds.Width;
            int height = e.Bounds.Height+1;

            Brush backgroundBrush;
            // A selected parent node is drawn with the normal BackColor, yet it stays in the set
            // and GetSelectedNodes still returns it.
            if (selectedNodes.Contains(e.Node) && e.Node.Nodes.Count == 0)
                backgroundBrush = new SolidBrush(SelectedBackColor);
            else
                backgroundBrush = new SolidBrush(BackColor);

            e.Graphics.FillRectangle(backgroundBrush, new Rectangle(x, y, width, height));
            backgroundBrush.Dispose();

            Brush textBrush = new SolidBrush(ForeColor);
            Font font = e.Node.NodeFont;
            // Falls back to the control's font when the node has no font of its own.
            if (font == null) font = Font;
            e.Graphics.DrawString(e.Node.Text, font, textBrush, new PointF(x, y));
            textBrush.Dispose();
        }

        /// <summary>Gets the default backcolour.</summary>
        public Color DefaultSelectedBackColor {
            get { return Color.FromArgb(255, 201, 228, 253); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fixed selection is on for multiple nodes,
        /// in fixed normal mode you cannot multiselect nodes.
        /// </summary>
        public bool FixedSelection { get; set; }


        public List<TreeNode> GetSelectedNodes() {
            // Returns a new list, so callers can change it without touching the selection; order
            // follows the HashSet, not the tree.
            return this.selectedNodes.ToList();
        }

        public bool IsNodeSelected(TreeNode node) {
            return this.selectedNodes.Contains(node);
        }

        public void AddSelectedNodes(List<TreeNode> nodes) {
            foreach (TreeNode node in nodes) {
                if (!this.selectedNodes.Contains(node))
                    this.selectedNodes.Add(node);
            }

            // Invalidates once, after the whole batch.
            this.Invalidate();
        }

        public void RemoveSelectedNodes(List<TreeNode> nodes) {
            foreach (TreeNode node in nodes) {
                if (this.selectedNodes.Contains(node))
                    this.selectedNodes.Remove(node);
            }

            this.Invalidate();
        }

        public void ClearSelectedNodes() {
            this.selectedNodes.Clear();
            this.Invalidate();
        }

        private void click_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            // Clicks do nothing while FixedSelection is on, but the add, remove and clear methods
            // still work.
            if (this.FixedSelection) return;
            if (this.selectedNodes.Contains(e.Node)) {
                this.selectedNodes.Remove(e.Node);
            }

            else {
                this.selectedNodes.Add(e.Node);
            }

            // Invalidates on the first click ever, or when the same node is clicked again.
            if (this.lastNode == e.Node || this.lastNode == null) this.Invalidate();
            this.lastNode = e.Node;

            // Trigger the OnAfterSelect Event for the Selected Node to active it
            if (this.SelectedNode == e.Node) this.OnAfterSelect(new TreeViewEventArgs(e.Node));
        }
    }
}
