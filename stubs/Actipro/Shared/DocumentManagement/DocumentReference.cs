// Stand-in for Actipro's ActiproSoftware.Windows.DocumentManagement.DocumentReference: a plain
// IDocumentReference for a file.
using System;

namespace ActiproSoftware.Windows.DocumentManagement
{
    /// <summary>
    /// Rejects a null location; shows Name, else the location's local path.
    /// </summary>
    public class DocumentReference : IDocumentReference
    {
        public DocumentReference(Uri location)
        {
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            this.Location = location;
        }

        public Uri Location { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.Name) ? this.Location.LocalPath : this.Name;
        }
    }
}
