/*
 * Draws a shaft in plan as two circles, one at its SMP centre sized by the shaft diameter and one
 * at its DMP centre sized by the cover diameter. Refresh creates or opens both circles in one
 * transaction, refresh sets centres, colour and sizes, and the ids are recorded after commit. Both
 * ids are set and cleared together, and the shaft counts as drawn only when both are set.
 */
using _TALNORIOAttributes;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyUtilities.Geometry;
using BrameFen.CADModels.Labels;
using BrameFen.SewageElements;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Database = Teigha.DatabaseServices.Database;

namespace BrameFen.CADModels.Layouts.Layout2ds
{
    internal class ShaftEntityLayout2d: BrameFen.CADModels.Layouts.Entities.ShaftEntity
    {
        public bool IsDrawn => CircleSMP != ObjectId.Null && CircleDMP != ObjectId.Null;

        public ObjectId CircleSMP { get; private set; } = ObjectId.Null;
        public ObjectId CircleDMP { get; private set; } = ObjectId.Null;

        public ShaftEntityLayout2d(int shaftId, LayoutHelper helper) : base(shaftId, helper)
        {

        }

        public void SetFromExisting(ObjectId smpId, ObjectId dmpId)
        {
            // Adopting only one circle would break the paired state, so both ids are required, and
            // the current circles are erased first.
            if (smpId == ObjectId.Null || dmpId == ObjectId.Null) throw new MyExceptions.NotSupportedException("Both Smp and Dmp circles must be set!", null);

            DeleteFromDrawing();

            CircleSMP = smpId;
            CircleDMP = dmpId;
        }

        public override void DeleteFromDrawing()
        {
            if (!IsDrawn) return;

            Helper.Doc.Erase(CircleSMP, CircleDMP);

            CircleSMP = ObjectId.Null;
            CircleDMP = ObjectId.Null;
        }

        private void refresh(Circle cSmp, Circle cDmp, Shaft sh)
        {
            if (sh == null) return;

            // Centres are flattened to height 0.
            cSmp.Center = CADGraphicsConverter.ToCADPoint(sh.CenterSMP).GetWithHeight(0);
            cDmp.Center= CADGraphicsConverter.ToCADPoint(sh.CenterDMP).GetWithHeight(0);

            cSmp.Color = Helper.GetColor(sh);
            cDmp.Color = Helper.GetColor(sh);

            // Diameters within 0.00001 of zero count as zero; the shaft's own diameter is then set
            // to 0.0001 in the model and a warning is logged, and since 0.0001 lies outside that
            // tolerance, the next refresh passes without a warning.
            if (DoubleHelper.AreEqual(0.0, sh.Diameter, .00001))
            {
                sh.Diameter = 0.0001;
                MyLog.MyTraceSource.Warning($"Shaft {ShaftId} has diameter of 0.0, and is corrected to 0.0001");
            }
            cSmp.Diameter = sh.Diameter;

            // A zero cover diameter is drawn as 0.0001, without changing the model.
            cDmp.Diameter = DoubleHelper.AreEqual(0.0, sh.DiameterCover, .00001) ? 0.0001 : sh.DiameterCover;
        }

        public override void Refresh(Shaft sh)
        {
            Database db = Helper.Doc.Database;

            using TransactionWrapper tw = Helper.Doc.StartTransaction();

            Circle cSmp;
            Circle cDmp;
            if (!IsDrawn)
            {
                // New circles are tagged in XData with the network and shaft ids; refresh then
                // sets their centres and diameters.
                cSmp = tw.CreateEntity<Circle>(Helper.LayerName);
                cDmp = tw.CreateEntity<Circle>(Helper.LayerName);

                NetworkEntityData data = new NetworkEntityData(Helper.NetworkId, ShaftId);
                Helper.XData.SaveData(tw, cSmp, data);
                Helper.XData.SaveData(tw, cDmp, data);
            }
            else 
            {
                cSmp = tw.GetObjectWrite<Circle>(CircleSMP);
                cDmp = tw.GetObjectWrite<Circle>(CircleDMP);
            }

            refresh(cSmp, cDmp, sh);

            tw.Commit();

            // Ids are recorded only after commit, so until this point IsDrawn still reports the
            // earlier state.
            CircleSMP = cSmp.ObjectId;
            CircleDMP = cDmp.ObjectId;
        }

        public override void RefreshColors(Shaft s)
        {
            if (!IsDrawn) return;

            using TransactionWrapper tw = Helper.Doc.StartTransaction();

            // Opened as Entity because only the colour changes.
            Entity cSmp = tw.GetObjectWrite<Entity>(CircleSMP);
            Entity cDmp = tw.GetObjectWrite<Entity>(CircleDMP);

            cSmp.Color = Helper.GetColor(s);
            cDmp.Color = Helper.GetColor(s);

            tw.Commit();
        }

        public override ElementEntities GetEntities(int id)
        {
            ElementEntities e = new ElementEntities();
            if (IsDrawn)
            {
                e.Entities.Add(CircleSMP);
                e.Entities.Add(CircleDMP);
            }
            return e;
        }
    }
}
