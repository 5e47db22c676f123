/*
 * Holds one connection pipe together with its start shaft, the main-path element it joins and its
 * position.
 */
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.MainPathCreator
{
    public class ConnectionPipeData
    {
        public Shaft StartShaft { get; set; }
        public Pipe ConnectionPipe { get; set; }
        public SewageElement MainElement { get; set; }
        public ConnectionPosition Position { get; set; }
    }
}
