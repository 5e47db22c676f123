/*
 * Static message history that starts with one "EMPTY" entry. Dispose swaps in an empty list, and
 * GetMessageHistory returns the list itself, not a copy.
 */
using System.Collections.Generic;

namespace Profiler.Messages
{
    public class MessageHandler
    {
        static List<string> messageHistory = new List<string>() { "EMPTY" };

        public static void Dispose()
        {
            messageHistory = new List<string>();
        }

        public static List<string> GetMessageHistory() { return messageHistory; }
    }
}
