/*
 * Reads typed settings out of a loosely typed parameter object. Each getter fetches a string
 * through ExpandoHelper and converts it to T: enums go through Enum.Parse, which accepts a name or
 * a number, and anything else goes through Convert.ChangeType. When the value is missing, empty or
 * fails to convert, the getter returns the caller's default and logs the failure instead of
 * throwing. The constructor also keeps a callback taking a RoaStatus and an IAuthHandler, for
 * callers to invoke.
 */
using System;
using System.Dynamic;
using System.Reflection;
using System.Security.Policy;
using BrowserCore.Interfaces;
using FenriVex.Browser.AuthUtils;

namespace FenriVex.Browser.Utils
{
    public class AuthParams
    {
        private dynamic _browserParam;
        private IBrowserLogger _browserLogger;
        public Action<SetUp.Utils.RoaStatus, IAuthHandler> callback;

        public AuthParams(object browserParam, Action<SetUp.Utils.RoaStatus, IAuthHandler> callBackParam, IBrowserLogger browserLogger)
        {
            _browserLogger = browserLogger;
            _browserParam = browserParam;
            callback = callBackParam;
        }

        /// <summary>
        /// Splits the value on delimiter and converts each piece, so "1,2,3" with ',' and T=int
        /// gives {1,2,3}. If any piece fails, the whole array is dropped and defaultValue is
        /// returned, never a partly filled array.
        /// </summary>
        public T[] GetBrowserValuesAsArray<T>(string param, char delimiter, T[] defaultValue)
        {
            T[] returnValue = defaultValue;
            
            try
            {
                string listStr = Utils.ExpandoHelper.getValueFromExpandoObj(_browserParam, param);

                if (!String.IsNullOrEmpty(listStr))
                {
                    var paramsArr = listStr.Split(delimiter);

                    if (paramsArr.Length > 0)
                    {
                        returnValue = new T[paramsArr.Length];
                        for (int i = 0; i < paramsArr.Length; i++)
                        {
                            // Enum types need Enum.Parse because Convert.ChangeType cannot turn a
                            // string into an enum.
                            if (typeof(T).GetTypeInfo().IsEnum)
                            {
                                returnValue[i] = (T)Enum.Parse(typeof(T), paramsArr[i]);
                            }
                            else
                            {
                                returnValue[i] = (T)Convert.ChangeType(paramsArr[i], typeof(T));
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                _browserLogger.Error("AppShellV2: Exception occured in GetBrowserValuesAsArray = " + ex.Message);
                returnValue = defaultValue;
            }

            return returnValue;
        }

        public T GetBrowserParamValue<T>(string param, T defaultValue)
        {
            T returnValue = defaultValue;
            try
            {
                string s = Utils.ExpandoHelper.getValueFromExpandoObj(_browserParam, param);
                if (!String.IsNullOrEmpty(s))
                {
                    if (typeof(T).GetTypeInfo().IsEnum)
                    {
                        // Enums return at once. Other types fall through to the shared return, so
                        // a conversion exception still leaves defaultValue in place.
                        return (T)(Enum.Parse(typeof(T), s));
                    }
                    returnValue = (T)Convert.ChangeType(s, typeof(T));
                }
            }
            catch (Exception ex)
            {
                _browserLogger.Error("AppShellV2: Exception occured in GetBrowserParamValue = " + ex.Message);
            }
            return returnValue;
        }
    }
}
