/*
 * Writes trace events as rows of an HTML table in a self-contained page. The constructor writes
 * the head with per-type colours, a filter script, one checkbox per event type and the table
 * header; each traced event then becomes a row whose class is its event type, so unticking a
 * checkbox hides those rows. Counts per event type are kept for every event received, and when the
 * closing Stop event arrives the table and page are closed and a script appends each count to its
 * checkbox label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MyLog
{
    internal class MyTraceSourceHtmlListener : TextWriterTraceListener
    {

        public string Prefix { get; set; }

        /// <summary>
        /// Started in the constructor, so the Time column shows elapsed time since the file was
        /// opened, not wall-clock time.
        /// </summary>
        readonly Stopwatch sw = new Stopwatch();

        string[] columns = new string[] { "Id", "Time", "Type", "File", "Method", "Line", "Message" };
        /// <summary>
        /// Counts every event passed to any TraceEvent overload, traced or not; the constructor
        /// adds a zero entry per TraceEventType so increments never hit a missing key.
        /// </summary>
        Dictionary<TraceEventType, int> eventTypeCount = new Dictionary<TraceEventType, int>();
        /// <summary>
        /// Row Id, starting at 0 and rising by one per written row.
        /// </summary>
        private int eventCounter = 0;
        public MyTraceSourceHtmlListener(FileStream fs)
            : base(fs) 
        {
            var values = Enum.GetValues(typeof(TraceEventType))
                             .Cast<TraceEventType>();
            eventTypeCount = values.ToDictionary(x => x, y => 0);
            string eventColors = "";
            foreach (var value in values)
            {
                // Each rule colours only the Type cell (class colorme) of rows carrying that
                // type's class, e.g. ".Error > .colorme { background-color: #ffc6c6 }".
                string color = $".{value.ToString()} > .colorme {{ background-color: {GetEventColor(value)} }}\r\n";
                eventColors += color;
            }

            sw.Start();
            WriteLine(@"<html>");
            WriteLine($@"<head>
						<style>
							.mytable {{border-collapse: collapse;}}
							.mytable th, .mytable td {{ border:1px solid #ddd; padding: 6px; }}
							.mytable tr:hover {{border: 2px solid black}}
							.mytable tr:nth-child(even){{background-color: #f2f2f2;}}{eventColors}</style>
                        <script>
                            function updateDisplay(cb){{
                                var vs = cb.checked? 'table-row':'none';
                                var divs = document.getElementsByClassName(cb.name);
                                for(var i = 0; i < divs.length; i++)
                                    divs[i].style.display = vs; 
                            }}
                        </script>
					</head>");
            WriteLine(@"	<body>");
          

            Write("     <div style='display:flex; flex-direction:column' >");
            string checkboxes = "";
            foreach (var value in values)
            {
                string hidden = "";
                // Types the listeners do not write, such as Start or Stop, get hidden checkboxes.
                if(!MyTraceSource.IsEventTypeTraced(value))
                    hidden = " hidden ";

                checkboxes += $"<label id='label{value.ToString()}' {hidden}><input type='checkbox' name='{value.ToString()}' onchange='updateDisplay(this);' checked/> {value.ToString()} </label>\r\n";
            }
            Write(checkboxes);
            WriteLine(@"     </div>");

            WriteLine(@"<h3>TALNORIO log file</h3>" + DateTime.Now.ToString("dd.MM.yy HH:mm:ss") + "<br>");
            WriteLine(@"		<table class=""mytable"">");


            var header = string.Concat(columns.Select(x => $"<th>" + x + "</th>").ToArray());
            WriteLine(@"			<tr> " + header + " <tr>");            
        }


        /// <summary>
        /// Called only when the Stop event with MyTraceSource.TraceClosingEventId arrives;
        /// MyTraceSource.Close adds ActivityTracing to the switch before raising it so the event
        /// gets past the source filter. For each type the script appends ' = n' to its label, e.g.
        /// 'labelError' gets ' = 2' after two errors.
        /// </summary>
        private void CloseTags()
        {
            WriteLine(@"	</table>");
            
                
            var labels = "";
            foreach (var pair in eventTypeCount)
            {
                string plus = ".innerHTML += ' = " + pair.Value.ToString() + "'\r\n";
                if (pair.Key == default(TraceEventType))
                    plus = ".display = 'none'; \r\n";                

                labels += "document.getElementById('label" + pair.Key.ToString() + "')" + plus;
            }
            string script = "<script>" + labels + "</script>";
            WriteLine(script); 

            WriteLine(@"	</body>
</html>");
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            // Counting comes before the filter check, so the closing Stop event is counted too.
            eventTypeCount[eventType]++;
            if (!MyTraceSource.IsEventTypeTraced(eventType))
            {
                if (eventType == TraceEventType.Stop && id == MyTraceSource.TraceClosingEventId)
                    CloseTags();
                return;
            }
           
            WritePrefix(eventType);
            Write("</tr>\r\n");

            FlushIfNeeded(eventType);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                        string message)
        {
            eventTypeCount[eventType]++;
            if (!MyTraceSource.IsEventTypeTraced(eventType))
            {
                if (eventType == TraceEventType.Stop && id == MyTraceSource.TraceClosingEventId)
                    CloseTags();
                return;
            }

            WritePrefix(eventType);
            Write(message);
            Write("</tr>\r\n");

            FlushIfNeeded(eventType);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                        string format, params object[]? args)
        {
            eventTypeCount[eventType]++;
            if (!MyTraceSource.IsEventTypeTraced(eventType))
            {
                if (eventType == TraceEventType.Stop && id == MyTraceSource.TraceClosingEventId)
                    CloseTags();
                return;
            }
            // The extension methods pass one TraceSourceData as the only argument; anything else
            // leaves the File, Method and Line cells empty. args are never formatted into the
            // message.
            var data = args != null && args.Any() ? args[0] as TraceSourceData : null;
            WritePrefix(eventType, data);
            
            Write("			<td>");
            // The format string is HTML-encoded, so markup in a message is shown as text.
            Write(System.Net.WebUtility.HtmlEncode(format));
            Write("			</td>\r\n		</tr>\r\n");

            FlushIfNeeded(eventType);
        }

        /// <summary>
        /// Critical and Error reach the file at once; other types wait for MyTraceSource's
        /// 15-second flush timer or for close.
        /// </summary>
        private void FlushIfNeeded(TraceEventType type)
        {
            switch (type)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    Flush();
                    break;
            }//switch
        }

        private string GetEventColor(TraceEventType type)
        {
            string eventColor = "#fff";
            switch (type)
            {
                case TraceEventType.Critical:
                    eventColor = "#ff5b5b";
                    break;
                case TraceEventType.Error:
                    eventColor = "#ffc6c6";
                    break;
                case TraceEventType.Warning:
                    eventColor = "#f7fb62";
                    break;                
            }
            return eventColor;
        }

        /// <summary>
        /// Writes the Id, Time, Type, File, Method and Line cells, leaving the row open for the
        /// caller to add the Message cell and close it.
        /// </summary>
        private void WritePrefix(TraceEventType type, TraceSourceData data = null)
        {
            Write("			<tr class=\"" + type.ToString() + "\">");

            WriteLine($"<td>{eventCounter++}</td>");
            Write("					<td>");
            if (OptionEnabled(TraceOptions.DateTime))
            {
                TimeSpan tempDateTime = sw.Elapsed;
                Write(tempDateTime.ToString() + " ");
            }

            WriteLine("</td>");

            WriteLine($"					<td class=\"colorme\" >");
            // Padding to 11, the length of "Information", right-aligns the type names.
            Write(type.ToString().PadLeft(11) + ": ");

            Write("</td>\r\n");

            if (data != null)
            {
                Write($"					<td>" + Path.GetFileName(data.FilePath) + "</td>\r\n");
                Write($"					<td>" + data.MethodName + "</td>\r\n");
                Write($"					<td>{data.LineNumber}</td>\r\n");
            }
            else
            {
                Write($"			<td></td><td></td><td></td>\r\n");
            }            
        }

        private bool OptionEnabled(TraceOptions opts)
        {
            // True if any bit of opts is set in TraceOutputOptions; the factory sets DateTime.
            return ((opts & this.TraceOutputOptions) != 0);
        }
    }
}
