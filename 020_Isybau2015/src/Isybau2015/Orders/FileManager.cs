/*
 * Saves the order positions held by an IsybauStructureManager and restores them for an exchange
 * file. Save draws a fresh id, writes it into the exchange file or files, then writes every
 * position to a newly numbered XML file in the documents folder. LoadExisting reads that id back
 * and finds the positions file whose Root/id matches. It then adds the file's orders to the
 * Identifikation. GetDocumentsFolder resolves the folder that both directions use. Failures are
 * logged rather than thrown to the caller.
 */
namespace Isybau2015.Orders
{
    using global::Isybau2015.Orders.Positions;
    using global::Isybau2015.IsybauStructure;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.IO;

    using MyLog;

    public class FileManager
    {

        /// <summary>
        /// Gets the documents folder contains directory for order files.
        /// </summary>
        /// <returns></returns>
        public static string GetDocumentsFolder()
        {
            // The DocumentsDir string value under a per-user registry key wins; otherwise a fixed
            // subfolder of My Documents is used. A value of any other type counts as missing.
            string dir = null;

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\talnorio"))
            {
                if (key != null)
                {
                    if (key.GetValue("DocumentsDir") is string d)
                        dir = d;
                }

                if (dir == null)
                {
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TALNORIO Documents\";
                }
            }
            // The suffix is appended directly, so a registry value must end with a path separator
            // to form a subfolder; the fallback already ends with one.
            dir += @"Sewage\OrderPosition\";

            // The folder is created on demand, so the Directory.GetFiles scans in the lookups
            // never hit a missing folder.
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            return dir;
        }

        /// <summary>
        /// Probes the disk for the first free counter, starting at 0. The name is dir + file name +
        /// "_" + counter + ".xml", so for "net.xml" with net.xml_0.xml already present the result
        /// is dir + "net.xml_1.xml". The method only checks existence, so two calls made before
        /// anything is written return the same name.
        /// </summary>
        public static string GenerateNewOrderXMLFileName(string dir, string isybauFile)
        {
            string route = isybauFile + "_orders_";
            string backReference = ".xml";

            int counter = 0;
            var n = Path.GetFileName(isybauFile);
            while (true)
            {
                if (!File.Exists(dir + n + "_" + counter + backReference))
                {
                    break;
                }
                counter++;
            }

            return dir + n + "_" + counter + backReference;
        }


        /// <summary>
        /// Nothing happens when the exchange file carries no order id. An id without a matching
        /// positions file is logged and shown in a message box. Any exception, including an
        /// unreadable exchange file, is logged as a warning, and orders added before the failure
        /// stay in ident.
        /// </summary>
        public static void LoadExisting(string isybaFileName, Identifikation ident)
        {
            try
            {
                string dir = FileManager.GetDocumentsFolder();

                string id = XmlManager.LoadIdFromIsybau(isybaFileName);
                if (id == null)
                {
                    MyTraceSource.Information("File does not have order positions id. " + Path.GetFileName(isybaFileName));
                    // No id, nothing to load
                    return;
                }


                string orderPositionsFileName = XmlManager.GetMatchingOrderFilename(id);
                if (orderPositionsFileName == null)
                {
                    // No matching positions file, but have id in isybaFile
                    // log it, show MessageBox
                    string m = $"Order positions id in file <{Path.GetFileName(isybaFileName)}> exists but related order positions file is not found!";
                    MyTraceSource.Warning(m);
                    MessageBox.Show(m);
                    return;
                    
                }

                MyTraceSource.Information($"Order positions file <{orderPositionsFileName}> loaded.");

                var data = XmlManager.LoadOrderPositions(orderPositionsFileName);
                
                // The overload taking an OrderPositions replaces an order with the same id instead
                // of throwing, so loading over existing data overwrites order by order.
                ident.OrdersPositions.PositionsFile = data.PositionsFileName;
                foreach (var pos in data.Positions)
                    ident.OrdersPositions.AddOrder(pos.OrderId , pos);

            }
            catch (Exception e)
            {
                MyTraceSource.Warning("Error while loading order file: " + e.Message);
            }

        }

