using Teigha.Geometry;

namespace Klotoida
{
    /// <summary>
    /// KlotoidaCalculation bound to its line and circle: A from R and the shift deltaR, the start
    /// and end points of the clothoid, and its drawing.
    /// </summary>
    class ClothoidCalculationNew : KlotoidaCalculation
    {
        private readonly Utility.LineInfo line;
        private readonly CircularArc2d circle;

        /// <summary>Tangent angle at the end of the clothoid, L/(2R), in radians.</summary>
        public double _Tau => L / (2 * R);

        public ClothoidCalculationNew(double R, double deltaR, Utility.LineInfo line, CircularArc2d circle) : base(R, deltaR)
        {
            this.line = line;
            this.circle = circle;
        }

        public double ClothoidParametar() => KlothoidParametarByHalfInterval();

        public void CalculateClotPoints() => CalculateKlotPoints(line, circle);

        public void Draw() => Draw(line, circle);
    }
}
