using System.IO;

namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// Defines interface for UploaderDiagnostics
    /// </summary>
    public interface IUploaderDiagnostics
    {
        /// <summary>
        /// Adds the uploader entry
        /// </summary>
        /// <param name="context">Plugin Context</param>
        /// <param name="identifier">Identifier for context</param>
        /// <param name="value">Value to be stored</param>
        void AddEntry(string context, string identifier, string value);

        /// <summary>
        /// Adds the entry with same key to the ContextPersist
        /// </summary>
        /// <param name="context">The context of the key value pair.</param>
        /// <param name="identifier">The identifier of the key value pair.</param>
        /// <param name="value">The value.</param>
        void AddEntryWithSameKey(string context, string identifier, string value);

        /// <summary>
        /// Gets the uploader entry
        /// </summary>
        /// <param name="context">Plugin context</param>
        /// <param name="identifier">Identifier for context</param>
        /// <param name="value">Value to be retreived</param>
        /// <returns>Returns true if there is an entry, else false</returns>
        bool TryGetEntry(string context, string identifier, out string value);

        /// <summary>
        /// Dumps the contects to Stream.
        /// </summary>
        void DumpToStream(Stream stream);
    }
}
