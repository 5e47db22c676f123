/*
 * Holds the pair of curve ids that the adjust-polylines dialog works on. Create opens both ids in
 * a read transaction and throws NotSupportedException unless both are curves. The private
 * constructor forces callers through that check. The id setters are internal so the dialog can
 * swap or replace the ids, and the caller reads them back after the dialog closes.
 */
using Bricscad.ApplicationServices;
using System;
using Teigha.DatabaseServices;

namespace SlopeMarker.ViewModels.SlopeView
{
    public class AdjustPolylinesSource
    {
        public ObjectId LeftId { get; internal set; }
        public ObjectId RightId { get; internal set; }

        private AdjustPolylinesSource()
        {

        }

        public static AdjustPolylinesSource Create(Document doc, ObjectId leftCurveId, ObjectId rightCurveId)
        {
            var model = new AdjustPolylinesSource() { LeftId = leftCurveId, RightId = rightCurveId };
            using (var t = doc.StartTransaction(true))
            {
                var left = t.GetObjectRead<Entity>(leftCurveId, false);
                var right = t.GetObjectRead<Entity>(rightCurveId, false);

                if (left is Curve lc && right is Curve rc)
                {
                    //ok
                }
                else
                {
                    throw new NotSupportedException("AdjustPolylines requires object of type curve!");
                }

            }
            return model;
        }

        public void SwitchLeftRight()
        {
            var t = LeftId;
            LeftId = RightId;
            RightId = t;
        }
    }
}
