/*
 * Collects the uploader's components through chained With calls. On Initialize, it registers each
 * non-null component as the Factory's instance and publishes itself as the static current context.
 * Call order matters: the constructor registers the logger, and Initialize must run before
 * anything reads CurrentContext (such as the engine UID file path) or expects these registrations.
 * The Set methods act on whichever ICFMetadataProvider Factory returns, not on the property here.
 */
using System;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    public class EventUploaderContext
    {
        public IUploaderConfig EventUploaderConfig { get; private set; }
        public ICFMetadataProvider CFMetadataProvider { get; private set; }
        public IAnalyticsReporter EventAnalyticsReporter { get; private set; }
        public EventMap EventDecodeMap { get; private set; }
        public string FolderForPersistence { get; private set; }
        /// <summary>
        /// Shared by the whole process; the last context to run Initialize replaces any earlier
        /// one.
        /// </summary>
        private static EventUploaderContext currentContext = null;
        public static EventUploaderContext CurrentContext
        {
            get
            {
                // Reading before Initialize throws rather than returning null.
                if(currentContext == null)
                {
                    throw new Exception("EventUploaderContext is not initialized");
                }
                return currentContext;
            }
        }
        public EventUploaderContext(ILogger logger)
        {
            // A null logger leaves the Factory's existing logger registration in place.
            if (logger != null)
            {
                Factory.SetCreator(() => logger);
            }
        }

        public EventUploaderContext WithUploaderConfig(IUploaderConfig uploaderConfig)
        {
            this.EventUploaderConfig = uploaderConfig;
            return this;
        }

        public EventUploaderContext WithCFMetadataProvider(ICFMetadataProvider cfMetadata)
        {
            this.CFMetadataProvider = cfMetadata;
            return this;
        }


        /// <summary>
        /// Goes through Factory, so it updates the provider registered by Initialize, or whatever
        /// Factory supplies if none was given.
        /// </summary>
        public void SetCompanyFileGUID(string companyFileGUID)
        {
            var cfMetadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            cfMetadataProvider.UpdateCompanyGUID(companyFileGUID);
        }

        public void SetUserLicenseNumber(string licenseNumber)
        {
            var cfMetadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            cfMetadataProvider.UpdateLicenseNumber(licenseNumber);
        }

        public void SetQBVersion(string qbVersion)
        {
            var cfMetadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            cfMetadataProvider.UpdateQBVersion(qbVersion);
        }


        public EventUploaderContext WithAnalyticsReporter(IAnalyticsReporter analyticsReporter)
        {
            this.EventAnalyticsReporter = analyticsReporter;
            return this;
        }

        public EventUploaderContext WithEventMap(EventMap eventMap)
        {
            this.EventDecodeMap = eventMap;
            return this;
        }

        public EventUploaderContext WithFolderForPersistence(string folderForPersistence)
        {
            this.FolderForPersistence = folderForPersistence;
            return this;
        }

        /// <summary>
        /// Members left null are not registered, so Factory keeps supplying whatever it had; the
        /// folder for persistence is never registered and is reached only through CurrentContext.
        /// </summary>
        public void Initialize()
        {
            if (this.EventUploaderConfig != null)
            {
                // Each lambda reads the property when invoked, not a copy taken here.
                Factory.SetCreator(() => this.EventUploaderConfig);
            }
            else
            {
                // With no config given, the property is filled from whatever Factory supplies.
                this.EventUploaderConfig = Factory.GetInstance<IUploaderConfig>();
            }

            if (this.EventAnalyticsReporter != null)
            {
                Factory.SetCreator(() => this.EventAnalyticsReporter);
            }

            if (this.CFMetadataProvider != null)
            {
                Factory.SetCreator(() => this.CFMetadataProvider);
            }

            if (this.EventDecodeMap != null)
            {
                Factory.SetCreator(() => this.EventDecodeMap);
            }

            // Published last, after all registrations are in place.
            currentContext = this;
        }
    }
}
