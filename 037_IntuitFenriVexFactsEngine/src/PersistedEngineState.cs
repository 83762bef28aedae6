/*
 * Keeps engine state in an XML file under the current engine context's persistence folder:
 * Initialize loads it through the base class's Load when the file exists, and Save writes it back
 * with DumpToStream.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System.IO;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Engine state kept in FactsEngineState.xml in the engine context's folder for persistence;
    /// read on first use, written by Save.
    /// </summary>
    public class PersistedEngineState : ContextPersist, IPersistedEngineState
    {
        private const string FileName = "FactsEngineState.xml";

        public PersistedEngineState() : base("FactEngineState", "StateInfo") { }

        protected override void Initialize()
        {
            if (File.Exists(FilePath))
            {
                using (Stream stream = File.OpenRead(FilePath))
                {
                    Load(stream);
                }
            }
        }

        public void Save()
        {
            // File.Open does not create folders, so the persistence folder must exist first;
            // FileMode.Create replaces any older file.
            Directory.CreateDirectory(EngineContext.CurrentContext.FolderForPersistence);
            using (Stream stream = File.Open(FilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                DumpToStream(stream);
            }
        }

        private static string FilePath
        {
            // Resolved on every access, so it follows whichever context is current.
            get { return Path.Combine(EngineContext.CurrentContext.FolderForPersistence, FileName); }
        }
    }
}
