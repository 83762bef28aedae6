/*
 * Creates a resource handler only for requests whose scheme name equals SCHEME_NAME and returns
 * null for every other scheme.
 */
using CefSharp;
using System;


namespace WebmailOAuthHelper.Utils
{
      internal class CefSharpSchemeHandlerFactory : ISchemeHandlerFactory
      {
            /// <summary>
            /// Public, static and not readonly, so any code can change the matched name before
            /// Create runs.
            /// </summary>
            public static string SCHEME_NAME = "com.fenrivexdesktop.app";
         
            public CefSharpSchemeHandlerFactory()
             {
             }

            public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
            {
                // string.Equals is ordinal and case-sensitive, so a name differing only in letter
                // case gets null.
                if (schemeName.Equals(CefSharpSchemeHandlerFactory.SCHEME_NAME))
                {
                  return new CefSharpSchemeResourceHandler();
                }

                return null;
            }
        
    }
}
