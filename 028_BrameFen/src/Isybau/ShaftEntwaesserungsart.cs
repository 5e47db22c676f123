/*
 * Gets a shaft's Entwaesserungsart from the pipe after it in the network, falling back to the pipe
 * before it and then to MISCHWASSER when neither is a Pipe.
 */
using BrameFen.Networks;
using SewageUtilities.Pipes;

namespace BrameFen.Isybau
{
    internal class ShaftEntwaesserungsart
    {
        public static PipeWaterType GetWaterTypeForShaft(SewageElements.Shaft shaft, ISewageNetwork network)
        {
            SewageElements.Pipe pipe = network.GetNext(shaft) as SewageElements.Pipe;
            if(pipe == null)
            {
                pipe = network.GetPrevious(shaft) as SewageElements.Pipe;
                if (pipe == null) return PipeWaterType.MISCHWASSER;
            }
            return pipe.Entwaesserungsart;
        }
    }
}
