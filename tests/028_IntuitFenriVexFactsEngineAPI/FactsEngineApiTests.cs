/*
 * Loads the API assembly by path and its type by name while the helpers assembly is absent. It
 * then checks that the calls return without effect: the two static calls do not throw and the
 * provider getter returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests.FactsEngineApi
{
    public class FactsEngineApiTests
    {
        [Fact]
        public void WithNoEngineTheCallsDoNothing()
        {
            // Found the way its caller finds it: by file name and type name beside the program.
            string dir = Path.GetDirectoryName(typeof(FactsEngineApiTests).Assembly.Location);
            Assert.False(File.Exists(Path.Combine(dir, "FactsEngine.Helpers.dll")));
            Type api = Assembly.LoadFrom(Path.Combine(dir, "FactsEngine.API.dll")).GetType("Intuit.FenriVex.FactsEngine.API.FactsEngineAPI");

            // Invoke takes a null target because these methods are static.
            api.GetMethod("RunNow").Invoke(null, null);
            api.GetMethod("NotifyQBStatus").Invoke(null, new object[] { new Dictionary<string, string> { { "OptInStatus", "true" } } });
            Assert.Null(api.GetMethod("GetFactValueProvider").Invoke(null, null));
        }
    }
}
