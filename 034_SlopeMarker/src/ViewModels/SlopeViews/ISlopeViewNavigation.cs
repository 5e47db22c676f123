/*
 * Declares two navigation calls for a slope view, Close and CloseAndOpen, both returning nothing.
 */
namespace SlopeMarker.ViewModels.SlopeViews
{
    internal interface ISlopeViewNavigation
    {
        void Close();

        void CloseAndOpen();
    }
}
