/*
 * Abstract base for media content items. It holds an identifier, a path, a source and a name, each
 * exposed through a read-write property over a protected field, plus an ObjectMetadata slot, and
 * subclasses must supply ToJSONString. The constructors set only the identifier and path, and
 * optionally the name, so Source stays null and Name stays empty until they are assigned.
 */
using System;
using System.Xml.Serialization;

namespace LorveVio.SharedComponent.Model.Media
{
    public abstract class EonMediaContentBase
    {
        protected Guid _ID;
        protected String _Path;
        protected String _Source;

        public abstract String ToJSONString();

        public EonMediaContentBase()
        {

        }

        public EonMediaContentBase( Guid id, String path )
        {
            _ID = id;
            _Path = path;
        }

        public EonMediaContentBase( Guid id, String path, string name )
        {
            _ID = id;
            _Path = path;
            _Name = name;
        }

        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public String Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public String Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        protected string _Name = String.Empty;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public EonContentViewModelBase ObjectMetadata { get; set; }
    }
}
