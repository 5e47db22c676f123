/*
 * Holds axes keyed by Id in a SortedDictionary, so GetAllAxes returns a new list in ascending Id
 * order, and AddAxis throws rather than accept a second axis with an Id already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Format066Holder
{
    public class AxesHolder
    {
        public int CrownOfTheRoad; //KKS
        public int GroundLevel; //KPT1F
        public int HumusLine; //KSO

        private SortedDictionary<int, Axis066> axes = new SortedDictionary<int, Axis066>(); 

        public void AddAxis(Axis066 axis)
        {
            if (axes.ContainsKey(axis.Id))
                throw new Exception();
            axes.Add(axis.Id, axis);
        }

        public List<Axis066> GetAllAxes()
        {
            return axes.Values.ToList<Axis066>();
        }

        /// <summary>
        /// Removes whatever axis is stored under this axis's Id, even if it is a different
        /// instance; an unknown Id is ignored.
        /// </summary>
        public void RemoveAxis(Axis066 axis)
        {
            if (axes.ContainsKey(axis.Id))
                axes.Remove(axis.Id);
        }
    }
}
