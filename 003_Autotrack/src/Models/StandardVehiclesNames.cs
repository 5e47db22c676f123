/*
 * Defines the German display names of the standard vehicle types as string constants, with Name as
 * an alias for String.
 */
using System;

namespace Autotrack.Models
{
    using Name = String;


    public class StandardVehiclesNames
    {
        public const Name Car = "Personenkraftwagen";
        public const Name Van = "Transporter";
        public const Name Bus1 = "Reisebus - 1";
        public const Name Bus2 = "Reisebus - 2";
        public const Name BusDouble = "Gelenkbus";
        public const Name TruckSmall = "LKW - 1";
        public const Name TruckBig = "LKW - 2";
        public const Name TruckTrailer = "Lastzug LKS";
        public const Name TruckLongTrailer = "Sattelzug";
        public const Name Garbage1 = "Müllfahrzeug - 1";
        public const Name Garbage2 = "Müllfahrzeug - 2";
        public const Name Garbage3 = "Müllfahrzeug - 3";

    }
}
