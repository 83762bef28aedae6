using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>The text as a BSTR for the native side (a null text gives a null BSTR).</summary>
    internal static IntPtr MarshalString(string text)
    {
        return Marshal.StringToBSTR(text);
    }

    /// <summary>
    /// Assigns the BSTR to the host's CComBSTR as its assignment does: the BSTR it held before is freed and the
    /// new one is kept in its slot, for the native side to read and free.
    /// </summary>
    internal static void AssignResponse(ATL.CComBSTR* response, IntPtr bstr)
    {
        if (response->m_str != IntPtr.Zero)
        {
            Marshal.FreeBSTR(response->m_str);
        }
        response->m_str = bstr;
    }
}
