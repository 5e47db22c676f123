/*
 * Node of a tree over IObjektChild items, disposable. T is covariant, so a node with a more
 * specific item type also serves as ITreeNode<IObjektChild>, the type used for Parent and
 * Children.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using System;
using System.Collections.Generic;

#nullable enable
namespace BrameFen.Isybau.NetworkTrees
{
    public interface ITreeNode<out T> : IDisposable where T: IObjektChild
    {
        /// <summary>
        /// Nullable, so a node may have no parent.
        /// </summary>
        ITreeNode<IObjektChild>? Parent { get; }
        T Item { get; }
        List<ITreeNode<IObjektChild>> Children { get; }
    }
}
