namespace Intuit.FenriVex.RecommendationsLib.Consumer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using Intuit.FenriVex.RecommendationsLib.Consumer.Interfaces;

    /// <summary>
    /// Factory to create instance of IRecommendationsProvider
    /// </summary>
    public class Factory
    {
        /// <summary>
        /// One shared fallback instance is handed to every caller, so all fallback users see the
        /// same empty list.
        /// </summary>
        private static IRecommendationsProvider defaultProvider = new DummyRecommendationsProvider();

        /// <summary>
        /// Creates instance of IRecommendationsProvider
        /// </summary>
        /// <param name="accessPointId"> Access point ID </param>
        /// <returns> Recommendations provider instance </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Returns instance of DummyRecommendationsProvider if the code fails to create instance of RecommendationsProvider")]
        public static IRecommendationsProvider CreateRecommendationsProviderInstance(string accessPointId)
        {
            // Starting with the fallback keeps the result non-null even if the call below throws.
            IRecommendationsProvider iRecommendationsProvider = Factory.defaultProvider;
            try
            {
                iRecommendationsProvider = GetProviderFromAssembly(accessPointId);
                if (iRecommendationsProvider == null)
                {
                    // A null from the loader means the component could not be created, so the
                    // fallback is used instead.
                    iRecommendationsProvider = Factory.defaultProvider;
                }
            }
            catch (Exception)
            {
                // return Dummy provider
            }
            // Never null: either the loaded provider or the shared fallback.
            return iRecommendationsProvider;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Returns instance of Null if the code fails to create instance of RecommendationsProvider")]
        private static IRecommendationsProvider GetProviderFromAssembly(string accessPointId)
        {
            IRecommendationsProvider iRecommendationsProvider = null;
            try
            {
                // The component is looked up next to this assembly's own file, not the working
                // directory; if it is absent, loading throws and null is returned.
                string dllFilePath = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "RecommendationsLib.dll");

                // Assumption is that the DLL will be copied to same folder during pacakge installation
                Assembly hintedAssembly = Assembly.LoadFile(dllFilePath);

                // Creating instance of provider class using activator
                iRecommendationsProvider = (IRecommendationsProvider)Activator.CreateInstance(hintedAssembly.GetType("Intuit.FenriVex.RecommendationsLib.RecommendationsProvider"), accessPointId);
            }
            catch (Exception)
            {
                // return Dummy Provider in the main method
            }

            // Null whenever loading, type lookup or construction fails; the caller substitutes the
            // fallback.
            return iRecommendationsProvider;
        }         
    }
}
