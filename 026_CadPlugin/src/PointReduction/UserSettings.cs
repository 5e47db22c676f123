/*
 * User choices for a reduction run: the height threshold and the ordered cell lengths, one per
 * pass, each with an optional offset.
 */
namespace CadPlugin.PointReduction
{
    internal class UserSettings
    {
        public double HeightDelta { get; set; }
        public List<PointsTableCellSettings> FieldLength { get; private set; } = new List<PointsTableCellSettings>();
        public string GetCommaDelimitedLengths() {
            return string.Join(",", FieldLength.Select(x => x.CellLength.ToString() + (x.ApplyOffset ? "(o)" : "")));
        }
    }
}
