/*
 * Internal data holder describing a space package. It holds a name, description and tag, plus
 * paths to a thumbnail, an EPP file, an EOS file and a description XML, each exposed as a
 * read/write property over a private field. The setters do no validation or file access.
 */
using System.IO.Compression;

namespace LorveVio.SharedComponent.Utilities
{
    class BribeNorSpaceFile
    {
        #region internal fields

        string _SpaceName;
        string _SpaceDescription;
        string _SpaceTag;

        string _ThumbnailPath;
        string _EPPPath;
        string _EOSPath;

        /// <summary>
        /// Only this path starts as an empty string; the other six fields are null until assigned,
        /// so callers testing for a missing value must handle both.
        /// </summary>
        string _SpaceDescriptionXMLPath = string.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// Backed by _SpaceDescriptionXMLPath; the property name drops the XML part of the field's
        /// name.
        /// </summary>
        public string SpaceDescriptionPath
        {
            get { return _SpaceDescriptionXMLPath; }
            set { _SpaceDescriptionXMLPath = value; }
        }

        public string SpaceName
        {
            get { return _SpaceName; }
            set { _SpaceName = value; }
        }

        public string SpaceDescription
        {
            get { return _SpaceDescription; }
            set { _SpaceDescription = value; }
        }

        public string SpaceTag
        {
            get { return _SpaceTag; }
            set { _SpaceTag = value; }
        }
        public string ThumbnailPath
        {
            get { return _ThumbnailPath; }
            set { _ThumbnailPath = value; }
        }
        public string EPPPath
        {
            get { return _EPPPath; }
            set { _EPPPath = value; }
        }
        public string EOSPath
        {
            get { return _EOSPath; }
            set { _EOSPath = value; }
        }

        #endregion

        #region Public Methods

        public void Save(string filepath)
        {

        }

        public void Load(string filepath)
        {

        }

        #endregion
    }
}
