/*
 * Lets the user pick a road axis through a COM wrapper disposed afterwards; it returns the axis
 * index, or null when the pick throws.
 */
using BrameFen.CADModels.LSection;
using System;

namespace BrameFen.CADModels.Axis
{
    public class SelectAxis
    {
        public static int? GetAxisIndex()
        {
            using (var wrapper = LSCOMWrapper.CreateWrapper())
            {
                try
                {
                    return wrapper.Dwg.PickRoadAxis();
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
    }
}
