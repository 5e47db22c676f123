/*
 * Reads a NAS XML stream into a LoadedNAS. It first scans forward until SupportedFormatManager
 * recognizes an element name, and uses NAS_Format if none is found. Every element that format
 * treats as a member has its inner XML handed to a background task. Each task parses that
 * fragment, builds an item through XMLNodeReader.LoadItem, and captures its raw child properties.
 * It then adds the item to a shared DataManager, and any exception becomes an ErrorNode instead. A
 * static counter tracks tasks still running, and LoadNASData polls it until zero before building
 * the result, applying the connections gathered in the mapper and verifying ids.
 */
using _draviTix.Infrastructure.Exceptions;
using _draviTix.Models.DrawingData;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using System.Collections;
using System.Collections.Concurrent;
using System.Xml;

namespace _draviTix.Models.IO
{
    public class XMLLoader
    {
        /// <summary>
        /// Collects results from the concurrent ProcessItem tasks, using ConcurrentBags so tasks
        /// can add without locking; ErrorNode instances go to the error list, everything else to
        /// the item list.
        /// </summary>
        private class DataManager
        {
            private ConcurrentBag<NASItemNode> items = new ConcurrentBag<NASItemNode>();
            private ConcurrentBag<ErrorNode> errors = new ConcurrentBag<ErrorNode>();

            public void AddItem(NASItemNode item)
            {
                if (item is ErrorNode error) errors.Add(error); else items.Add(item);
            }

            public LoadedNAS GetData()
            {
                // ConcurrentBag keeps no order, so items in the result need not follow their order
                // in the document.
                var ret = new LoadedNAS(items, errors.ToList());
                return ret;
            }

            public IEnumerable<ErrorNode> GetErrors() => errors;
        }

        /// <summary>
        /// Number of ProcessItem tasks started but not yet finished; the wait loop in LoadNASData
        /// relies on it returning to zero.
        /// </summary>
        private static long counter = 0;
        private static long totalProcessed = 0;

        public static async Task<LoadedNAS> LoadNASData(Stream stream)
        {
            counter = 0;
            totalProcessed = 0;
            var manager = new DataManager();
            var mapper = new NASConnectionsMapper();
            var formatManager = new SupportedFormatManager();
            var propertiesLoader = new XMLPropertiesLoader();

            // Seek requires a seekable stream; a forward-only stream throws here before anything
            // is read.
            stream.Seek(0, SeekOrigin.Begin);
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings()))
            {
                XmlNamespaceManager nsManager = null;

                IAlkisFormat format = null;
                // The reader stays on the node whose name matched a format, so the member loop
                // below starts from that position.
                while (!reader.EOF)
                {
                    if (!reader.Read()) break;
                    format = formatManager.GetFormat(reader.LocalName);
                    if (format != null) break;
                }
                if (format == null) format = new NAS_Format();
                while (!reader.EOF)
                {
                    bool moved = false;
                    // ReadInnerXml already advances past the element, so the extra Read is skipped
                    // in that case; calling it would jump over the next sibling.
                    if (reader.NodeType == XmlNodeType.Element && format.IsMyMember(reader.LocalName))
                    {
                        // The inner XML of a member element is the feature element inside it, so
                        // the fragment parsed later has that feature as its root.
                        string element = reader.ReadInnerXml();
                        totalProcessed++;
                        ProcessItem(manager, element, nsManager, mapper, propertiesLoader);
                        moved = true;
                    }
                    if (!moved) reader.Read();
                }
            }
            while (Interlocked.Read(ref counter) > 0) await Task.Delay(500);
            var nas = manager.GetData();
            // Connections are resolved only here, after all items exist, so a reference to an item
            // that appears later in the file can still be linked.
            mapper.ApplyConnections(nas);
            nas.VerifyIds();
            return nas;
        }

        private static void ProcessItem(DataManager manager, string xmlNode, XmlNamespaceManager nsManager, NASConnectionsMapper mapper, XMLPropertiesLoader propertiesLoader)
        {
            // Incremented before Task.Run, so the wait loop cannot see zero while a task is queued
            // but not yet started.
            Interlocked.Increment(ref counter);
            Task.Run(() =>
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // LoadXml throws on an empty fragment or one with more than one root element;
                    // the outer catch then records it as an ErrorNode.
                    doc.LoadXml(xmlNode);
                    XmlElement node = doc.DocumentElement;
                    try
                    {
                        var nasItem = XMLNodeReader.LoadItem(node, nsManager, mapper);
                        if (nasItem is not null) propertiesLoader.Load(node, nasItem);
                        if (nasItem is not null) manager.AddItem(nasItem);
                    }
                    catch (LoadPointException lpe)
                    {
                        // Rethrown unchanged, so a point-loading failure ends up as an ErrorNode
                        // like any other exception.
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // The full exception text, including the stack trace, becomes the error entry.
                    var log = ex.ToString();
                    manager.AddItem(new ErrorNode(log));
                }
                finally
                {
                    // Decrementing in finally means a failing task still counts as done, so the
                    // wait loop cannot hang on errors.
                    Interlocked.Decrement(ref counter);
                }
            });
        }
    }
}
