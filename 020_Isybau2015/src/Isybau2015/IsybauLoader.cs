/*
 * Loads an Isybau XML file into an Identifikation object graph. The document is parsed and its
 * root is checked to be an Identifikation element. The root is then passed to
 * XMLIdentifikation.Load together with a namespace manager that maps the prefix "ns" to the root's
 * namespace. After that, OwnershipManager and FileManager attach the ownership and file data tied
 * to the same path. Load failures are logged and rethrown, so callers see the original exception.
 */
using Isybau2015.Identifikations;
using Isybau2015.Ownerships;
using Isybau2015.Orders;
using System;
using System.Diagnostics;
using System.Xml;
using XMLImportExportIsybau2015.Identifikations;

namespace Isybau2015
{ 
    public static class IsybauLoader
    {
        public static Identifikation LoadFromXMLFile(string xmlFilePath)
        {
            Identifikation newId;
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external DTDs or entities that the file references are not
            // fetched during Load.
            doc.XmlResolver = null;

            try
            {
                doc.Load(xmlFilePath);
            }
            catch (Exception)
            {
                throw;
            }

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            string xPathPrefix = "ns";
            // All XPath queries in the loaders use the "ns:" prefix, so elements are matched in
            // whatever namespace the root declares.
            nsmgr.AddNamespace(xPathPrefix, doc.DocumentElement.NamespaceURI);

            if (doc.DocumentElement == null)
            {
                MyLog.MyTraceSource.Error("Error while loading XML isybau file: " + xmlFilePath);
                throw new IsybauFileFormatException("Error by loading Isybau file!");
            }

            if (doc.DocumentElement.Name != "Identifikation")
            {
                MyLog.MyTraceSource.Error("Identifikation xml element not found: " + xmlFilePath);
                throw new IsybauFileFormatException("Identifikation element not found!");
            }
            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                newId = XMLIdentifikation.Load(doc.DocumentElement, nsmgr);
                MyLog.MyTraceSource.Information("XMLFile loaded successfully in " + watch.ElapsedMilliseconds + " ms\n");
                // Restarted here so the second timing covers only the ownership and file steps,
                // which need the Identifikation built just before.
                watch.Restart();
                OwnershipManager.LoadExisting(xmlFilePath, newId);
                FileManager.LoadExisting(xmlFilePath, newId);

                MyLog.MyTraceSource.Information("Ownership loaded successfully in " + watch.ElapsedMilliseconds + " ms\n");
            }
            catch (Exception ex)
            {
                newId = null;
                MyLog.MyTraceSource.Error(("XMLFile not loaded. " + ex).ToString());
                throw;
            }
            finally
            {
                watch.Stop();
            }
            return newId;
        }
    }
}
