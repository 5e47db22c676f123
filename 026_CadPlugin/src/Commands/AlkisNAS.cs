using _draviTix;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using BlockReference = Teigha.DatabaseServices.BlockReference;
using Trace = MyLog.Trace;

namespace CadPlugin.Commands
{
    /// <summary>
    /// Starts land-parcel commands from the _draviTix library.
    /// </summary>
    class AlkisNAS
    {
        public void RunActivated(Document doc)
        {
            MyCommands.LoadParcels(doc);
        }

        public void RunFree(Document doc)
        {
            MyCommands.NASLoadDefault(); //_draviTix.MyCommands
        }

        public void RunTrack(Document doc)
        {
            MyCommands.MarkParcelFromText(doc); //_draviTix.MyCommands
        }
    }
}
