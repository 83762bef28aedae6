/*
 * Fetches message data for a context id from the native FeaturesBridge library and turns it into
 * recommendations through MessageData.FromXml, reporting whether anything usable came back. The
 * engine declares itself usable on both foreground and background threads.
 */
using Intuit.FenriVex.RecommendationsLib.Consumer;
using Intuit.FenriVex.RecommendationsLib.Interfaces;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Intuit.FenriVex.QBRecommendations
{
    // A class that supports the recommendation engine that provides recommendation from message DB
    public class MsgDBRecommendationEngine : IRecommendationEngine
    {
        [DllImport("FeaturesBridge.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetMessgeDataFromMsgDB(string contextName);

        public EngineThreadSupport ThreadSupport
        {
            get
            {
                // Both flags are combined, so the engine may be run on either kind of thread.
                return EngineThreadSupport.ForeGround | EngineThreadSupport.BackGround;
            }
        }

        /// <summary>
        /// Succeeded only when the store returns at least one valid message; an empty reply, no
        /// parsed entries or any exception all give Failed with null recommendations.
        /// </summary>
        public virtual ProviderStatus GetRecommendations(string contextId, IDictionary<string, string> reParameters, out IList<Recommendation> recommendations)
        {
            TraceMessage.Info("GetRecommendations() of MsgDBRecommendationEngine starts...");

            ProviderStatus recoProviderStatus = ProviderStatus.Failed;
            // Assigned before the try so the out parameter has a value even when the native call
            // or the parsing throws; a throw inside FromXml leaves it null because the assignment
            // never happens.
            recommendations = null;
            try
            {
                string msgData = MsgDBRecommendationEngine.GetMessgeDataFromMsgDB(contextId);
                if (!string.IsNullOrEmpty(msgData))
                {
                    recommendations = MessageData.FromXml(msgData);
                    if (recommendations.Count > 0)
                    {
                        recoProviderStatus = ProviderStatus.Succeeded;
                    }
                    else
                    {
                        // An empty parsed list is reported as null, the same as when the store
                        // returns nothing.
                        recommendations = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers learn of it only through
                // the Failed status.
                TraceMessage.Error("Error during getting recommendation from MessageDB;" + ex.ToString());
            }
            // Example: three valid ButtonContext entries log 3; any failure logs 0 because
            // recommendations is null then.
            TraceMessage.Info(string.Format("Number of Recommendatios received from MessageDB:{0}", recommendations == null ? 0 : recommendations.Count));
            TraceMessage.Info("GetRecommendations() of MsgDBRecommendationEngine ends.");
            return recoProviderStatus;
        }
    }
}
