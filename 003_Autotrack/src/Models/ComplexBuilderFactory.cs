/*
 * Keeps a registry of complex vehicles (a truck and its trailers) grouped by the ComplexBuilder
 * that made them, and builds new ones from a builder's truck and trailer builders. CreateInstance
 * lays out each vehicle from a start point and directions, creates its drawers and axles, records
 * them with an empty per-vehicle list of extra drawers, and registers everything with the
 * DrawManager obtained from myPlugin.DI. The lookup, drawer and delete methods all search the
 * shared builders list. Drawer changes update both the stored per-vehicle lists and the
 * DrawManager, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyUtilities.Geometry;
using Autotrack.Models.Drawing;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders;
using Autotrack.Models.VehicleModels;

namespace Autotrack.Models
{
  public class ComplexBuilderFactory
  {
    /// <summary>
    /// Returns 0 for a builder with no registered group, which is also the case after
    /// DeleteComplexVehicle drops the group of its last vehicle.
    /// </summary>
    public int GetBuilderInstancesCount(ComplexBuilder builder)
    {
      var cvBuilder = builders.FirstOrDefault(x => x.Builder == builder);

      return cvBuilder?.Instances.Count ?? 0;
    }

    public ComplexBuilder GetBuilder(ComplexVehicle vehicle)
    {
      foreach (var builder in builders)
      {
        if (builder.Instances.Exists(x => x.CVehicle.Equals(vehicle)))
          return builder.Builder;
      }

      return null;
    }
    public ComplexBuilder GetBuilder(string name)
    { 
      foreach (var builder in builders)
      {
        if (builder.Builder.Name == name) return builder.Builder;
      }
      return null;
    }

    public ComplexVehicle GetComplexVehicle(string name)
    {
      foreach (var builder in this.builders)
      {
        foreach (var instance in  builder.Instances)
          if (instance.CVehicle.Name == name) return instance.CVehicle;
      }
      return null;
    }

    public IEnumerable<ComplexVehicle> GetBuilderVehicles( ComplexBuilder builder)
    {
      var cvBuilder = builders.FirstOrDefault(x => builder == x.Builder);
      // Gives null, not an empty sequence, when the builder has no group; otherwise a fresh list
      // in creation order.
      return cvBuilder?.Instances.Select(x => x.CVehicle).ToList();
    }
    public ComplexVehicle GetComplexVehicle(Vehicle vehicle)
    {
      foreach (var builder in builders)
      {
        // A vehicle is found through whichever complex vehicle contains it, so a truck or any
        // trailer maps back to its whole set.
        var cvInstance = builder.Instances.FirstOrDefault(x => x.CVehicle.Contains(vehicle));
        if (cvInstance != null) return cvInstance.CVehicle;
      }

      return null;
    }

    public void AddDrawers(ComplexVehicle cv, Vehicle v, params NonVehicleDrawer[] drawer)
    {
      var builder = getSingle(cv);
      // The lookup compares complex vehicles with ==, so cv must be the instance this factory
      // returned.
      if (builder == null  ) throw new NullReferenceException($"Complex vehicle ({cv.Name}) instance of {cv.Count} vehicles was not found!");
      
      // v must be one of the vehicles recorded in CreateInstance; a vehicle from another set
      // throws below.
      var drawerList = builder.OtherDrawers.FirstOrDefault(x=>x.Item1 == v);

      if (drawerList == null) throw new NullReferenceException($"Vehicle in ComplexVehicle ({cv.Name}) was not found!");

      drawerList.Item2.AddRange(drawer);

      var drawManager = myPlugin.DI.Get<DrawManager>();
      // The drawers are registered with the DrawManager under the whole complex vehicle, not under
      // v alone.
      drawManager.AddDrawers(cv, drawer.ToArray());
    }

    public void RemoveNonVehicleDrawer(ComplexVehicle cv, Vehicle v, NonVehicleDrawer drawer)
    {
      var builder= getSingle(cv);
      if (builder == null) throw new NullReferenceException($"Complex vehicle ({cv.Name}) instance of {cv.Count} vehicles was not found!");

      var drawerList = builder.OtherDrawers.FirstOrDefault(x => x.Item1 == v);

      if (drawerList == null) throw new NullReferenceException($"Vehicle in ComplexVehicle ({cv.Name}) was not found!");

      drawerList.Item2.Remove(drawer);
      var drawManger = myPlugin.DI.Get<DrawManager>();
      drawManger.DeleteDrawers(cv, drawer);
    }

    public void RemoveNonVehicleDrawers(ComplexVehicle cv, Vehicle v=null)
    {
      var lst = new List<NonVehicleDrawer>();
      var builder = getSingle(cv);
      if (builder == null) throw new NullReferenceException($"Complex vehicle ({cv.Name}) instance of {cv.Count} vehicles was not found!");

      if (v == null)
      {
        // Drawers are collected before the lists are cleared, since clearing first would leave
        // nothing to pass to DeleteDrawers.
        lst.AddRange(builder.OtherDrawers.SelectMany(x => x.Item2));
        builder.OtherDrawers.ForEach(x => x.Item2.Clear());
      }
      else
      {
        var drawerList = builder.OtherDrawers.FirstOrDefault(x => x.Item1 == v);
        if (drawerList == null) throw new NullReferenceException($"Vehicle in ComplexVehicle ({cv.Name}) was not found!");

        lst.AddRange(drawerList.Item2);
        drawerList.Item2.Clear();
      }

      var drawerManager = myPlugin.DI.Get<DrawManager>();
      drawerManager.DeleteDrawers(cv, lst.ToArray());
    }

    public void DeleteComplexVehicle(ComplexVehicle cv)
    {
      var builderInstance = getSingle(cv);
      if (builderInstance == null) return;
      
      var drawManager= myPlugin.DI.Get<DrawManager>();
      // Drawers are removed from the DrawManager before the registry entry, while the instance is
      // still known to exist.
      drawManager.DeleteDrawers(cv);

      for (int i = 0; i < this.builders.Count; i++)
      {
        var instance = this.builders[i];
        for (int j = 0; j < instance.Instances.Count; j++)
        {
          var inst = instance.Instances[j];
          if (cv == inst.CVehicle)
          {
            instance.Instances.RemoveAt(j);
            break;
          }
        }

        // A group is dropped as soon as its last instance goes, so an empty group is never kept.
        if (instance.Instances.Count == 0)
        {
          this.builders.RemoveAt(i);
          break;
        }
      }
    }

    public ComplexVehicle CreateClone(ComplexVehicle vehicle, ComplexBuilder cb)
    {
      var list = new List<Vector2d>();
      var point = default(Point2d);
      // The first vehicle's front point becomes the start, and each vehicle's direction is kept in
      // order; an empty vehicle gives the default point and no directions, so CreateInstance falls
      // back to the Y axis.
      foreach (var v in vehicle)
      {
        if (list.Count == 0) point = v.Position.FrontPoint;
        list.Add(v.Position.Direction);
      }

      return CreateInstance(cb, point, list.ToArray());
    }

    public ComplexVehicle CreateInstance(ComplexBuilder cb, Point2d initialPosition, params Vector2d[] initialDirection)
    {
      // PrepareCreate runs before TrailerBuilders and the other builder members are read.
      cb.PrepareCreate();

      int numberOfTrailerBuilders = cb.TrailerBuilders.Sum(x => x.NumberOfBuilders);
      var dir = initialDirection.ToList();
      var initV = initialDirection.Any() ? initialDirection[0] : Vector2d.YAxis;
      // Pads with NumberOfBuilders-sum plus one copies of the first direction, so every builder
      // still gets a direction when too few are given; e.g. no directions and a single builder
      // counting 2 give three Y-axis vectors.
      dir.AddRange(Enumerable.Repeat(initV, numberOfTrailerBuilders + 1));
      dir = dir.Select(x => x.GetUnitVector()).ToList();
      var trailers = new List<(TrailerBuilderBase, Vector2d)>{new (new TrailerBuilder(), Vector2d.YAxis)};
      trailers.Clear();
      var iterator = dir.GetEnumerator();
      // The first MoveNext lands on dir[0], the truck's direction, so trailers start from the
      // second entry.
      iterator.MoveNext();
      for (int i = 0; i < cb.TrailerBuilders.Count; i++)
      {
        iterator.MoveNext();
        var tb = cb.TrailerBuilders[i];
        // A multi builder takes two directions: its AdditionalBuilder is placed first with one,
        // then the builder itself with the next.
        if (tb is IMultiTrailerBuilder multiB)
        {
          trailers.Add((multiB.AdditionalBuilder,iterator.Current));
          iterator.MoveNext();
        }

        trailers.Add((tb, iterator.Current));
      }

      //create Truck
      var dimensions = cb.TruckBuilder.Dimensions.Clone();
      var pos = cb.TruckBuilder.CreatePosition(dimensions, dir[0], initialPosition);
      var geo = cb.TruckBuilder.GetGeometry();
      var veh = cb.TruckBuilder.CreateVehicle(geo, pos);

      //create trailers
      var dir1 = dir[0];
      // The truck's hitch point lies WheelBase minus RearAttachDistance behind its front point;
      // with 5 and 1 that is 4 units back along the direction.
      var lastPoint = initialPosition.Add(dir1 * (-dimensions.WheelBase + dimensions.RearAttachDistance));
      var vehicles = new List<Vehicle>();
      for (int i = 0; i < trailers.Count; i++)
      {
        var (tb, diir) = trailers[i];
        dir1 = diir;
        dimensions = tb.Dimensions.Clone();
        pos = tb.CreatePosition(dimensions, dir1, lastPoint);
        geo = tb.GetGeometry();
        var v =tb.CreateVehicle(geo, pos);
        vehicles.Add(v);
        // Each trailer's own hitch becomes the next attach point, measured along the direction its
        // created position actually has.
        lastPoint = lastPoint.Add(pos.Direction * (-(dimensions.WheelBase - dimensions.RearAttachDistance)));
      }


      //create complex
      var cVeh = new List<Vehicle>{veh};
      cVeh.AddRange(vehicles);
      var final = new ComplexVehicle(cVeh);
      final.Name = cb.Name;

      // create drawers
      var cvd = new ComplexBuilderFactory.ComplexVehicleInstance(){CVehicle=final};
      var lst2 = new List<VehicleDrawer>();
      // The flag tells the drawer whether something is attached behind; the truck has no vehicle
      // in front, hence null.
      var tvd = cb.TruckBuilder.CreateDrawer(veh,cb.TrailerBuilders.Any(), null);

      var truckDimensions = (Dimensions)veh.Dimensions;
      AddFrontAxles(tvd, cb.TruckBuilder.FrontAxlesCount, truckDimensions);
      AddRearAxles(tvd,cb.TruckBuilder.RearAxles, truckDimensions);
      cvd.Drawers.Add(new (veh, new List<VehicleDrawer>{tvd}));
      cvd.OtherDrawers.Add(new (veh, new List<NonVehicleDrawer>()));
      lst2.Add(tvd);

      for (int i = 0; i < trailers.Count; i++)
      {
        var tb = trailers[i].Item1;

        var vv = vehicles[i];
        // A trailer is marked as pulling only if another trailer follows it, and is linked to the
        // truck or the previous trailer.
        tvd = tb.CreateDrawer(vv, i+1<trailers.Count, i==0?veh:vehicles[i-1]);
        AddRearAxles(tvd,tb.RearAxles, (Dimensions)vv.Dimensions);
        cvd.Drawers.Add(new(vv, new List<VehicleDrawer>{tvd}));
        cvd.OtherDrawers.Add(new(vv, new List<NonVehicleDrawer>()));
        lst2.Add(tvd);
      }

      //add drawers and color
      var builder = builders.FirstOrDefault(x => x.Builder==cb);
      if (builder == null)
      {
        builder = new ComplexBuilderVehicles(cb);
        builders.Add(builder);
      }

      builder.Instances.Add(cvd);

      var dManager = myPlugin.DI.Get<DrawManager>();
      // lst2 holds one drawer per vehicle in the same order as final, which the colour loop below
      // relies on.
      dManager.AddDrawers(final, lst2);

      var fz = myPlugin.DI.Get<GlobalSettings>();
      if (fz.FillType != VehicleFillType.None)
      {
        for (int j = 0; j < final.Count; j++)
        {
          // The colour is chosen per call, so IsMarkVehicle only affects vehicles created while it
          // is set.
          var col = IsMarkVehicle ? fz.ColorSettings.Mark : fz.ColorSettings.Vehicle;
          lst2[j].AssignColor(col, j, final.Count);
        }
      }

      return final;
    }

    private ComplexVehicleInstance getSingle(ComplexVehicle cv)
    {
      foreach (var builderVehicles in builders)
      {
        var match = builderVehicles.Instances.FirstOrDefault(y => cv == y.CVehicle);
        if (match != null)
          return match;
      }

      return null;
    }

    private static void AddRearAxles(VehicleDrawer drawer, IReadOnlyList<RearAxleType> rearAxles, Dimensions dimension)
    {
      var axlePositions = AxleOffset(rearAxles.Count, dimension.RearTireLength);
      for (var i = 0; i < axlePositions.Length; i++)
      {
        // Each axle type picks the drawer call; DoubleWheel and SingleWheel differ only in the
        // flag passed.
        switch (rearAxles[i])
        {
          case RearAxleType.SingleWheel:
            drawer.AddRearAxle(axlePositions[i], false);
            break;
          case RearAxleType.SingleWheelSteerable:
            drawer.AddRearAxleSteerable(axlePositions[i]);
            break;
          case RearAxleType.DoubleWheel:
            drawer.AddRearAxle(axlePositions[i], true);
            break;
        }
      }
    }
    /// <summary>
    /// When true, new vehicles take the mark colour instead of the vehicle colour.
    /// </summary>
    public bool IsMarkVehicle { get; set; } = false;

    private static void AddFrontAxles(VehicleDrawer drawer, int axleCount, Dimensions dimensions)
    {
      var axlePositions = AxleOffset(axleCount, dimensions.FrontTireLength);
      for (var i = 0; i < axlePositions.Length; i++) drawer.AddFrontAxle(axlePositions[i]);
    }

    /// <summary>
    /// Shared registry read and written by every public method; a group is created on first use of
    /// its builder.
    /// </summary>
    private List<ComplexBuilderVehicles> builders { get; } = new List<ComplexBuilderVehicles>();


    /// <summary>
    /// Returns axle offsets centred on zero and spaced by 1.3 × wheelLength, largest first; counts
    /// below 1 give one axle at 0. E.g. wheelLength 1: four axles give 1.95, 0.65, -0.65, -1.95,
    /// three give 1.3, 0, -1.3.
    /// </summary>
    public static double[] AxleOffset(int numberOfAxles, double wheelLength) 
    {
      var tireLengthGap = wheelLength * .3;
      numberOfAxles = numberOfAxles < 1 ? 1 : numberOfAxles;
      var offset = new double[numberOfAxles];
      switch (numberOfAxles % 2)
      {
        case 0:
          var portion = 0.5;
          var step = 1;
          var center = wheelLength+ tireLengthGap;
          var idx = numberOfAxles / 2;

          idx--;
          for (;idx >=0;idx--)
          {
            offset[idx] = center*portion;
            portion += step;
          }

          break;
        case 1:
          var idx2 = (numberOfAxles - 1) / 2;
          var portion2 = 1;
          var step2 = 1;

          offset[idx2] = 0;
          var center2 = wheelLength+ tireLengthGap;

          idx2--;
          for (;idx2 >=0;idx2--)
          {
            offset[idx2] = center2*portion2;
            portion2 +=step2;
          }

          break;
      }

      // Only the first half is filled above; this mirrors it with negated values into the second
      // half.
      for (int idx = 0, j = numberOfAxles - 1; idx < j; idx++, j--)
        offset[j] = -offset[idx];
      
      return offset;
    }

    #region Nested Classes

    /// <summary>
    /// Drawers and OtherDrawers hold one entry per vehicle, truck first, each keyed by the vehicle
    /// reference.
    /// </summary>
    private class ComplexVehicleInstance
    {
      public ComplexVehicle CVehicle { get; set; }
      public List<Tuple<Vehicle, List<VehicleDrawer>>> Drawers { get; } = new ();
      public List<Tuple<Vehicle, List<NonVehicleDrawer>>> OtherDrawers { get; } =new List<Tuple<Vehicle, List<NonVehicleDrawer>>>(); 
    }

    /// <summary>
    /// Groups all complex vehicles made from one builder.
    /// </summary>
    private class ComplexBuilderVehicles
    {
      public ComplexBuilder Builder { get; set; }
      public List<ComplexVehicleInstance> Instances { get; }

      public ComplexBuilderVehicles(ComplexBuilder builder)
      {
        Builder = builder;
        Instances = new List<ComplexVehicleInstance>();
      }
    }

    #endregion
  }
}
