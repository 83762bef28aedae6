/*
 * Holds client files looked up by file path, with paths compared ignoring case, and tells whether
 * every file has a given extension.
 */
using System;
using System.Collections.ObjectModel;

namespace QfmModel
{
    /// <summary>
    /// Client files keyed by their path.
    /// </summary>
    public class ClientFileCollection : KeyedCollection<string, ClientFile>
    {
        public ClientFileCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public bool AreSameFileExtension(string extension)
        {
            foreach (var file in this)
            {
                if (!string.Equals(file.Extension, extension, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            // Reached only when no file mismatched, so an empty collection also returns true.
            return true;
        }

        protected override string GetKeyForItem(ClientFile item)
        {
            return item.FilePath;
        }
    }
}
