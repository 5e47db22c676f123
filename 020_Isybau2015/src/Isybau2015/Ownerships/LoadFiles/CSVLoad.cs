/*
 * Reads a semicolon-separated ownership list into Data records and returns them only when every
 * line parsed. The first line must be the expected header, and blank lines are skipped. Every
 * other line needs exactly three fields: object name, object kind and owner. A bad line is logged
 * with its number and marks the file as failed, but reading goes on, so the log names every bad
 * line before one message box appears and null is returned.
 */
using Isybau2015.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Isybau2015.Ownerships.LoadFiles
{
    internal class CSVLoad
    {
        public static IEnumerable<Data>? LoadOwnership(string fileName)
        {
            bool isProblem = false;
            List<Data> ans = new List<Data>();

            IEnumerable<string> lines = File.ReadLines(fileName);
            int lineNo  = 0;
            foreach (string line in lines)
            {
                lineNo++;
                if (lineNo == 1)
                {
                    // The first line must contain "TALNORIO OWNERSHIP" in any case; it is a header,
                    // not data.
                    if(line ==null || !line.ToUpper().Contains("TALNORIO OWNERSHIP"))
                    {
                        MessageBox.Show("Selected file is not Inventory ownership file!");
                        MyLog.MyTraceSource.Warning("Ownership file does not have good header");
                        return null;
                    }

                    continue;
                }
                if (string.IsNullOrEmpty(line))
                    continue;

                // Example: "S100;Kante;A" splits into three parts and is kept, while "S100;Kante",
                // or a name that itself contains a semicolon, gives another count and is rejected.
                string[] lineParts = line.Split(';');
                if (lineParts.Length != 3)
                {
                    isProblem = true;
                    MyLog.MyTraceSource.Warning("Ownership line " + lineNo + " has invalid columns");
                }
                else
                {
                    Data data = new Data();
                    data.Name = lineParts[0];

                    // Kind matching is exact and case-sensitive, so "kante" is rejected as an
                    // invalid object type.
                    if (lineParts[1] == "Kante")
                        data.ObjType = ObjectType.Kante;
                    else if (lineParts[1] == "Knoten")
                        data.ObjType = ObjectType.Knoten;
                    else
                    {
                        isProblem = true;
                        MyLog.MyTraceSource.Warning("Ownership line " + lineNo + " has invalid obj type");
                        continue;
                    }

                    OwnershipType? type = OwnershipType.GetOwnership(lineParts[2]);
                    
                    if(!type.HasValue)
                    {
                        type = new OwnershipType("");
                    }
                    data.Ownership = type.Value;
                    ans.Add(data);
                }
            }

            if (isProblem)
            {
                MessageBox.Show("Problem exists with ownership file. Please check log file for details");
                return null;
            }

            return ans;
        }
    }

    public class Data
    {
        public string Name { get; set; }

        public ObjectType ObjType { get; set; }

        public OwnershipType Ownership { get; set; }
    }
}
