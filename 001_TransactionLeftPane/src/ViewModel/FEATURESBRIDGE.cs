/*
 * Declares the native setKeyDown export of FeaturesBridge.DLL, called by the view model's
 * SetKeyDown.
 */
using System;
using System.Runtime.InteropServices;


namespace TransactionLeftPane.ViewModel
{
    class FEATURESBRIDGE
    {
        [DllImport(@"FeaturesBridge.DLL",
            EntryPoint = @"setKeyDown")]
        public static extern void setKeyDown(Int16 wParam, Int64 lParam);

    }
   
}
