/*
 * Reorders entities in the model-space draw order table, and each method runs in its own
 * transaction that it opens on the document and commits at the end. MoveToBottom and MoveToTop
 * move a single set of ids. OrderFromTop and Order take groups listed from top to bottom. They put
 * the first group on top, then place each later group directly below the first id of the group
 * before it.
 */
using Bricscad.ApplicationServices;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace _draviTix.CADHelpers
{
    class DrawOrderHelper
    {
        public static void MoveToBottom(Document doc, IEnumerable<ObjectId> id)
        {
            using var tw = doc.StartTransaction();
            // The model space draw order table is opened for write so that the move calls can
            // change it.
            DrawOrderTable table = tw.GetObjectWrite<DrawOrderTable>(tw.MS.DrawOrderTableId);
            ObjectIdCollection ids = new ObjectIdCollection(id.ToArray());
            table.MoveToBottom(ids);
            tw.Commit();
        }

        public static void MoveToTop(Document doc, IEnumerable<ObjectId> id)
        {
            using var tw = doc.StartTransaction();
            DrawOrderTable table = tw.GetObjectWrite<DrawOrderTable>(tw.MS.DrawOrderTableId);
            ObjectIdCollection ids = new ObjectIdCollection(id.ToArray());
            table.MoveToTop(ids);
            tw.Commit();
        }

        /// <summary>
        /// Example: for groups [A,B], [C], [D], A and B go to the top, C goes just below A, and D
        /// goes just below C.
        /// </summary>
        public static void OrderFromTop(Document doc, List<IEnumerable<ObjectId>> topDownOrder)
        {
            if (!topDownOrder.Any()) return;
            // Empty groups are dropped here because First() further down would throw on an empty
            // group.
            topDownOrder = topDownOrder.Where(x => x.Any()).ToList();
            using var tw = doc.StartTransaction();
            DrawOrderTable table = tw.GetObjectWrite<DrawOrderTable>(tw.MS.DrawOrderTableId);
            ObjectId previousFirstObject = ObjectId.Null;
            for (int i = 0; i < topDownOrder.Count; i++)
            {
                var current = topDownOrder[i];
                if (i == 0)
                    table.MoveToTop(new ObjectIdCollection(current.ToArray()));
                else table.MoveBelow(new ObjectIdCollection(current.ToArray()), previousFirstObject);
                previousFirstObject = current.First();
            }
            tw.Commit();
        }

        public static void Order(Document doc, params IEnumerable<ObjectId>[] topDownOrder)
        {
            // Filtering comes before the length check, so input made only of empty groups returns
            // without opening a transaction.
            topDownOrder = topDownOrder.Where(x => x.Any()).ToArray();
            if (topDownOrder.Length == 0) return;
            using var tw = doc.StartTransaction();
            DrawOrderTable table = tw.GetObjectWrite<DrawOrderTable>(tw.MS.DrawOrderTableId);
            // Each group is turned into an array once, so it is enumerated only once and
            // current[0] is the same id that was passed to the move.
            var list = topDownOrder.Select(x => x.ToArray()).ToList();
            table.MoveToTop(new ObjectIdCollection(list[0]));
            ObjectId previousFirstObject = ObjectId.Null;
            for (int i = 0; i < list.Count; i++)
            {
                var current = list[i];
                if (i == 0)
                    table.MoveToTop(new ObjectIdCollection(current));
                else 
                    table.MoveBelow(new ObjectIdCollection(current), previousFirstObject);          
                previousFirstObject = current[0];
            }
            tw.Commit();
        }
    }
}
