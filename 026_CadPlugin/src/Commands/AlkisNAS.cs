/*
 * Thin wrappers that pass the document to three _draviTix.MyCommands calls: loading parcels, a
 * default NAS load, and marking a parcel from text.
 */
using _draviTix;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using BlockReference = Teigha.DatabaseServices.BlockReference;

namespace CadPlugin.Commands
{
    /// <summary>
    /// Starts land-parcel commands from the _draviTix library.
    /// </summary>
    class AlkisNAS
    {
        public void RunActivated(Document doc)
        {
            _draviTix.MyCommands.LoadParcels(doc);
        }

        public void RunFree(Document doc)
        {
            // The doc argument is not passed on in this call.
            _draviTix.MyCommands.NASLoadDefault(); //_draviTix.MyCommands
        }

        public void RunTrack(Document doc)
        {
            _draviTix.MyCommands.MarkParcelFromText(doc); //_draviTix.MyCommands
        }
    }
}
