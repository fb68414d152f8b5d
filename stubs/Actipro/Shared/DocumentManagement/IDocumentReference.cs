// Stand-in for Actipro's ActiproSoftware.Windows.DocumentManagement.IDocumentReference: one
// entry of the recent documents list.
using System;

namespace ActiproSoftware.Windows.DocumentManagement
{
    public interface IDocumentReference
    {
        /// <summary>
        /// Where the document is; callers open Location.LocalPath.
        /// </summary>
        Uri Location { get; }

        string Name { get; }

        string Description { get; }
    }
}
