/*
 * Carries one content entry's data as plain get/set properties over private fields, filled by the
 * repositories from local metadata or XML attributes; no property checks or changes the value it
 * is given.
 */
using System;

namespace BribeNor.Control.ContentRepository.Data
{
    public class ColiseumContent
    {
        /// <summary>
        /// Defaults to 0, the same value Convert assigns when an id is missing or not numeric.
        /// </summary>
        private int _ID;
        private string _Name;
        private string _Description;
        private string _Type;
        private string _ThumbnailURL;
        private string _PrototypeURL;
        /// <summary>
        /// Defaults to false; in this code only LocalRepository sets it, from the shape of the
        /// stored Source.
        /// </summary>
        private bool _IsAvaiableOnline;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string ThumbnailURL
        {
            get { return _ThumbnailURL; }
            set { _ThumbnailURL = value; }
        }

        public string PrototypeURL
        {
            get { return _PrototypeURL; }
            set { _PrototypeURL = value; }
        }

        public bool IsAvaiableOnline
        {
            get { return _IsAvaiableOnline;  }
            set { _IsAvaiableOnline = value; }
        }

    }



}
