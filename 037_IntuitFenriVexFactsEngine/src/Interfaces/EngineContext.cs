namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the host hands the engine for a company file: whether tracking is on, where state is
    /// kept, and a creator per fact source type. CurrentContext is only available after Initialize.
    /// </summary>
    public class EngineContext
    {
        private static EngineContext currentContext;

        private readonly IDictionary<string, Func<IFactSource>> factSourceCreators =
            new Dictionary<string, Func<IFactSource>>(StringComparer.InvariantCultureIgnoreCase);

        public static EngineContext CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    throw new Exception("EngineContext is not initialized");
                }
                return currentContext;
            }
        }

        public bool TrackingEnabled { get; private set; }

        public string FolderForPersistence { get; private set; }

        public EngineContext WithTrackingEnabled(bool trackingEnabled)
        {
            this.TrackingEnabled = trackingEnabled;
            return this;
        }

        public EngineContext WithFolderForPersistence(string folderForPersistence)
        {
            this.FolderForPersistence = folderForPersistence;
            return this;
        }

        public EngineContext WithFactSource(string sourceTypeName, Func<IFactSource> creator)
        {
            this.factSourceCreators[sourceTypeName] = creator;
            return this;
        }

        /// <summary>
        /// A new source of the given type, or null for a type no creator was given for.
        /// </summary>
        public IFactSource GetFactSource(string sourceTypeName)
        {
            Func<IFactSource> creator;
            return this.factSourceCreators.TryGetValue(sourceTypeName, out creator) ? creator() : null;
        }

        public void Initialize()
        {
            currentContext = this;
        }
    }
}
