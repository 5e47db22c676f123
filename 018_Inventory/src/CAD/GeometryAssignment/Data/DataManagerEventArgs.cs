/*
 * Carries the prepared pipes and shafts, plus a flag, false by default, that the two-argument
 * CreateGeometry checks first.
 */
namespace Inventory.CAD.GeometryAssignment.Data
{
    public class DataManagerEventArgs
    {
        public bool CreateGeometry { get; set; } = false;
        public IEnumerable<Pipe> Pipes { get; set; }
        public IEnumerable<Shaft> Shafts { get; set; }

        public DataManagerEventArgs()
        {

        }
    }
}
