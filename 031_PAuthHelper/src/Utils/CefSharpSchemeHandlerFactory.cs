using System;
using CefSharp;
using ManagedCommon.Utils.Tracing;

namespace PAuthHelper.Utils
{
    /// <summary>
    /// This is a custom class that implements the CefSharp ISchemeHandlerFactory Interface 
    /// to create custom scheme handlers for CEFSharp
    /// </summary>
    class CefSharpSchemeHandlerFactory : ISchemeHandlerFactory 
    {
        /// <summary>
        /// SCHEME NAME
        /// </summary>
        public static string SCHEME_NAME = "com.fenrivexdesktop.app";

        /// <summary>
        /// Constructor
        /// </summary>
        public CefSharpSchemeHandlerFactory()
        {
        }
        
        /// <summary>
        /// Implements Create method in ISchemeHandlerFactory Interface.
        /// This method is called back when scheme for a request matches the scheme 
        /// we have register the custom scheme handler
        /// </summary>
        /// <param name="browser"></param>
        /// <param name="frame"></param>
        /// <param name="schemeName"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            // Scheme names are compared exactly and case-sensitively, so only SCHEME_NAME as
            // written gets the custom handler.
            if (schemeName.Equals(SCHEME_NAME))
                return new CefSharpSchemeResourceHandler();
            // Returning null leaves any other scheme to CEF's default handling, as if no factory
            // were registered.
            return null;
        }
    }  
}
