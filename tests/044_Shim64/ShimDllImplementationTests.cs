/*
 * Tests ShimDllImplementation's load, property, method, configuration and error calls. Each test
 * sets two environment variables that the shipping helper reads, then restores them when disposed,
 * which xUnit does per test. The calls return 0 on success and 1 on failure, except
 * IsShipRushConfigured, which returns 1 for a configured pair. Each test unloads so that its
 * helper does not outlive it.
 */
using System;
using Shim64;
using Xunit;

namespace Tests.Shim64
{
    public class ShimDllImplementationTests : IDisposable
    {
        // what the installed ShipRush offers (read by the shipping DLL stand-in), put back afterwards
        readonly string oldMethods = Environment.GetEnvironmentVariable("SHIPRUSH_METHODS"),
            oldConfigured = Environment.GetEnvironmentVariable("SHIPRUSH_CONFIGURED");

        public ShimDllImplementationTests()
        {
            // This comma-separated list is what the helper treats as its available methods.
            Environment.SetEnvironmentVariable("SHIPRUSH_METHODS", "ShipPackage,VoidShipment");
            // This lists the pair 1 and 2 as the only configured entry.
            Environment.SetEnvironmentVariable("SHIPRUSH_CONFIGURED", "1:2");
        }

        public void Dispose()
        {
            // Restoring a null old value removes the variable, so a run that started without these
            // variables ends without them.
            Environment.SetEnvironmentVariable("SHIPRUSH_METHODS", oldMethods);
            Environment.SetEnvironmentVariable("SHIPRUSH_CONFIGURED", oldConfigured);
        }

        [Fact]
        public void PropertySetThroughTheHelperIsReadBack()
        {
            var shim = new ShimDllImplementation();
            try
            {
                Assert.Equal(0, shim.LoadShipRush("Interactive"));
                // A property set before a method call is read back unchanged through the ref
                // parameter.
                Assert.Equal(0, shim.SetShipRushProperty("Weight", "2.5"));
                string value = null;
                Assert.Equal(0, shim.GetShipRushProperty("Weight", ref value));
                Assert.Equal("2.5", value);
                Assert.Equal(0, shim.ExecuteShipRushMethod("ShipPackage"));
            }
            finally
            {
                shim.UnloadDLL();
            }
        }

        [Fact]
        public void MethodsAndCarrierAccountsAreThoseOfTheInstalledShipRush()
        {
            var shim = new ShimDllImplementation();
            try
            {
                Assert.Equal(0, shim.LoadShipRush("Interactive"));
                Assert.Equal(1, shim.IsShipRushConfigured(1, 2));
                // A pair not listed in SHIPRUSH_CONFIGURED reports 0.
                Assert.Equal(0, shim.IsShipRushConfigured(1, 3));
                // PrintManifest is not in SHIPRUSH_METHODS, so the call fails with 1. The reason
                // is then fetched separately, and that fetch itself returns 0.
                Assert.Equal(1, shim.ExecuteShipRushMethod("PrintManifest"));
                string error = null;
                Assert.Equal(0, shim.GetLastShipRushError(ref error));
                Assert.Equal("ShipRush has no method PrintManifest.", error);
            }
            finally
            {
                shim.UnloadDLL();
            }
        }

        [Fact]
        public void UnloadDllStartsAFreshHelperThatReportsItsError()
        {
            var shim = new ShimDllImplementation();
            Assert.Equal(0, shim.LoadShipRush("Interactive"));
            Assert.Equal(0, shim.SetShipRushProperty("Weight", "2.5"));
            // After unloading, later calls go to a fresh helper that has not been loaded.
            shim.UnloadDLL();

            // The fresh helper refuses the method, and its last error says it is not loaded.
            Assert.Equal(1, shim.ExecuteShipRushMethod("ShipPackage"));
            string error = null;
            Assert.Equal(0, shim.GetLastShipRushError(ref error));
            Assert.Contains("not loaded", error);
            // A second unload after the failed call leaves nothing running.
            shim.UnloadDLL();
        }
    }
}
