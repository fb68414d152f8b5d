/*
 * Loads a small XML update description from a URL or path and keeps the text of five child
 * elements of its root. ReadUpdateXML must be called before the getters, which return null until
 * then. Each call reloads the document and overwrites the stored values.
 */
using System;
using System.Xml; // For XmlDocument, XmlNode

namespace SolneTro
{
    public class HTTPXmlReader
    {
        private string currentURL;
        private string productName = null;
        private string productCurrentVersion = null;
        private string productDownloadLink = null;
        private string productUpdateMode = null;
        private string productUpdateMessage = null;
        
        public HTTPXmlReader(string szurl)
        {
            if (szurl.EndsWith("/"))
                currentURL = szurl.Substring(0, szurl.Length - 1);
            else
                currentURL = szurl;
        }

        public void ReadUpdateXML()
        {
            // Create an XmlDocument.
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver and DTD processing prohibited, Load throws on a document that
            // carries a DTD and fetches no external entities.
            xmldoc.XmlResolver = null;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            
            // Load the file.
            using (XmlReader reader = XmlReader.Create(currentURL, settings))
            {
                xmldoc.Load(reader);
            }
            
            // Get the XML root.
            XmlNode root = xmldoc.DocumentElement;
            
            // These are relative paths, so only direct children of the root match, and spelling
            // and case must agree exactly, as in DownLoadLink. A missing element gives null, and
            // the InnerText read below then throws. Fields assigned before that point keep their
            // new values and the later ones keep their old ones.
            XmlNode productNameNode = root.SelectSingleNode("ProductName");
            XmlNode currentVersionNode = root.SelectSingleNode("CurrentVersion");
            XmlNode downloadLinkNode = root.SelectSingleNode("DownLoadLink");
            XmlNode updateModeNode = root.SelectSingleNode("UpdateMode");
            XmlNode updateMessageNode = root.SelectSingleNode("UpdateMessage");
            
            productName = productNameNode.InnerText;
            productCurrentVersion = currentVersionNode.InnerText;
            productDownloadLink = downloadLinkNode.InnerText;
            productUpdateMode = updateModeNode.InnerText;
            productUpdateMessage = updateMessageNode.InnerText;
        }

        public string getProductName()
        {
            return productName;
        }

        public string getProductCurrentVersion()
        {
            return productCurrentVersion;
        }

        public string getProductDownloadLink()
        {
            return productDownloadLink;
        }

        public string getProductUpdateMode()
        {
            return productUpdateMode;
        }

        public string getProductUpdateMessage()
        {
            return productUpdateMessage;
        }
    }
}
