/*
 * Holds two default configuration strings written as JSON text with single-quoted strings, which
 * Newtonsoft.Json accepts. The platform string contains ###-delimited tokens such as
 * ###USERAGENT### that this class leaves as they are.
 */
namespace FenriVex.Browser.Utils
{
    public class QBPlatformJSON
    {
        public QBPlatformJSON()
        { }

        /// <summary>
        /// Flags appear in three forms, as 1, as bare true and as quoted 'true' or 'false' strings,
        /// so whoever reads a key gets the form written here.
        /// </summary>
        public static string qbPlatformJSON { get; } = @"{'QBBrowserPlatform': {'IsQBBrowserPlatformEnabled': 1, 'IsRfaEnabled': 1, 'isNonAdminNoRealmCheckEnabled': 1 },'QBBrowserConfig': {'PaymentsAuthURL': '','LogLevel': 1},'BrowserCoreConfig': {'BrowserEngine': 'CEF','IsSpinnerVisible': true,'IsOfflineExperienceRequired': true,'IsNativeExceptionHandlingRequired': true,'LogLevel': 1},'BrowserEngineConfig': {'UserAgentString': '###USERAGENT###','ProductVersion':'###PRODUCTVERSION###','LogLevel': 1, 'SchemaRegistrationDLLs' : 'ManagedCommon', 'ShowDevTools' : 'false','GenericBrowserWhitelistedUrls' : '.vendor.example,.ledger.example','DefaultAllowQBResourceAccess' :'false', 'DefaultAllowQBActiveXAccess' :'true', 'LegacyJavascriptBindingEnabled': 'true' , 'WcfEnabled' :'false', 'IncognetoMode':'###INCOGNITOMODE###', 'ClearCookiesOnClose':'###CLEARCACHEONCLOSE###'}}";

        public static string qbBrowserHandlerOptions { get; } = @"{'KeyBoardHandlerRequired' : true}";
    }
}
