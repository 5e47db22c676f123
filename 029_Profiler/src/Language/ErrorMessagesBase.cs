/*
 * Base of the per-form error holders; NameUsed is one static property that all of them share.
 */
namespace Profiler.Language
{
    public class ErrorMessagesBase
    {
        public static string NameUsed { get; set; }
    }
}
