/*
 * Keeps a process-wide registry of browser controls keyed by string. Every method takes the same
 * lock, so threads can add, remove, look up and list controls without seeing the dictionary
 * mid-change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenriVex.Browser.Exceptions;

namespace FenriVex.Browser.Utils
{
    public sealed class BrowserControlStaticStore
    {
        static Dictionary<string,object> browserControlDict = new Dictionary<string, object>();
        static object _dictionaryControl = new object();

        /// <summary>
        /// The private constructor means the class is used only through its static members.
        /// </summary>
        BrowserControlStaticStore()
        {

        }

        /// <summary>
        /// Null or empty keys are ignored silently. Adding a key that is already present throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        public static void AddBrowserControl(string key, object value)
        {
            lock (_dictionaryControl)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    browserControlDict.Add(key, value);
                }
            }
        }

        public static void RemoveBrowserControl(string key)
        {
            lock (_dictionaryControl)
            {
                if (!string.IsNullOrEmpty(key) && browserControlDict.Keys.Contains(key))
                {
                    browserControlDict.Remove(key);
                }
            }
        }

        public static object GetBrowserControl(string key)
        {
            object ctrl = null;
            lock (_dictionaryControl)
            {
                if (!string.IsNullOrEmpty(key) && browserControlDict.Keys.Contains(key))
                {
                    ctrl = browserControlDict[key];
                }
            }

            return ctrl;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while other threads
        /// change the store.
        /// </summary>
        public static KeyValuePair<string, object>[] GetControls()
        {
            KeyValuePair<string, object>[] controls = null;

            lock (_dictionaryControl)
            {
                controls = browserControlDict.ToArray();
            }

            return controls;
        }
    }
}
