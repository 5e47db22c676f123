/*
 * A disposable source of events that fire when an entity is highlighted or unhighlighted.
 */
using System;
using Teigha.DatabaseServices;

namespace _draviTix
{
    public interface IHighlightManager : IDisposable
    {
        event Action<HighlightEventArgs> Highlighted;
        event Action<ObjectId> Unhighlighted;
    }
}
