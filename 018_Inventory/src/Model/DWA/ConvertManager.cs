/*
 * Converts a DWA XML file on disk into an ISYBAU file in three timed stages: load the XML into an
 * XmlDocument, build an Identifikation tree with ConverterDwa.FromDwa, and write it with
 * IsybauSave.SaveToXMLFile. Each stage has its own try/catch that reports the error in a
 * MessageBox and returns, so a failed stage skips the later ones and the success message. One
 * Stopwatch is restarted between stages, and its readings are summed into the logged total.
 * EntwaesserungParser maps a text to a short code by substring match.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;


using Isybau2015;
using MyLog;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

namespace Inventory.Model.DWA
{
    class ConvertManager
    {
        /// <summary>
        /// Only XmlException and DwaFormatException are caught. Any other exception, such as a
        /// missing file or access error from Load, reaches the caller after the finally block stops
        /// the stopwatch.
        /// </summary>
        internal static void ConvertDwaToIsybau(string dwaFullFileName, string isybauFullFileName)
        {
            var sw = new Stopwatch();
            try
            {
                sw.Start();
                long totalTime = 0;
                MyTraceSource.Information("Dwa to isybau convert start");
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the document, such as DTDs,
                // are not fetched while loading.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(dwaFullFileName);
                }
                catch (XmlException xex)
                {
                    string mess = $"DWA file {Path.GetFileName(dwaFullFileName)} is invalid xml. At line: {xex.LineNumber} at column: {xex.LinePosition}";
                    MyTraceSource.Error(mess);
                    MessageBox.Show(mess, "Dwa load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Each stage's reading is added before Restart, so every stage counts exactly once
                // in totalTime.
                totalTime += sw.ElapsedMilliseconds;
                MyTraceSource.Information($"  DWA file loaded. Elapsed: {sw.ElapsedMilliseconds} ms");
                sw.Restart();

                //paverciamas DWA i Isybau
                Identifikation destId = null;
                try
                {
                    destId = ConverterDwa.FromDwa(doc);
                }
                catch (XmlException xex)
                {
                    string mess = $"DWA file xml format is invalid! {xex}";
                    MyTraceSource.Error(mess);
                    MessageBox.Show(mess, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (DwaFormatException)
                {
                    // FromDwa already logs before throwing DwaFormatException, so this branch only
                    // shows the message box.
                    string mess = "File <" + Path.GetFileName(dwaFullFileName) + "> is not DWA file!";
                    MessageBox.Show(mess, "Dwa to isybau convert error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                totalTime += sw.ElapsedMilliseconds;
                MyTraceSource.Information($"  DWA to Isybau finished. Elapsed: {sw.ElapsedMilliseconds} ms");
                //irasoma visa informacija i isybau faila
                sw.Restart();
                try
                {
                    IsybauSave.SaveToXMLFile(isybauFullFileName, destId, true, true);
                }
                catch (XmlException xex)
                {
                    string mess = $"Unable to save isybau XML file. {xex}";
                    MyTraceSource.Error(mess);
                    MessageBox.Show(mess, "isybau save error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The stopwatch is stopped before the last reading so that the save time is
                // included in the total.
                sw.Stop();
                totalTime += sw.ElapsedMilliseconds;
                MyTraceSource.Information($"Dwa to isybau convert end. Elapsed: {totalTime} ms");
                MessageBox.Show("Converted successfully!", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // This runs on every exit, including the early returns. Calling Stop on an already
                // stopped watch has no effect.
                sw.Stop();
            }
        }
    }

    internal class EntwaesserungParser
    {
        /// <summary>
        /// The first match wins in the order Schmutz, Regen, Misch. For example, "Regenwasser"
        /// gives "KR", but a text containing both "Schmutz" and "Regen" gives "KS". Contains is
        /// case-sensitive, so "schmutz" matches nothing and yields null. A null argument throws.
        /// </summary>
        public static string ParseFromDwa(string s)
        {
            if (s.Contains("Schmutz"))
                return "KS";
            else if (s.Contains("Regen"))
                return "KR";
            else if (s.Contains("Misch"))
                return "KM";
            else
                return null;
        }
    }
}
