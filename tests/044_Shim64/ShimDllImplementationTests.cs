using Shim64;
using Xunit;

namespace Tests.Shim64
{
    public class ShimDllImplementationTests
    {
        [Fact]
        public void PropertySetThroughTheHelperIsReadBack()
        {
            var shim = new ShimDllImplementation();
            try
            {
                Assert.Equal(0, shim.LoadShipRush("Interactive"));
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
        public void UnloadDllStartsAFreshHelperThatReportsItsError()
        {
            var shim = new ShimDllImplementation();
            Assert.Equal(0, shim.LoadShipRush("Interactive"));
            Assert.Equal(0, shim.SetShipRushProperty("Weight", "2.5"));
            shim.UnloadDLL();

            Assert.Equal(1, shim.ExecuteShipRushMethod("ShipPackage"));
            string error = null;
            Assert.Equal(0, shim.GetLastShipRushError(ref error));
            Assert.Contains("not loaded", error);
            shim.UnloadDLL();
        }
    }
}
