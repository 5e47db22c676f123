/*
 * Drives TreeViewMultiselect through simulated left clicks and its selection API. Clicks toggle a
 * node in and out of the selection. With FixedSelection set, clicks change nothing, but
 * AddSelectedNodes, RemoveSelectedNodes and ClearSelectedNodes still act.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MyControl;
using Xunit;

namespace Tests.MyControl
{
    public class TreeViewMultiselectTests
    {
        class Tree : TreeViewMultiselect
        {
            /// <summary>
            /// Raises the protected click handler directly with a single left click at (0,0), with
            /// no window or mouse involved.
            /// </summary>
            public void Click(TreeNode n) { OnNodeMouseClick(new TreeNodeMouseClickEventArgs(n, MouseButtons.Left, 1, 0, 0)); }
        }

        [Fact]
        public void ClicksToggleNodesAndFixedSelectionLeavesOnlyCodeChanges()
        {
            var tree = new Tree();
            TreeNode a = tree.Nodes.Add("a"), b = tree.Nodes.Add("b");
            tree.Click(a);
            tree.Click(b);
            Assert.Equal(2, tree.GetSelectedNodes().Count);
            tree.Click(a);
            Assert.False(tree.IsNodeSelected(a));
            Assert.True(tree.IsNodeSelected(b));

            tree.FixedSelection = true;
            tree.Click(a);
            Assert.False(tree.IsNodeSelected(a));
            tree.AddSelectedNodes(new List<TreeNode> { a, a });
            tree.RemoveSelectedNodes(new List<TreeNode> { b });
            // Node a was added twice but must appear once, and b is gone.
            Assert.Equal(new[] { a }, tree.GetSelectedNodes());
            tree.ClearSelectedNodes();
            Assert.Empty(tree.GetSelectedNodes());
        }
    }
}
