/*
 * Static helpers that read or write one value in an XML file addressed by an XPath, and that pack
 * files into a zip archive held in memory. Each XML helper loads the whole file and acts on the
 * first node that matches. A missing file reads as empty and is left unwritten. Errors are logged
 * and then rethrown.
 */
using System;
using System.IO.Compression;
using NLog;
using System.Xml;
using System.IO;

namespace StatEntry_GameClock
{
    public class Utils
    {
        private static Logger logger_ = LogManager.GetCurrentClassLogger();


        public static string GetXMLValue(string filePath, string nodePath)
        {
            try
            {
                // A missing file returns the same empty string as a missing node, so a caller
                // cannot tell the two cases apart.
                if (!File.Exists(filePath)) return "";
                XmlDocument doc = new XmlDocument();
                // A null resolver stops external DTDs and entities from being fetched during
                // parsing.
                doc.XmlResolver = null;
                doc.LoadXml(File.ReadAllText(filePath));
                XmlNode node = doc.SelectSingleNode(nodePath);
                // InnerText joins the text of all descendants, so an element with children returns
                // their combined text.
                return (node != null) ?  node.InnerText : "";
            }
            catch (Exception ex)
            {
                logger_.Error(ex);
                throw ex;
            }
        }

        public static void SetXMLValue(string filePath, string nodePath, string value)
        {
            try
            {
                // The file is never created here, so a missing file means nothing is written.
                if (!File.Exists(filePath)) return;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(File.ReadAllText(filePath));
                if (doc.SelectSingleNode(nodePath) == null)
                {
                    //create the node
                    string[] nodes = nodePath.Split('/');
                    // The last path segment becomes the element name, so "/Settings/Port" creates
                    // a Port element.
                    XmlNode newNode = doc.CreateNode("element", nodes[nodes.Length - 1], "");
                    newNode.InnerText = value;
                    XmlElement root = doc.DocumentElement;
                    // The new node goes under its parent path, or under the root where that is missing.
                    int last = nodePath.LastIndexOf('/');
                    // For "/Settings/Port", last is 9 and the parent path is "/Settings". For
                    // "Port" (-1) or "/Port" (0), no parent lookup is made and the node goes under
                    // the root.
                    XmlElement parent = (last > 0 ? doc.SelectSingleNode(nodePath.Substring(0, last)) : null) as XmlElement;
                    (parent ?? root).AppendChild(newNode);
                }
                else
                {
                    doc.SelectSingleNode(nodePath).InnerText = value;
                }
                // Save rewrites the whole file, including nodes that were not changed.
                doc.Save(filePath);
            }
            catch (Exception ex)
            {
                logger_.Error(ex);
                throw ex;
            }
        }

        public static byte[] AddFilesToZipFromMemory(string[] filePaths)
        {
            try
            {
                logger_.Debug("AddFilesToZipFromMemory");
                using (var memoryStream = new MemoryStream())
                {
                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create))
                    {
                        // Paths whose files do not exist are skipped silently, but the debug log
                        // below still counts them, because it reports filePaths.Length.
                        foreach (string filePath in filePaths)
                        {
                            FileInfo fileToCompress = new FileInfo(filePath);
                            if (fileToCompress.Exists)
                                archive.CreateEntryFromFile(fileToCompress.FullName, fileToCompress.Name);
                        }
                    }
                    // The archive has been disposed by this point, which writes the zip's central
                    // directory. Calling ToArray inside the inner using would return an incomplete
                    // archive.
                    logger_.Debug("Added {0} files to byte array", filePaths.Length);
                    return memoryStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                logger_.Error(ex);
                throw ex;
            }
        }
    }
}
