/*
 * Draws a manhole as three circles: one at the SMP center, one at the DMP center, and a
 * cone-bottom circle at the SMP center raised by TotalDepth minus ConeDepth along Z. Refresh opens
 * the circles that exist, creates the missing ones, tags all three with the network and shaft ids
 * through XData, and then sets centers, colors and diameters before committing. After the commit
 * it records the ids. SetFromExisting can seed the ids from circles already in the drawing.
 */
using Bricscad.ApplicationServices;
using MyLog;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.SewageElements;
using System;
using System.Linq;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.Layouts.Layout3ds
{
  class ShaftEntityLayout3d : ShaftEntity
  {
    /// <summary>
    /// All three circle ids must be set for the manhole to count as drawn. If only some are set,
    /// DeleteFromDrawing erases those that are set and Refresh creates only the missing circles.
    /// </summary>
    public bool IsDrawn => CircleSMP != ObjectId.Null && CircleDMP != ObjectId.Null && CircleConeBottom !=ObjectId.Null;
    public ObjectId CircleSMP { get; private set; } = ObjectId.Null;
    public ObjectId CircleDMP { get; private set; } = ObjectId.Null;
    public ObjectId CircleConeBottom { get; private set; } = ObjectId.Null;
    public ShaftEntityLayout3d(int shaftId,LayoutHelper helper) : base(shaftId, helper)
    {
    }

    /// <summary>
    /// The SMP and DMP ids are required, but the cone-bottom id may be null. With a null cone id
    /// IsDrawn stays false, so a later Refresh creates only the missing cone-bottom circle.
    /// </summary>
    public void SetFromExisting(ObjectId smpId, ObjectId dmpId, ObjectId coneBottom)
    {
      if (smpId == ObjectId.Null || dmpId == ObjectId.Null) throw new MyExceptions.NotSupportedException("Both Smp and Dmp circles must be set!");
      DeleteFromDrawing();
      CircleSMP = smpId;
      CircleDMP = dmpId;
      CircleConeBottom = coneBottom;
    }

    public override void DeleteFromDrawing()
    {
      // Nothing to erase when all three ids are null.
      if (CircleSMP == ObjectId.Null && CircleDMP == ObjectId.Null && CircleConeBottom == ObjectId.Null) return;
      // Null ids are filtered out, so only circles that are actually set get erased.
      Helper.Doc.Erase(new[] { CircleSMP, CircleDMP, CircleConeBottom }.Where(id => id != ObjectId.Null).ToArray());
      CircleSMP = ObjectId.Null;
      CircleDMP = ObjectId.Null;
      CircleConeBottom = ObjectId.Null;
    }
    private void refresh(Circle cSmp, Circle cDmp, Circle cCone, Shaft sh)
    {
      // With a null shaft the circles are left untouched.
      if (sh == null) return;
      cSmp.Center = CADGraphicsConverter.ToCADPoint(sh.CenterSMP);
      cDmp.Center = CADGraphicsConverter.ToCADPoint(sh.CenterDMP);
      // Example: SMP center at Z 100, TotalDepth 3 and ConeDepth 0.6 place the cone-bottom circle
      // at Z 102.4.
      cCone.Center = CADGraphicsConverter.ToCADPoint(sh.CenterSMP.Add(new MyUtilities.Geometry.Vector3d(0, 0, sh.TotalDepth - sh.ConeDepth)));
      cSmp.Color = Helper.GetColor(sh);
      cDmp.Color = Helper.GetColor(sh);
      cCone.Color = Helper.GetColor(sh);
      // A diameter within 1e-05 of zero is replaced by 0.0001 on the Shaft object itself, so the
      // changed value stays in the model, and a warning is logged.
      if (DoubleHelper.AreEqual(0d, sh.Diameter, 1e-05))
      {
        sh.Diameter = 0.0001;
        MyTraceSource.Warning($"Shaft {ShaftId} has diameter of 0.0, and is corrected to 0.0001");
      }
      cSmp.Diameter = sh.Diameter;
      // A zero cover diameter is replaced by 0.0001 only on the circle, and the Shaft's
      // DiameterCover is left as it is.
      cDmp.Diameter = DoubleHelper.AreEqual(0d, sh.DiameterCover, 1e-05) ? 0.0001 : sh.DiameterCover;
      // The cone-bottom circle uses the shaft diameter, not the cover diameter.
      cCone.Diameter = sh.Diameter;
    }
    public override void Refresh(Shaft s)
    {
      var db = Helper.Doc.Database;
      using (var tr = Helper.Doc.StartTransaction())
      {
        Circle cSmp=null!, cDmp=null!, cCone = null!;
        if (!IsDrawn)
        {
          // In a partly drawn state each circle is opened if its id is set and created otherwise,
          // and the XData is saved on all three, including the reused ones.
          cSmp = CircleSMP != ObjectId.Null ? tr.GetObjectWrite<Circle>(CircleSMP) : tr.CreateEntity<Circle>(Helper.LayerName);
          cDmp = CircleDMP != ObjectId.Null ? tr.GetObjectWrite<Circle>(CircleDMP) : tr.CreateEntity<Circle>(Helper.LayerName);
          cCone = CircleConeBottom != ObjectId.Null ? tr.GetObjectWrite<Circle>(CircleConeBottom) : tr.CreateEntity<Circle>(Helper.LayerName);
          NetworkEntityData netData = new NetworkEntityData(Helper.NetworkId, s.Id);
          Helper.XData.SaveData(tr, cSmp,netData);
          Helper.XData.SaveData(tr, cDmp,netData);
          Helper.XData.SaveData(tr, cCone,netData);
        }
        else
        {
          cSmp = tr.GetObjectWrite<Circle>(CircleSMP);
          cDmp = tr.GetObjectWrite<Circle>(CircleDMP);
          cCone = tr.GetObjectWrite<Circle>(CircleConeBottom);
        }
        refresh(cSmp,cDmp,cCone, s);
        tr.Commit();
        // The ids are stored after the commit, which also records the ids of any circles created
        // in this call.
        CircleSMP = cSmp.ObjectId;
        CircleDMP = cDmp.ObjectId;
        CircleConeBottom = cCone.ObjectId;
      }
    }

    public override void RefreshColors(Shaft s)
    {
      if (!IsDrawn) return;
      using (var tr = Helper.Doc.StartTransaction())
      {
        // Opened as Entity because only the color changes.
        Entity cSmp = tr.GetObjectWrite<Entity>(CircleSMP);
        Entity cDmp = tr.GetObjectWrite<Entity>(CircleDMP);
        Entity cCone = tr.GetObjectWrite<Entity>(CircleConeBottom);
        cSmp.Color = Helper.GetColor(s);
        cDmp.Color = Helper.GetColor(s);
        cCone.Color = Helper.GetColor(s);
        tr.Commit();
      }
    }

    public override ElementEntities GetEntities(int id)
    {
      ElementEntities entitiesToChangeColor = new ElementEntities();
      if (IsDrawn)
      {
        {
          entitiesToChangeColor.Entities.Add(CircleSMP);
          entitiesToChangeColor.Entities.Add(CircleDMP);
          entitiesToChangeColor.Entities.Add(CircleConeBottom);
        }
      }
      return entitiesToChangeColor;
    }
  }
}
