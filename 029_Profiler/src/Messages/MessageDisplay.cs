/*
 * Where a message is shown: message bar, dialog, or both.
 */
namespace Profiler.Messages
{
    public enum MessageDisplay
    {
        MESSAGE_BAR, DIALOG, BAR_AND_DIALOG
    }
}
