using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;

namespace BrameFen.Isybau.NetworkTrees
{
    /// <summary>
    /// 简单树节点，用于对象网络拓扑的父子关系表示。
    /// </summary>
    /// <typeparam name="T">关联的 IsybauObjekt 对象类型。</typeparam>
    public class TreeNode<T> : ITreeNode<T>, IDisposable where T : IObjektChild
    {
        /// <summary>
        /// 父节点（可为 null 表示根）。
        /// </summary>
        public ITreeNode<IObjektChild>? Parent { get; private set; }

        /// <summary>
        /// 当前节点承载的业务对象实体。
        /// </summary>
        public T Item { get; }

        /// <summary>
        /// 子节点集合。
        /// </summary>
        public List<ITreeNode<IObjektChild>> Children { get; } = new();

        /// <summary>
        /// 构造树节点。
        /// </summary>
        /// <param name="parent">父节点引用（连接关系）。</param>
        /// <param name="item">节点业务对象。</param>
        public TreeNode(ITreeNode<IObjektChild>? parent, T item)
        {
            Parent = parent;
            Item = item;
        }

        /// <summary>
        /// Releases only this node's own links: the parent reference is dropped and the child list
        /// emptied, but children are not disposed and the item is kept.
        /// </summary>
        public void Dispose()
        {
            // Parent has a private setter, so after disposal the node reads as a root.
            Parent = null;
            Children.Clear();
        }
    }
}
