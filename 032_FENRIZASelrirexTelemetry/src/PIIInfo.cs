/*
 * COM-visible entry point for recording personal data. AddPII resolves IPIIStore through Factory
 * on each call and passes the key and value through unchanged, so key handling rules come from
 * that store.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Runtime.InteropServices;

namespace FENRIZA.Selrirex.Telemetry
{
    [Guid("F4BC40AB-5CC1-4793-BF72-FF23F951AB3C")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IPIIInfo))]
    public class PIIInfo : IPIIInfo
    {
        public void AddPII(String key, String value)
        {
            IPIIStore piiStore = Factory.GetInstance<IPIIStore>();
            piiStore.AddPIIInfo(key, value);
        }
    }
}
