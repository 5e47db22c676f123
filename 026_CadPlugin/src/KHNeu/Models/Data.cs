/*
 * Abstract base for element data: stores a diameter and derives the radius as half of it.
 */
namespace CadPlugin.KHNeu.Models
{
    public abstract class Data
    {
        public double Diameter { get; set; }
        public double Radius { get => Diameter / 2d; }

        protected Data() { }

    }
}
