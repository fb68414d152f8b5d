/*
 * Checks a remote update description against the installed product. ReadUpdateXML fetches and
 * parses the XML through HTTPXmlReader and reports whether the product name in it matches. The
 * getters then return the version, update mode, message and download link that were read.
 * ReadUpdateXML must run before any getter, because the reader is only created there.
 */
using System;

namespace SolneTro
{
    public class EONUpdater
    {
        private HTTPXmlReader xmlReader;
        private String installedproductname;
        private String xmlupdatelink;

        public const String UPDATEMODE_SAMEVERSIONUPDATE = "SAME_VERSION_UPDATE";
        public const String UPDATEMODE_ALLVERSIONUPDATE = "ALL_VERSION_UPDATE";
        public const String UPDATEMODE_FORCEUPDATE = "FORCE_VERSION_UPDATE";

        public EONUpdater(String productName, String xmllink)
        {
            installedproductname = productName;
            xmlupdatelink = xmllink;
        }

        public Boolean ReadUpdateXML()
        {
            xmlReader = new HTTPXmlReader(xmlupdatelink);
            xmlReader.ReadUpdateXML();

            // The comparison is ordinal and case-sensitive, so a name that differs only in letter
            // case counts as unregistered.
            if (!installedproductname.Equals(xmlReader.getProductName()))
                return false;
            return true;
        }

        public String getNewProductVersion()
        {
            return xmlReader.getProductCurrentVersion();
        }

        public String getProductUpdateMode()
        {
            return xmlReader.getProductUpdateMode();
        }

        public String getProductUpdateMessage()
        {
            return xmlReader.getProductUpdateMessage();
        }

        public String getProductDownloadLink()
        {
            return xmlReader.getProductDownloadLink();
        }
    }
}
