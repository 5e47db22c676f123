/*
 * Data holder for one message: its text plus its type and display mode.
 */
namespace Profiler.Messages
{
    public class Message
    {
        public virtual string Text { get; set; }
        public virtual MessageType MessageType { get; set; }
        public virtual MessageDisplay MessageDisplay { get; set; }
    }
}
