using Intuit.FenriVex.RecommendationsLib.Interfaces;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Intuit.FenriVex.QBRecommendations
{
    /// <summary>
    /// Fills a parameter dictionary from native feature variables, replacing each requested key
    /// with its "u.ace." prefixed form.
    /// </summary>
    public class ACEValueFetcher : IParameterFetcher
    {
        [DllImport("FeaturesBridge.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetACEVariableValue(string aceVariable);

        /// <summary>
        /// Read all keys of parameters and get their values from ACE
        /// Save the result back into parameters with the key prefixed by "u.ace."
        /// </summary>
        /// <param name="parameters">It contains the keys of parameters that needs to be fetched. 
        /// Based on the key values, it will be filled with the corresponding parameter values.
        /// </param>

        public void GetParameterValues(IDictionary<string, string> parameters)
        {
            TraceMessage.Info("GetParameterValues() of ACEValueFetcher starts...");

            //The dictionary is cleared before it is refilled.
            //Need to create a list of keys to enumerate
            List<string> keys = new List<string>(parameters.Keys);

            //To fetch the value using ACE, we have to call ACE's function to get the variable value.
            //After getting value, it is added to parameters with its key.

            parameters.Clear();

            // Enumerates the copied key list, since the dictionary itself was cleared and is being
            // refilled inside this loop.
            foreach (string key in keys)
            {
                // One native call per key; for key "X" the stored entry becomes "u.ace.X".
                // Duplicate prefixed names overwrite, so the last one wins.
                String value = GetACEVariableValue(key);

                //Prepend "u.ace." to the parameter name before filling in the dictionary. 
                string fullParamName = string.Format("u.ace.{0}", key);

                //Fill it with value and key.
                parameters[fullParamName] = value;
            }

            TraceMessage.Info("GetParameterValues() of ACEValueFetcher ends.");
        }
    }
}
