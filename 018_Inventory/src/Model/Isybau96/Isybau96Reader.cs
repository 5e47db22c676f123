/*
 * Parses fixed-column Isybau96 text rows into pipe and shaft items. GetItems sends each row, by
 * its two-letter prefix, to LoadPipePart or LoadShaftPart. These merge numbered record lines that
 * share one name into a single item through name-keyed dictionaries, and the shared list keeps
 * items in the order they first appear. After all rows, CheckDiameters fills in missing shaft
 * dimensions with defaults. A MyExceptions.Exception from any row aborts parsing and makes the
 * result null.
 */
using MyExceptions;
using MyLog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace Inventory.Model.Isybau96
{
    /// <summary>
    /// Reads Isybau96 as list of items
    /// </summary>
    internal class Isybau96Reader
    {
        /// <summary>
        /// Returns pipes and shafts in first-seen order, or null when a row raised
        /// MyExceptions.Exception. Rows whose prefix is neither KH nor KS, compared
        /// case-insensitively, are skipped.
        /// </summary>
        public static List<Isybau96Item> GetItems(string[] rows)
        {
            MyTraceSource.Information("Started parsing Isybau96 file");
            var pipes = new Dictionary<string, IsybauItems.Isybau96Pipe>();
            var shafts = new Dictionary<string, IsybauItems.Isybau96Shaft>();
            var items = new List<Isybau96Item>();
            for (int i = 0; i < rows.Length; ++i)
            {
                try
                {
                    string row = rows[i];
                    if (string.IsNullOrEmpty(row))
                    {
                        continue;
                    }
                    // Every non-empty row must have at least two characters, and KH/KS rows must
                    // reach every column their record type reads. Otherwise Substring throws
                    // ArgumentOutOfRangeException, and only MyExceptions.Exception is caught
                    // below.
                    string beginning = row.Substring(0, 2).ToUpper();
                    switch (beginning)
                    {
                        case "KH":
                            LoadPipePart(items, pipes, i, row);
                            break;
                        case "KS":
                            LoadShaftPart(items, shafts, i, row);
                            break;
                    }
                }
                catch (MyExceptions.Exception ex)
                {
                    MyLog.MyTraceSource.Error($"Error while parsing Isybau96 file, on line {i}.\n{ex.Message}");
                    // A failure discards everything parsed so far, so the caller receives null
                    // rather than a partial list.
                    items.Clear();
                    items = null;
                    break;
                }
            }
            // Runs after the loop, so every returned shaft ends up with a record 2 and usable
            // structure sizes.
            CheckDiameters(shafts.Values);
            pipes.Clear();
            shafts.Clear();
            MyLog.MyTraceSource.Information("Finished parsing Isybau96 file");
            return items;
        }

        /// <summary>
        /// Gives each shaft a record 2, creating one with the shaft's name if it is absent. When
        /// AufbauBreite is zero or unparsed (below 0.0001), both Aufbau sizes become 1.0 and both
        /// Deckel sizes 0.6, replacing any Deckel values read. Example: a shaft with only a KS
        /// record 1 ends with Aufbau 1.0 x 1.0 and Deckel 0.6 x 0.6. AufbauLaenge on its own is not
        /// checked.
        /// </summary>
        private static void CheckDiameters(IEnumerable<IsybauItems.Isybau96Shaft> shafts)
        {
            const double A = 1.0;
            const double B = 0.6;
            foreach (var shaft in shafts)
            {
                if (shaft.Shaft2 == null)
                {
                    shaft.Shaft2 = new()
                    {
                        Name = shaft.Name
                    };
                }
                if (shaft.Shaft2.AufbauBreite < 0.0001)
                {
                    shaft.Shaft2.AufbauBreite = A;
                    shaft.Shaft2.AufbauLaenge = A;
                    shaft.Shaft2.DeckelBreite = B;
                    shaft.Shaft2.DeckelLaenge = B;
                }
            }
        }

        /// <summary>
        /// Handles one KH row. The name is columns 4-13, trimmed, and the record number is column
        /// 3. The pipe object is created and appended to allItems on its first row, so later
        /// records of that name fill the same object. A repeated record number replaces the earlier
        /// record and logs a warning.
        /// </summary>
        private static void LoadPipePart(List<Isybau96Item> allItems, Dictionary<string, IsybauItems.Isybau96Pipe> pipes, int rowIndex, string row)
        {
            string name = row.Substring(4, 10).Trim();
            if (!pipes.ContainsKey(name))
            {
                var p = new IsybauItems.Isybau96Pipe();
                allItems.Add(p);
                pipes.Add(name, p);
            }
            var pipe = pipes[name];
            switch (row[3])
            {
                case '1':
                    IsybauItems.Isybau96Pipe1 p1 = new();
                    // Start and end shaft names, columns 24-33 and 34-43, trimmed.
                    p1.StartShaft = row.Substring(24, 10).Trim();
                    p1.EndShaft = row.Substring(34, 10).Trim();
                    // Optional numeric fields: a failed TryParse leaves the property at its
                    // default instead of failing the file. int.TryParse accepts leading and
                    // trailing blanks in the field, so "  300" gives 300.
                    int valueInt;
                    var str = row.Substring(64, 4); // d_i
                    if (int.TryParse(str, out valueInt))
                        p1.DiameterHorizontalMM = valueInt;
                    str = row.Substring(68, 4);
                    if (int.TryParse(str, out valueInt))
                        p1.DiameterVerticalMM = valueInt;
                    // The profile type is the single digit in column 63. Only '0' to '4' are
                    // taken, e.g. '3' gives 3.
                    char c = row[63];
                    if ('0' <= c && c <= '4')
                        p1.ProfilArt = c - '0';
                    double valueDouble;
                    // Start and end heights, columns 44-51 and 52-59, parsed with DoubleHelper's
                    // invariant-culture helper.
                    str = row.Substring(44, 8);
                    if (DoubleHelper.TryParseDoubleInvariant(str, out valueDouble))
                        p1.StartHeight = valueDouble;
                    str = row.Substring(52, 8);
                    if (DoubleHelper.TryParseDoubleInvariant(str, out valueDouble))
                        p1.EndHeight = valueDouble;
                    p1.Name = name;
                    if (pipe.Pipe1 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 1 for pipe " + name);
                    }
                    pipe.Pipe1 = p1;
                    break;
                case '2':
                    IsybauItems.Isybau96Pipe2 p2 = new();
                    // The status is the digit in column 14, accepted only from 0 to 7.
                    c = row[14];
                    if ('0' <= c && c <= '7')
                        p2.Status = c - '0';
                    // Columns 15-16 hold the Entwaesserungsart. It is kept only if the Isybau2015
                    // G101 reference table knows the uppercased code; otherwise a warning is
                    // logged and the field stays unset.
                    var strg = row.Substring(15, 2).Trim().ToUpper();
                    if (!string.IsNullOrEmpty(strg))
                    {
                        if (Isybau2015.ReferenceTables.G.G101.Instance.GetValue(strg) != null)
                            p2.EntwaesserungsArt = strg;
                        else
                            MyTraceSource.Warning("Loading Isybau96 Entwaesserungsart. Value <" + strg + "> is not allowed. Skipping...");
                    }
                    // The material, columns 21-23, is checked against table G102 and dropped
                    // without a warning when unknown.
                    strg = row.Substring(21, 3).Trim().ToUpper();
                    if (Isybau2015.ReferenceTables.G.G102.Instance.GetValue(strg) != null)
                        p2.Material = strg;
                    p2.Name = name;
                    if (pipe.Pipe2 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 2 for pipe " + name);
                    }
                    pipe.Pipe2 = p2;
                    break;
                case '3':
                    // Record 3 carries no parsed fields here; only its presence and name are kept.
                    IsybauItems.Isybau96Pipe3 p3 = new();
                    p3.Name = name;
                    if (pipe.Pipe3 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 3 for pipe " + name);
                    }
                    pipe.Pipe3 = p3;
                    break;
                default:
                    // Unknown record numbers are logged with the first 15 characters and otherwise
                    // ignored, so the row still leaves an empty pipe entry in the list.
                    MyTraceSource.Information($"Invalid record number on line: {rowIndex} ; <{row.Substring(0, 15)}>");
                    break;
            }
        }

        /// <summary>
        /// Handles one KS row, merging records by name in the same way as LoadPipePart. Unlike pipe
        /// fields, the shaft center coordinates, DmpZ and SmpZ are mandatory: an unparsable value
        /// throws GeneralException, which leaves the row and stops GetItems.
        /// </summary>
        private static void LoadShaftPart(List<Isybau96Item> allItems, Dictionary<string, IsybauItems.Isybau96Shaft> shafts, int rowIndex, string row)
        {
            string name = row.Substring(4, 10).Trim();
            if (!shafts.ContainsKey(name))
            {
                var s = new IsybauItems.Isybau96Shaft();
                allItems.Add(s);
                shafts.Add(name, s);
            }
            var shaft = shafts[name];
            switch (row[3])
            {
                case '1':
                    IsybauItems.Isybau96Shaft1 s1 = new();
                    s1.Name = name;
                    double valueDouble;
                    // Center X is columns 24-34, center Y 35-46 and DmpZ 48-56; column 47 is not
                    // read.
                    var val = row.Substring(24, 11);
                    if (!DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        throw new GeneralException("X shaft center invalid: " + val);
                    s1.CenterX = valueDouble;
                    val = row.Substring(35, 12);
                    if (!DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        throw new GeneralException("Y shaft center invalid: " + val);
                    s1.CenterY = valueDouble;
                    val = row.Substring(48, 9);
                    if (!DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        throw new GeneralException("DMP invalid: " + val);
                    s1.DmpZ = valueDouble;
                    // Status digit in column 58, any of 0 to 9.
                    char b = row[58];
                    if ('0' <= b && b <= '9')
                        s1.Status = b - '0';
                    if (shaft.Shaft1 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 1 for shaft " + name);
                    }
                    shaft.Shaft1 = s1;
                    break;
                case '2':
                    IsybauItems.Isybau96Shaft2 s2 = new();
                    // SmpZ, columns 56-63, is the only required field of record 2.
                    val = row.Substring(56, 8);
                    if (!DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        throw new GeneralException("X coordinate invalid: " + val);
                    s2.SmpZ = valueDouble;
                    // The shape defaults to Rund; an 'E' or 'e' in column 27 makes it Eckig.
                    s2.Shape = IsybauItems.ShaftShape.Rund;
                    char p1 = row[27];
                    if (p1 == 'E' || p1 == 'e')
                        s2.Shape = IsybauItems.ShaftShape.Eckig;
                    // Optional sizes: Deckel length and width in columns 17-21 and 22-26, Aufbau
                    // length and width in 28-32 and 33-37. An AufbauBreite that is left below
                    // 0.0001 later triggers the defaults in CheckDiameters.
                    val = row.Substring(17, 5);
                    if (DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        s2.DeckelLaenge = valueDouble;
                    val = row.Substring(22, 5);
                    if (DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        s2.DeckelBreite = valueDouble;
                    val = row.Substring(28, 5);
                    if (DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        s2.AufbauLaenge = valueDouble;
                    val = row.Substring(33, 5);
                    if (DoubleHelper.TryParseDoubleInvariant(val, out valueDouble))
                        s2.AufbauBreite = valueDouble;
                    s2.Name = name;
                    if (shaft.Shaft2 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 2 for shaft " + name);
                    }
                    shaft.Shaft2 = s2;
                    break;
                case '3':
                    IsybauItems.Isybau96Shaft3 s3 = new();
                    s3.Name = name;
                    if (shaft.Shaft3 != null)
                    {
                        MyTraceSource.Warning("Replacing Record 3 for shaft " + name);
                    }
                    shaft.Shaft3 = s3;
                    break;
                default:
                    // As for pipes, an unknown record number is only logged, leaving the shaft
                    // without that record.
                    MyTraceSource.Information($"Invalid record number on line: {rowIndex} ; <{row.Substring(0, 15)}>");
                    break;
            }
        }
    }
}
