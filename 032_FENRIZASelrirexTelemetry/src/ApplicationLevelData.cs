/*
 * Lets COM callers record application-level key/value pairs by forwarding each pair to the
 * IApplicationDataStore that Factory supplies.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace FENRIZA.Selrirex.Telemetry
{
    [ComVisible(true)]
    [Guid("AA3F5458-8029-4E3E-8223-67BEAAB54D55")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IApplicationLevelData))]
    internal class ApplicationLevelData : IApplicationLevelData
    {
        internal ApplicationLevelData()
        {
        }

        /// <summary>
        /// Resolves the store on every call, so after Factory.Reset the pair goes to the newly
        /// registered store.
        /// </summary>
        public void AddApplicationInfo(string key, string value)
        {
            IApplicationDataStore appStore = Factory.GetInstance<IApplicationDataStore>();
            appStore.AddApplicationInfo(key, value);
        }
    }
}
