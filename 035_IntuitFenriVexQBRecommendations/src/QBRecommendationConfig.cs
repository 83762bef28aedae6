/*
 * Sets up the recommendation library: it reads the access-point XML from the data folder reported
 * by ProxyToQb, rejects an empty configuration, stores its fingerprint timeout, and registers
 * creators for the "ACE" parameter fetcher and the "FingerPrints" and "MessageDB" engines before
 * initializing the library context. The fingerprint creator reads the timeout from shared static
 * state when it runs, so the configured value applies only to engines created after Initialize has
 * stored it. Setup failures are logged and not rethrown.
 */
using Intuit.FenriVex.RecommendationsLib;
using Intuit.FenriVex.RecommendationsLib.Interfaces;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System;
using System.IO;

namespace Intuit.FenriVex.QBRecommendations
{
    static public class QBRecommendationConfig
    {
        /// <summary>
        /// Holds 5 seconds until Initialize replaces it with the value from the access-point
        /// configuration.
        /// </summary>
        private static TimeSpan DefaultFingerprintServerTimeout = TimeSpan.FromSeconds(5);
        private static readonly string PathToAccessPointsConfigFile = @"Components\messages\QBAccessPointsConfig.mcm";

        static public void Initialize()
        {
            TraceMessage.Info("Initialize() of recommendation library context starts...");
            try
            {
                var libraryContext = new LibraryContext(logger: new WrapperToQBLogger());

                AccessPointCollection accessPointCollection = AccessPointCollection.FromXml(ReadAccessPointsConfigFile());

                // A null collection or zero access points becomes an exception, so the catch below
                // logs it and the library context is never initialized.
                if (accessPointCollection == null || accessPointCollection.GetNoOfAccessPoints() == 0)
                {
                    throw new Exception("No access points configured"); 
                }

                // Stored before the creators are registered so that fingerprint engines built
                // afterwards pick up the configured timeout instead of the default.
                DefaultFingerprintServerTimeout = accessPointCollection.FingerprintServerTimeout;

                libraryContext.WithAccessPointCollection(accessPointCollection)
                    .AddParameterFetcherCreator("ACE", CreateAceParameterFetcher)
                    .AddRecommendationEngineCreator("FingerPrints", CreateFingerprintsRecommendationEngine)
                    .AddRecommendationEngineCreator("MessageDB", CreateMsgDBRecommendationEngine)
                    .Initialize();
				TraceMessage.Info("Number of access points configured:" + accessPointCollection.GetNoOfAccessPoints());
			}
            catch (Exception ex)
            {
                // Errors are only logged; Initialize returns normally and callers get no signal
                // that setup failed.
                TraceMessage.Error("Error during initializing recommendation library context;" + ex.ToString());
            }
            finally
            {
                TraceMessage.Info("Initialize() of recommendation library context ends.");
            }
        }

        private static IParameterFetcher CreateAceParameterFetcher()
        {
            return new ACEValueFetcher();
        }

        private static IRecommendationEngine CreateFingerprintsRecommendationEngine()
        {
            // URL and timeout are read each time an engine is created, not when the creator is
            // registered.
            return new FPRecommendationEngine(GetFingerPrintsServerURL(), GetFingerPrintsRequestTimeOut());
        }

        private static IRecommendationEngine CreateMsgDBRecommendationEngine()
        {
            return new MsgDBRecommendationEngine();
        }

        private static string GetFingerPrintsServerURL()
        {
            string finger_print_URL = string.Empty;
            ManagedCommon.QBEnvironment.QBEnvironment qbEnvironment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            if (qbEnvironment != null)
            {
                finger_print_URL = qbEnvironment.ReadBaseURLForKey("FingerprintServerHost");
                // The "{0}" is left in as a format placeholder; a base value B becomes
                // "B{0}?as=xml". When no environment is created, the empty string is returned.
                finger_print_URL += "{0}?as=xml";
            }
            return finger_print_URL;
        }

        private static TimeSpan GetFingerPrintsRequestTimeOut()
        {
            return DefaultFingerprintServerTimeout;
        }

        private static string ReadAccessPointsConfigFile()
        {
            string accessPointsConfigFile = string.Empty;
            ProxyToQb proxyToQb = new ProxyToQb();
            if (proxyToQb != null)
            {
                string dataFolder = proxyToQb.GetDataFolder();
                if (!string.IsNullOrEmpty(dataFolder))
                {
                    // Example: data folder D gives D\Components\messages\QBAccessPointsConfig.mcm.
                    accessPointsConfigFile = Path.Combine(dataFolder, PathToAccessPointsConfigFile);
                }
            }

            // Without a data folder the path stays empty and ReadAllText throws, which the catch
            // in Initialize logs.
            return System.IO.File.ReadAllText(accessPointsConfigFile);
        }
    }
}
