/*
 * Declares a single Cdecl import from RealmMgmt.DLL that returns whether CEF is enabled.
 */
using System.Runtime.InteropServices;

namespace FenriVex.Browser.Utils
{
    class NativeFunction
    {
        [DllImport("RealmMgmt.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckIfCEFEnabled();
    }
}
