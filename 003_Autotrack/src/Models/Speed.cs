/*
 * Holds a speed in both m/s and km/h, converting with the factor 3.6; e.g. 10 m/s is stored as 36
 * km/h.
 */
using System;
using System.Runtime;

namespace Autotrack.Models
{
    public struct Speed
    {
        public double SpeedMS { get; private set; }
        public double SpeedKMH { get; private set; }

        /// <summary>
        /// Counts as moving at 1 km/h or more in either direction.
        /// </summary>
        public bool IsMoving => Math.Abs(SpeedKMH) >= 1;

        public Speed(double speed, SpeedUnit unit = SpeedUnit.MS)
        {
            SpeedMS = 0.0;
            SpeedKMH = 0.0;
            // An unknown unit leaves both values at zero.
            switch (unit)
            {
                case SpeedUnit.MS:
                    SpeedMS = speed;
                    SpeedKMH = speed * 3.6;
                    break;
                case SpeedUnit.Kmh:
                    SpeedKMH = speed;
                    SpeedMS = speed / 3.6;
                    break;
            }
        }
    }
}
