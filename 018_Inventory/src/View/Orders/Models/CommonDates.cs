/*
 * Holds four settable dates that default to the shared static Birthday123cad value, except
 * Abnahmedatum, which defaults to ten years after it.
 */
using System;

namespace Inventory.View.Orders.Models
{

    public class CommonDates
    {
        public static DateTime Birthday123cad = new DateTime(2002, 04, 01);
        public DateTime Ausfuehrungsbeginn { get; set; } = Birthday123cad;
        public DateTime Ausfuehrungsende { get; set; } = Birthday123cad;
        public DateTime Abnahmedatum { get; set; } = Birthday123cad.AddYears(10);
        public DateTime Gewaehrleistungsende { get; set; } = Birthday123cad;
    }
}
