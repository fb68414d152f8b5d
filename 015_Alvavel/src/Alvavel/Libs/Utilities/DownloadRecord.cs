using System;
using System.IO;
using System.Xml.Serialization;

namespace Alvavel.Libs.Utilities
{
    /// <summary>
    /// Resume record of one download: where the file goes and how many of its bytes are already
    /// there, kept as a small XML file so that a stopped download can go on later.
    /// </summary>
    public class DownloadRecord
    {
        public class RecordData
        {
            public string DownloadFilePath;
            public long DownloadedBytes;
            public long TotalFileSize;
        }

        private string _XmlFilePath;
        private RecordData _Data = new RecordData();

        public DownloadRecord()
        {
        }

        /// <summary>
        /// Starts a new record for a download into downloadFilePath; nothing is written until Save.
        /// </summary>
        public void Initialize(string xmlPath, string downloadFilePath)
        {
            _XmlFilePath = xmlPath;
            _Data = new RecordData { DownloadFilePath = downloadFilePath };
        }

        /// <summary>
        /// Loads a record written by Save.
        /// </summary>
        public void Initialize(string xmlPath)
        {
            _XmlFilePath = xmlPath;
            XmlSerializer xs = new XmlSerializer(typeof(RecordData));
            using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.Read))
            {
                _Data = (RecordData)xs.Deserialize(fs);
            }
        }

        public string getDownloadFilePath()
        {
            return _Data.DownloadFilePath;
        }

        public long getDownloadedBytes()
        {
            return _Data.DownloadedBytes;
        }

        public long getTotalFileSize()
        {
            return _Data.TotalFileSize;
        }

        public string getXmlFilePath()
        {
            return _XmlFilePath;
        }

        public void Save(long downloaded, long total)
        {
            _Data.DownloadedBytes = downloaded;
            _Data.TotalFileSize = total;
            XmlSerializer xs = new XmlSerializer(typeof(RecordData));
            using (FileStream fs = new FileStream(_XmlFilePath, FileMode.Create, FileAccess.Write))
            {
                xs.Serialize(fs, _Data);
            }
        }
    }
}
