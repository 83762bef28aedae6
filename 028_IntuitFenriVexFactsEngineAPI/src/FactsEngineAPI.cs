/*
 * Loads a fact engine implementation at run time from a helper assembly beside this one, and
 * exposes its operations through static methods. The static constructor runs Initialize once.
 * Initialize loads the assembly by reflection, calls a static factory method and stores the
 * engine's three methods as delegates. Each public method forwards to its delegate, traces and
 * swallows any exception, and does nothing or returns null when loading failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Intuit.FenriVex.FactsEngine.API
{
    public static class FactsEngineAPI
    {
        private static readonly string APIImplementationAssebmly;
        private static readonly string FactEngineFactory;
        private static readonly string CreatorMethodOnFactory;

        /// <summary>
        /// These stay null when initialization is skipped or fails, and the public methods check
        /// for null, so they then silently do nothing.
        /// </summary>
        private static Action<IDictionary<string, string>> notifyQBAction;
        private static Action runNowAction;
        private static Func<IFactValueProvider> getFactValueProviderAction;

        static FactsEngineAPI()
        {
            APIImplementationAssebmly = "FactsEngine.Helpers.dll";
            FactEngineFactory = "Intuit.FenriVex.FactsEngine.Helpers.QBFactEngineFactory";
            CreatorMethodOnFactory = "CreateFactEngine";

            // This runs after the three names are assigned because Initialize reads them.
            Initialize();
        }

        /// <summary>
        ///     Notify QB status with Context.
        /// </summary>
        /// <param name="qbContext">Entity context passed on to the fact engine</param>
        public static void NotifyQBStatus(IDictionary<string, string> qbContext)
        {
            try
            {
                if (notifyQBAction != null)
                {
                    notifyQBAction.Invoke(qbContext);
                }
            }
            catch (Exception exp)
            {
                Trace.TraceError("Error invoking FactEngineAPI NotifyQBStatus; Error:{0}", exp.ToString());
            }
        }

        /// <summary>
        ///     Asks the fact engine to run now.
        /// </summary>
        public static void RunNow()
        {
            try
            {
                if (runNowAction != null)
                {
                    runNowAction.Invoke();
                }
            }
            catch (Exception exp)
            {
                Trace.TraceError("Error invoking FactEngineAPI RunNow; Error:{0}", exp.ToString());
            }
        }

        /// <summary>
        ///     Gets an instance of Fact evaluation engine
        /// </summary>
        /// <returns>Factengine instance.</returns>
        public static IFactValueProvider GetFactValueProvider()
        {
            IFactValueProvider factEvaluationEngine = null;
            try
            {
                if (getFactValueProviderAction != null)
                {
                    factEvaluationEngine = getFactValueProviderAction.Invoke();
                }
            }
            catch (Exception exp)
            {
                Trace.TraceError("Error invoking FactEngineAPI GetFactValueProvider; Error:{0}", exp.ToString());
            }

            // This is null when no engine was loaded or the engine's call threw.
            return factEvaluationEngine;
        }

        private static void Initialize()
        {
            IFactEngine factEngine = null;

            try
            {
                string assemblyPath = GetAssemblyPath(APIImplementationAssebmly);
                // A missing helper assembly is treated as an expected case: it is traced as
                // information rather than an error, and all delegates are left null.
                if (!File.Exists(assemblyPath))
                {
                    Trace.TraceInformation("Unable to find assembly {0}; Skipping initialization", assemblyPath);
                    return;
                }
                var engineAssebmly = Assembly.LoadFile(assemblyPath);
                Type factoryType = engineAssebmly.GetType(FactEngineFactory);
                // If the type is not found, GetType returns null and this call throws; the catch
                // below traces it.
                var factMethod = factoryType.GetMethod(CreatorMethodOnFactory);

                // The factory method is static, so it is invoked with no target and no arguments;
                // a result that is not an IFactEngine becomes null and reaches the warning branch.
                factEngine = factMethod.Invoke(null, null) as IFactEngine;

                if (factEngine != null)
                {
                    // Each delegate is bound to this engine instance, which keeps the instance
                    // referenced through these static fields.
                    notifyQBAction = factEngine.NotifyQBStatus;
                    runNowAction = factEngine.RunFactEngineNow;
                    getFactValueProviderAction = factEngine.GetFactValueProvider;
                }
                else
                {
                    Trace.TraceWarning("Unable to create fact engine from factory");
                }
            }
            catch (Exception exp)
            {
                Trace.TraceError("Error creating fact engine using factory; Error:{0}", exp.ToString());
            }
        }

        private static string GetAssemblyPath(string assemblyName)
        {
            // The path resolves against the folder of the assembly holding this class, not the
            // current working directory.
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyName);
            return path;
        }
    }
}
