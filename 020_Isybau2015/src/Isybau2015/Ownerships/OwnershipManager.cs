/*
 * Links loaded Isybau files to owner lists kept as XML files in a per-user documents folder.
 * LoadNew lets the user pick an ownership CSV, merges it into the current owners, stamps every
 * loaded file with a new id and writes the owners to a new XML file under that id. LoadExisting
 * later reads the id back from a file and merges the matching saved owners. XMLManager reads and
 * writes ids and owner files, while this class picks folders, file names and ids.
 */
using Isybau2015.Interfaces;
using Isybau2015.IsybauStructure;
using Isybau2015.Ownerships.LoadFiles;
using Isybau2015.ReferenceTables.G;
using MyLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Isybau2015.Ownerships
{
    public class OwnershipManager
    {
        /// <summary>
        /// Uses the DocumentsDir string from a per-user registry key when present, and otherwise a
        /// subfolder of My Documents. It then appends the owners subfolder and creates it if
        /// needed. The registry value is joined by plain concatenation, so it must end with a
        /// backslash for the path to nest.
        /// </summary>
        public static string GetDocumentsFolder()
        {
            string? dir = null;
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\talnorio"))
            {
                if (key != null)
                {
                    if ((key.GetValue("DocumentsDir") is string documentsDir))
                    {
                        dir = documentsDir;
                    }
                }
                if (dir == null)
                {
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TALNORIO Documents\\";
                }
                
            }
            dir += "Sewage\\Owners\\";
            if(!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Tries counters from 0 upwards and returns the first name not on disk. Example: for a
        /// file net.xml with net.xml_0.xml already present, the result is dir + "net.xml_1.xml".
        /// dir must end with a separator, as the result of GetDocumentsFolder does.
        /// </summary>
        public static string GenerateNewOwnerXMLFileName(string dir, string isybauFile)
        {
            string extension = ".xml";


            int counter = 0;
            string fileName = System.IO.Path.GetFileName(isybauFile);
            while(true)
            {
                if (!File.Exists(dir+fileName+"_"+counter+extension))
                {
                    break;
                }
                counter++;
            }

            return dir + fileName+"_" + counter+ extension;
        }

        /// <summary>
        /// A file without an id is logged and left alone. An id whose owner file cannot be found is
        /// logged and shown to the user. Any exception is logged as a warning and not rethrown, so
        /// records added before the failure stay in ident.Owners.
        /// </summary>
        public static void LoadExisting(string fileName, Identifikation ident)
        {
            try
            {
                string rootDir = GetDocumentsFolder();
                string? id = XMLManager.GetIsybauId(fileName);
                if (id == null)
                {
                    MyLog.MyTraceSource.Information("Ownership not found for file: " + Path.GetFileName(fileName));
                    return;
                }
                string? xmlFileName = XMLManager.GetOwnershipFileName(id);
                if(xmlFileName == null)
                {
                    string msg = "Id in file <" + Path.GetFileName(fileName) + "> exists but related ownership file is not found!"; 
                    MyLog.MyTraceSource.Warning(msg);
                    MessageBox.Show(msg);
                    return;
                }

                IEnumerable<LoadFiles.Data> data = XMLManager.LoadOwners(xmlFileName);
                foreach (var item in data)
                    ident.Owners.AddOwnership(item);
                    
            }
            catch (Exception ex) {
                MyLog.MyTraceSource.Warning("Error while loading owners file: " + ex.Message);
            }
        }

        /// <summary>
        /// Joins the current local time fields without padding, an underscore and the seconds, then
        /// a number from 0 to 999, then one lowercase and one uppercase letter in random order.
        /// </summary>
        public static string CreateId()
        {
            DateTime now = DateTime.Now;
            System.Random US = new System.Random(now.Millisecond);
            System.Random CZ = new System.Random(now.Second);

            string ans1 = now.Year.ToString() + now.Month.ToString() + now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString() + "_" + now.Second.ToString();
            string ans2 = "_" + US.Next(0, 1000).ToString();

            var chars = new char[2];
            chars[0] = (char)US.Next(97, 122);
            chars[1] = (char)CZ.Next(65, 90);
            // a is 0 or 1. With a = 1 the id ends in chars[1] then chars[0], so the uppercase
            // letter comes first.
            int a = US.Next(0, 1234) % 2;

            string ans3 = "_" + chars[a] + chars[(a+1)%2];

            return ans1 + ans2 + ans3;
        }

        public static void LoadNew(IsybauStructureManager mgr)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "CSV files (*.csv)|*.csv";
            

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                IEnumerable<LoadFiles.Data> csvData = CSVLoad.LoadOwnership(openFileDialog.FileName);
                if (csvData != null)
                {
                    foreach (LoadFiles.Data item in csvData)
                        mgr.Identifikation.Owners.AddOwnership(item);
                }

                string id = CreateId();
                string rootDir = GetDocumentsFolder();
                string ? xmlFileName = null;
                
                int isybauFilesCnt = 0;
                // Lazy query, enumerated by the loop below, by First and by SaveOwners, so
                // mgr.Files must not change in between.
                IEnumerable<string> filenames = mgr.Files.Select(x => x.FullFileName);
                
                // Every loaded file gets the same id, so LoadExisting on any of them finds the
                // single owner file written below.
                foreach (string item in filenames)
                {
                    XMLManager.SaveIsybauHeader(item, id);
                    isybauFilesCnt++;
                }

                if (isybauFilesCnt == 0)
                {
                    MessageBox.Show("No isybau files are loaded!");
                }
                else
                {
                    // With several files the name is based on "Multi" instead of on one file's
                    // name.
                    if(isybauFilesCnt > 1)
                        xmlFileName = GenerateNewOwnerXMLFileName(rootDir, "Multi");
                    else
                        xmlFileName = GenerateNewOwnerXMLFileName(rootDir, filenames.First());
                    XMLManager.SaveOwners(xmlFileName, id, filenames, mgr.Identifikation.Owners);
                }
            }
            else
            {
                MyLog.MyTraceSource.Information("Canceled loading new csv owners");
            }
        }
    }

    public struct OwnershipType
    {
        public string Owner { get; set; }

        public OwnershipType(string owner)
        {
            Owner = owner;
        }

        public static OwnershipType? GetOwnership(string s)
        {
            return new OwnershipType(s);
        }
        /// <summary>
        /// Compares Owner strings ordinally and case-sensitively. If either Owner is null the
        /// values count as unequal, even when both are null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null))
                return false;
            else if (!(obj is OwnershipType))
                return false;

            OwnershipType objOwn = (OwnershipType)obj;
            if (Owner == null || (objOwn.Owner == null))
                return false;

            return Owner.Equals(objOwn.Owner);
        }
        /// <summary>
        /// Null and empty owners share the hash -1. Other owners use the string hash, which agrees
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(Owner))
                return -1;
            else
                return Owner.GetHashCode();
        }

        public override string ToString()
        {
            return Owner;
        }
    }

}
