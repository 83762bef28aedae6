/*
 * Exposes one native entry point that hands a 64-bit id to FeaturesBridge.DLL.
 */
using System.Runtime.InteropServices;

namespace TransactionLeftPane.DataAccess
{
    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "setData")]
        public static extern void setData(long Id);

    }
}
