using System;
using System.Collections.Generic;
using CLSCLientLibrary.Crypto;
using Intuit.FenriVex.FactsEngine.Interfaces;



namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// Simple service locator: each type maps to one creator delegate, invoked on every GetInstance
    /// call.
    /// </summary>
    public static class Factory
    {
        private static Dictionary<Type, System.Delegate> typeToCreator;

        static Factory()
        {
            typeToCreator = new Dictionary<Type, System.Delegate>();
            InitFactory();
        }

       

        private static void InitFactory()
        {
            // Reset drops every creator registered via SetCreator, not only the built-in ones.
            typeToCreator.Clear();
            // The defaults are new objects, so Reset also discards any state held by the previous
            // default instances.
            DefaultLogger = new DebugLogger();
            defaultEngineConfig = new EngineConfig();
            defaultEngineDiagnostics = new EngineDiagnostics();
            defaultPersistedEngineState = new PersistedEngineState();
            SetCreator(GetLogger);
            SetCreator(GetDefaultEngineConfig);
            SetCreator(GetDefaultEngineDiagnostics);
            SetCreator(GetDefaultPersistEngineState);
           
        }

        /// <summary>
        /// Resets the factory to default for a given type
        /// </summary>
        internal static void Reset()
        {
            InitFactory();
        }

        /// <summary>
        /// Gets an instance of an object of given type
        /// </summary>
        /// <typeparam name="T">Type of the object to retrieve</typeparam>
        /// <returns>Instance of the object of specified type</returns>
        public static T GetInstance<T>()
        {
            // The dictionary indexer throws KeyNotFoundException for a type never registered; the
            // null check only catches a delegate of the wrong type.
            Func<T> creator = typeToCreator[typeof(T)] as Func<T>;

            if (creator == null)
            {
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof(T)));
            }

            T retVal = creator.Invoke();
            // A creator returning null is treated as an error rather than handed to callers.
            if (retVal == null)
            {
                throw new Exception(string.Format("Could not get an instance for type:{0}", typeof(T)));
            }

            return retVal;
        }

        /// <summary>
        /// Sets a creator for a given type
        /// </summary>
        /// <typeparam name="T">Type for which the creator is to be specified</typeparam>
        /// <param name="creator">Creator that will create new objects of type specified</param>
        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Registering again for the same type replaces the previous creator.
            typeToCreator[typeof(T)] = creator;
        }

        #region Built-in factory method implementations

        private static ILogger DefaultLogger;

        private static ILogger GetLogger()
        {
            return DefaultLogger;
        }

        private static IEngineConfig defaultEngineConfig;

        /// <summary>
        /// Retrieves the default engine configuration
        /// </summary>
        /// <returns>Engine configuration</returns>
        public static IEngineConfig GetDefaultEngineConfig()
        {
            return defaultEngineConfig;
        }

        private static IEngineDiagnostics defaultEngineDiagnostics;

        /// <summary>
        /// Retrieves the default engine diagnostics
        /// </summary>
        /// <returns>Engine diagnostics</returns>
        public static IEngineDiagnostics GetDefaultEngineDiagnostics()
        {
            return defaultEngineDiagnostics;
        }

        private static IPersistedEngineState defaultPersistedEngineState;

        /// <summary>
        /// Retrieves the default persisted engine state
        /// </summary>
        /// <returns>Persisted engine state</returns>
        public static IPersistedEngineState GetDefaultPersistEngineState()
        {
            return defaultPersistedEngineState;
        }

        #endregion
    }
}
