/*
 * Holds process-wide registries that map types and source names to creator delegates, plus a
 * console logger used until another ILogger creator is registered. The static constructor
 * registers the default logger. GetInstance, GetParameterFetcherInstance and
 * GetRecommendationEngineInstance look up a creator, invoke it on every call and throw when the
 * creator is absent or returns null. LibraryContext fills the name-keyed registries and can
 * replace the logger, and Reset restores the console logger.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    /// <summary>
    /// Writes every level identically to the console, and the source argument is not included in
    /// the output.
    /// </summary>
    internal class DebugLogger : ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            this.WriteLog(source, message, args);
        }

        public void LogInfo(string source, string message, params object[] args)
        {
            this.WriteLog(source, message, args);
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            this.WriteLog(source, message, args);
        }

        public void LogError(string source, string message, params object[] args)
        {
            this.WriteLog(source, message, args);
        }

        private void WriteLog(string source, string message, object[] args)
        {
            Console.WriteLine(this.GetLogMessage(source, message, args));
        }

        private string GetLogMessage(string source, string message, params object[] args)
        {
            var messageWithFormat = message;
            if (args != null && args.Length > 0)
            {
                // Formats only when arguments are supplied, so a message containing braces logged
                // with null args prints unchanged; LogInfo("X", "done", null) prints "done".
                messageWithFormat = string.Format(message, args);
            }

            return messageWithFormat;
        }
    }

    public static class Factory
    {
        /// <summary>
        /// Stores each creator as a Delegate keyed by the type it produces; GetInstance casts it
        /// back to Func&lt;T&gt;.
        /// </summary>
        private static Dictionary<Type, Delegate> typeToCreator = new Dictionary<Type, Delegate>();

        private static Dictionary<string, Func<IParameterFetcher>> parameterFetcherCreators = new Dictionary<string, Func<IParameterFetcher>>(StringComparer.OrdinalIgnoreCase);

        private static Dictionary<string, Func<IRecommendationEngine>> recommendationEngineCreators = new Dictionary<string, Func<IRecommendationEngine>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One shared instance, so every default ILogger request returns this same object.
        /// </summary>
        private static ILogger DefaultLogger = new DebugLogger();

        static Factory()
        {
            InitFactory();
        }

        private static void InitFactory()
        {
            SetCreator<ILogger>(GetLogger);
        }

        internal static void Reset()
        {
            // Only re-registers the ILogger creator; engine and fetcher registrations keep their
            // current values.
            InitFactory();
        }

        public static T GetInstance<T>()
        {
            // An unregistered type throws KeyNotFoundException from the indexer, so the custom
            // message below is not reached in that case.
            var creator = typeToCreator[typeof(T)] as Func<T>;
            if (creator == null)
            {
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof(T)));
            }

            // Invoked on every call, so whether callers share an instance depends on the creator.
            var instance = creator.Invoke();
            if (instance == null)
            {
                throw new Exception(string.Format("Could not get an instance for type:{0}", typeof(T)));
            }

            return instance;
        }

        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Overwrites any earlier creator for the same type.
            typeToCreator[typeof(T)] = creator;
        }

        public static IParameterFetcher GetParameterFetcherInstance(string parameterSource)
        {
            Func<IParameterFetcher> parameterFetcherCreator = null;
            // Names match ignoring case; a null name makes TryGetValue throw
            // ArgumentNullException.
            parameterFetcherCreators.TryGetValue(parameterSource, out parameterFetcherCreator);
            if (parameterFetcherCreator == null)
            {
                throw new Exception(String.Format("Could not get IParameterFetcher creator for {0}", parameterSource));
            }

            IParameterFetcher instance = parameterFetcherCreator.Invoke();
            if (instance == null)
            {
                throw new Exception(string.Format("Could not create an instance of IParameterFetcher for {0}", parameterSource));
            }

            return instance;
        }

        public static IRecommendationEngine GetRecommendationEngineInstance(string recommendationSource)
        {
            Func<IRecommendationEngine> recommendationEngineCreator = null;
            // Same lookup rules as the fetcher registry: case-insensitive name, and a custom
            // Exception when nothing is registered.
            recommendationEngineCreators.TryGetValue(recommendationSource, out recommendationEngineCreator);

            if (recommendationEngineCreator == null)
            {
                throw new Exception(String.Format("Could not get IRecommendationEngine creator for {0}", recommendationSource));
            }

            IRecommendationEngine instance = recommendationEngineCreator.Invoke();
            if (instance == null)
            {
                throw new Exception(string.Format("Could not create an instance of IRecommendationEngine for {0}", recommendationSource));
            }

            return instance;
        }

        internal static void SetParameterFetcherCreator(string parameterSource, Func<IParameterFetcher> creator)
        {
            if (string.IsNullOrEmpty(parameterSource))
            {
                throw new ArgumentNullException("parameterSource");
            }
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Registering a name again replaces the previous creator.
            parameterFetcherCreators[parameterSource] = creator;
        }

        internal static void SetRecommendationEngineCreator(string recommendationSource, Func<IRecommendationEngine> creator)
        {
            if (string.IsNullOrEmpty(recommendationSource))
            {
                throw new ArgumentNullException("recommendationSource");
            }
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            recommendationEngineCreators[recommendationSource] = creator;
        }

        private static ILogger GetLogger()
        {
            return DefaultLogger;
        }
    }
}
