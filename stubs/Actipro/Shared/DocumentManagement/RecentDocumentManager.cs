// Stand-in for Actipro's ActiproSoftware.Windows.DocumentManagement.RecentDocumentManager: the
// list of recently opened documents, newest first, saved to and read from an XML string.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.DocumentManagement
{
    public class RecentDocumentManager
    {
        private readonly ObservableCollection<IDocumentReference> recentDocuments = new ObservableCollection<IDocumentReference>();

        public RecentDocumentManager()
        {
            this.MaxDocumentCount = 10;
        }

        /// <summary>
        /// Newest first; the recent documents menu shows this list.
        /// </summary>
        public ObservableCollection<IDocumentReference> RecentDocuments
        {
            get { return this.recentDocuments; }
        }

        public int MaxDocumentCount { get; set; }

        /// <summary>
        /// Puts the document at the top of the list (moving it there if it is already listed) and
        /// drops the oldest beyond MaxDocumentCount.
        /// </summary>
        public void Add(IDocumentReference documentReference)
        {
            if (documentReference == null)
            {
                throw new ArgumentNullException("documentReference");
            }

            foreach (IDocumentReference existing in this.recentDocuments.Where(d => d.Location == documentReference.Location).ToList())
            {
                this.recentDocuments.Remove(existing);
            }
            this.recentDocuments.Insert(0, documentReference);
            while (this.recentDocuments.Count > this.MaxDocumentCount)
            {
                this.recentDocuments.RemoveAt(this.recentDocuments.Count - 1);
            }
        }

        public string Serialize()
        {
            var root = new XElement("RecentDocuments",
                this.recentDocuments.Select(d => new XElement("Document",
                    new XAttribute("Location", d.Location.AbsoluteUri),
                    new XAttribute("Name", d.Name ?? string.Empty),
                    new XAttribute("Description", d.Description ?? string.Empty))));
            return root.ToString();
        }

        /// <summary>
        /// Replaces the list with the one in the XML written by Serialize.
        /// </summary>
        public void Deserialize(string data)
        {
            XElement root = XElement.Parse(data);
            this.recentDocuments.Clear();
            foreach (XElement element in root.Elements("Document"))
            {
                Uri location;
                if (Uri.TryCreate((string)element.Attribute("Location"), UriKind.Absolute, out location))
                {
                    this.recentDocuments.Add(new DocumentReference(location)
                    {
                        Name = (string)element.Attribute("Name"),
                        Description = (string)element.Attribute("Description"),
                    });
                }
            }
        }
    }
}
