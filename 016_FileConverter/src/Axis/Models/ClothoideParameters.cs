/*
 * Holds a clothoide's length, parameter, sweep angle and two end radii, where each radius is kept
 * together with a flag that marks it as infinite.
 */
using FileConverter.Axis.Models;
using System;

namespace FileConverter.Axis.Models
{
    internal class ClothoideParameters
    {
        public Double L { get; set; }
        public Double A { get; set; }

        public double StartRadius { get; private set; }
        public double EndRadius { get; private set; }

        public bool IsStartRadiusInfinity { get; private set; }
        public bool IsEndRadiusInfiniti { get; private set; }

        public double Theta { get; set; }

        /// <summary>
        /// The flag is stored beside the value rather than replacing it, so StartRadius keeps
        /// whatever number was passed even when the radius is marked infinite.
        /// </summary>
        public void SetStartRadius(double radius, bool isInfinity = false)
        {
            IsStartRadiusInfinity = isInfinity;
            StartRadius = radius;
        }

        public void SetEndRadius(double radius, bool isInfinity = false)
        {
            IsEndRadiusInfiniti = isInfinity;
            EndRadius = radius;
        }
    }
}