        /// <summary>
        /// Does nothing when there are no positions, and only warns when the manager lists no
        /// source files. Every call draws a new id and writes a new positions file, so older
        /// positions files stay in the folder with their previous ids. With saveFileName set, only
        /// that file receives the id and is listed in the XML.
        /// </summary>
        public static void Save(IsybauStructureManager mgr, string saveFileName = null)
        {
            var ordersPositions = mgr.Identifikation.OrdersPositions;

            if (ordersPositions == null || !ordersPositions.AllPositions.Any())
                return;

            if (!mgr.Files.Any())
            {
                MyTraceSource.Warning("No source files to save order id to");
                return;
            }

            try
            {
                // Positions ID
                string id = CreateId();

                // With one source file the positions file is named after it; with several it is
                // named Multi_<count>, e.g. three files and no existing file give Multi_3_0.xml.
                var dir = GetDocumentsFolder();
                //Generate file name for xml
                string xmlOrderPositionFileName = null;

                // The id is written into the exchange files before the positions XML exists; an
                // exception at either step is logged as an error and ends the save.
                if (saveFileName != null)
                {
                    // we have name so just save it
                    XmlManager.SaveIdToIsybau(saveFileName, id);
                    xmlOrderPositionFileName = GenerateNewOrderXMLFileName(dir, Path.GetFileName(saveFileName));

                }
                else
                {
                    // Save id to the existing source files
                    foreach (var f in mgr.Files)
                        XmlManager.SaveIdToIsybau(f.FullFileName, id);

                    // Name xml so we know what is within
                    if (mgr.Files.Count() == 1)
                        xmlOrderPositionFileName = GenerateNewOrderXMLFileName(dir, mgr.Files.First().FileName);
                    else
                        xmlOrderPositionFileName = GenerateNewOrderXMLFileName(
                            dir,
                            $"Multi_{mgr.Files.Count()}"
                        );
                }

                // Save to XML
                ImportExportData output = new ImportExportData()
                {
                    IsybauFiles = saveFileName == null ? mgr.Files.Select(x=>x.FullFileName) : new List<string>() { saveFileName },
                    UniqueId = id,
                    Positions = mgr.Identifikation.OrdersPositions.AllPositions,
                    PositionsFileName = mgr.Identifikation.OrdersPositions.PositionsFile
                };


                XmlManager.SaveOrderPositions(xmlOrderPositionFileName, output);
            }
            catch (Exception e)
            {
                MyLog.MyTraceSource.Error($"Unable to save order files! \r\n{e.Message}");
            }

        }

        /// <summary>
        /// Builds
        /// order_&lt;year&gt;&lt;month&gt;&lt;day&gt;&lt;hour&gt;&lt;minute&gt;_&lt;second&gt;_&lt;0-999&gt;_&lt;two
        /// letters&gt;, with date parts not zero-padded, so the length varies. The first Random,
        /// seeded from the millisecond, gives the number and a lowercase letter; the second, seeded
        /// from the second, gives an uppercase letter. A coin flip orders the letters, so k and Q
        /// give _kQ or _Qk.
        /// </summary>
        public static string CreateId()
        {
            //Unique ID: "order_" + date and time (year month day hour minute) + "_" + second,
            //followed by a random number and two random letters to avoid duplicates.
            var dtnow = DateTime.Now;

            Random randomNum = new Random(dtnow.Millisecond);
            Random randomNum2 = new Random(dtnow.Second);
            string dtstr = dtnow.Year.ToString()
            + dtnow.Month.ToString()
            + dtnow.Day.ToString()
            + dtnow.Hour.ToString()
            + dtnow.Minute.ToString()
            + "_"
            + dtnow.Second.ToString()
            ;

            string randomstr = "_" + randomNum.Next(0, 1000).ToString();

            var liste = new char[] { (char)randomNum.Next(97, 122), (char)randomNum2.Next(65, 90) };
            int number = randomNum.Next(0, 1234) % 2;
            var randomstr2 = "_" +
                liste[number] +
                liste[(number + 1) % 2];
            var o_id = "order_" + dtstr + randomstr + randomstr2;

            return o_id;
        }
    }

    /// <summary>
    /// Carries one positions file between FileManager and XmlManager. SaveOrderPositions reads
    /// every property, while LoadOrderPositions fills only Positions and PositionsFileName.
    /// </summary>
    public class ImportExportData
    {
        public IEnumerable<string> IsybauFiles { get; set; }

        public string UniqueId { get; set; }

        public IEnumerable<OrderPositions> Positions { get; set; } = null;

        public string PositionsFileName { get; set; } = null;
    }

}
