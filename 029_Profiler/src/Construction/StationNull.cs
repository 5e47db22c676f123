/*
 * Station on Provider.NullAxis with station id 0, whose constructor fills a NullStationLevel with
 * three fixed three-point level lines at levels 0, 1 and 2 and makes them the crown of the road,
 * the ground level and the humus line.
 */
using System.Collections.Generic;

using Format066Holder;

using Profiler.Drawing;
using Profiler.Enums;

namespace Profiler.Construction
{
    //1 File for 1 axis, not for 1 X file
    //All stations write same axis
    public class StationNull : Station
    {

        public StationNull() : base(new ID(Provider.NullAxis.MyId, 0, "", DisplaySide.MIDDLE),
            Provider.NullAxis) 
        {
            StationLevel = new NullStationLevel();
            StationLevel.AddLevelline(0,new List<Point2D>() { new Point2D(-5,0), new Point2D(0, 0), new Point2D(5,0) },"Test 0");
            // Each Set call takes the level number that was just added.
            SetCrownOfTheRoad(0);
            StationLevel.AddLevelline(1, new List<Point2D>() { new Point2D(-4, 3), new Point2D(0, 3), new Point2D(3, -1) }, "Test 1");
            SetGroundLevel(1);
            StationLevel.AddLevelline(2, new List<Point2D>() { new Point2D(-4, 2), new Point2D(0, 2), new Point2D(3,-2) }, "Test 2");
            SetHumusLine(2);
        }
    }
}
