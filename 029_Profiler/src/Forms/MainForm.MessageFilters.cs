/*
 * Intercepts window messages in the application message loop so the main form can react to chosen
 * message codes before they are dispatched. Each filter holds a window handle and a set of message
 * codes. On a match it passes the code to its MessageReceived callback, and the callback's return
 * value decides whether the message is swallowed. One filter reacts only to messages aimed at
 * other windows; the other reacts only to messages aimed at its own window and records the key
 * from WParam first.
 */
using System.Windows.Forms;
using Profiler.Controllers;
using Profiler.Language;
using Profiler.Settings;
using Font = System.Drawing.Font;
using System.Collections;
using System;
using System.Drawing;

namespace Profiler.Forms
{
    public partial class MainForm : Form
    {

        #region Message Filters

        private class Tuple<T>
        {
            internal T x;
            internal T y;

            internal Tuple(T a, T b)
            {
                x = a;
                y = b;
            }
        }

        /// <summary>
        /// Фильтрует системные сообщения
        /// </summary>
        public class CaptureMessageDisplayEvents : IMessageFilter
        {
            IntPtr ownerWindow;
            public delegate bool Callback(int message);
            public event Callback MessageReceived;
            /// <summary>
            /// Serves as a set: only the keys matter, the stored 0 is ignored, and duplicate codes
            /// in the constructor array collapse into one entry.
            /// </summary>
            Hashtable interestedMessages = null;
            public CaptureMessageDisplayEvents(IntPtr handle, int[] messages, Callback call)
            {
                MessageReceived += call;
                ownerWindow = handle;
                interestedMessages = new Hashtable();
                for (int i = 0; i < messages.Length; i++)
                    interestedMessages[messages[i]] = 0;
            }
            public bool PreFilterMessage(ref Message m)
            {
                // The test is inequality, so messages sent to ownerWindow itself pass through
                // untouched; returning true from PreFilterMessage stops the message from being
                // dispatched.
                if ((m.HWnd != ownerWindow) && interestedMessages.ContainsKey(m.Msg))
                    return MessageReceived(m.Msg); ;

                return false;
            }
        }

        public class CaptureTreeViewArrowEvents : IMessageFilter
        {
            IntPtr ownerWindow;
            public delegate bool Callback(int message);
            public event Callback MessageReceived;
            Hashtable interestedMessages = null;
            /// <summary>
            /// Static, so it is shared by every instance of this filter and overwritten on each
            /// matching message.
            /// </summary>
            internal static Keys LastKey;
            public CaptureTreeViewArrowEvents(IntPtr handle, int[] messages, Callback call)
            {
                MessageReceived += call;
                ownerWindow = handle;
                interestedMessages = new Hashtable();
                for (int i = 0; i < messages.Length; i++)
                    interestedMessages[messages[i]] = 0;
            }
            public bool PreFilterMessage(ref Message m)
            {
                if ((m.HWnd == ownerWindow) && interestedMessages.ContainsKey(m.Msg))
                {
                    // Stored before the callback runs, so the handler can read which key produced
                    // the message.
                    LastKey = (Keys)(int)m.WParam;
                    return MessageReceived(m.Msg); ;
                }

                return false;
            }
        }

        #endregion
    }
}
