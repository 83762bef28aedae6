/*
 * Declares the handler signature for the bridge's GenerateData event: a BSTR file path plus a
 * start date and an end date.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXLBridge
{
    [TypeIdentifier("43f70ad3-76d5-42db-90e0-249bcccc84e6", "AXLBridge._IHandlerEvents_GenerateDataEventHandler")]
    public delegate void _IHandlerEvents_GenerateDataEventHandler([In] [MarshalAs(UnmanagedType.BStr)] string filePath, [In] DateTime startDate, [In] DateTime endDate);
}
