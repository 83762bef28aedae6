/*
 * Declares a P/Invoke binding to the parameterless GetQBMainWindow export of FeaturesBridge.dll,
 * called with the cdecl convention and returning an IntPtr.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;

namespace PAuthHelper.Utils
{
    class ProxyToQb
    {
        [DllImport("FeaturesBridge.dll", EntryPoint = "GetQBMainWindow", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr GetQBMainWindow();
    }
}
