/*
 * Event data for DisplaySelectionManager's Highlighted handler: the id of the entity whose
 * highlight changed and whether it is now highlighted.
 */
using System;
using Teigha.DatabaseServices;

namespace _draviTix
{
    public class HighlightEventArgs : EventArgs
    {
        public ObjectId SourceObjectId { get; set; }
        public bool IsHighlighted { get; set; }
        public HighlightEventArgs(ObjectId sourceObjectId, bool isHighlighted)
        {
            SourceObjectId = sourceObjectId;
            IsHighlighted = isHighlighted;
        }
    }
}
