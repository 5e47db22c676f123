/*
 * Carries a selected object group together with its computed total and the number of objects
 * selected.
 */
namespace CadPlugin.PositionMaker.Models.CadInterface {
    class SelectObjectsEventArgs {
        public SelectObjectsEventArgs(CadObjectGroup g) {
            Group = g;
        }
        public CadObjectGroup Group { get; }
        public double TotalSum { get; set; }
        public int TotalObjectsSelected { get; set; }
    }
}
