/*
 * Inert controller: both update methods return false without opening a dialog or changing the
 * network.
 */
using BrameFen.Networks;

namespace BrameFen.Views.ConnectionPositionsViews;

internal class ConnectionPositionControllerNull : ConnectionPositionController
{
    public override bool UpdateAngleConnectionPipe(SewageNetwork network, int connectionPipeId)
    {
        return false;
    }
    public override bool UpdateAngleInputPipe(SewageNetwork network, int connectionPipeId)
    {
        return false;
    }
}
