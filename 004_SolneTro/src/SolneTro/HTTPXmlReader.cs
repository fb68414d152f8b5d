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
            xmldoc.XmlResolver = null;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            
            // Load the file.
            using (XmlReader reader = XmlReader.Create(currentURL, settings))
            {
                xmldoc.Load(reader);
            }
            
            // Get the XML root.
            XmlNode doc = xmldoc.DocumentElement;
            
            XmlNode child1 = doc.SelectSingleNode("ProductName");
            XmlNode child2 = doc.SelectSingleNode("CurrentVersion");
            XmlNode child3 = doc.SelectSingleNode("DownLoadLink");
            XmlNode child4 = doc.SelectSingleNode("UpdateMode");
            XmlNode child5 = doc.SelectSingleNode("UpdateMessage");
            
            productName = child1.InnerText;
            productCurrentVersion = child2.InnerText;
            productDownloadLink = child3.InnerText;
            productUpdateMode = child4.InnerText;
            productUpdateMessage = child5.InnerText;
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
