/*
 * Builds a recent-documents entry from a file path, name and description, and adds it to the given
 * manager. A null manager or an empty path is skipped without any error.
 */
using System;
using ActiproSoftware.Windows.DocumentManagement;

namespace LorveVio.SharedComponent
{
    /// <summary>
    /// Adds an opened file to the recent-documents list of the application menu.
    /// </summary>
    public static class DocumentReferenceGenerator
    {
        public enum DocumentType
        {
            Simulation,
            /// <summary>
            /// EonSimulation is an alias of Simulation and has the same underlying value, so
            /// comparisons and switches cannot tell the two apart.
            /// </summary>
            EonSimulation = Simulation,
            Scene,
            Prototype
        }

        public static void AddDocumentReference(RecentDocumentManager manager, string name, string description, string path, DocumentType type)
        {
            // A null manager or an empty path returns at once, so no entry is added and the caller
            // is not told.
            if (manager == null || string.IsNullOrEmpty(path))
                return;

            // GetFullPath resolves a relative path against the current directory, because the Uri
            // constructor needs an absolute path here.
            DocumentReference reference = new DocumentReference(new Uri(System.IO.Path.GetFullPath(path)));
            reference.Name = name;
            reference.Description = description;
            manager.Add(reference);
        }
    }
}
