// Stands in for the shipping manager wrapper (ShippingMgrWrapper): the managed side of the shipping calls the
// features bridge (040) makes. Each call goes to the 64-bit shim (044's Shim64.ShimDllImplementation), which passes it
// on to the 32-bit shipping DLL; one shim for the process.
using Shim64;

namespace ShippingMgrWrapper
{
    public static class ShippingMgrWrpr
    {
        private static readonly ShimDllImplementation shim = new ShimDllImplementation();

        public static int LoadShipRushWrpr(string sMode)
        {
            return shim.LoadShipRush(sMode);
        }

        public static int UnloadShipRushWrpr()
        {
            return shim.UnloadShipRush();
        }

        /// <summary>sValue comes back holding the property's value.</summary>
        public static int GetShipRushPropertyWrpr(string sPropertyName, ref string sValue)
        {
            return shim.GetShipRushProperty(sPropertyName, ref sValue);
        }

        public static int SetShipRushPropertyWrpr(string sPropertyName, ref string sValue)
        {
            return shim.SetShipRushProperty(sPropertyName, sValue);
        }

        public static int ExecuteShipRushMethodWrpr(string sMethodName)
        {
            return shim.ExecuteShipRushMethod(sMethodName);
        }

        public static int SetShipRushParamWrpr(uint iParamIndex, string sValue)
        {
            return shim.SetShipRushParam(iParamIndex, sValue);
        }

        public static int IsShipRushConfiguredWrpr(uint iShipRushType, uint iCarrier)
        {
            return shim.IsShipRushConfigured(iShipRushType, iCarrier);
        }

        /// <summary>sValue comes back holding the last error's text.</summary>
        public static int GetLastShipRushErrorWrpr(ref string sValue)
        {
            return shim.GetLastShipRushError(ref sValue);
        }

        public static int SetRaiseExceptionsWrpr(uint iRaiseExceptions)
        {
            return shim.SetRaiseExceptions(iRaiseExceptions);
        }
    }
}
