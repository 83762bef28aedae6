using LegacyWrapper.Common.Attributes;
using System;
using System.Runtime.InteropServices;

namespace Shim64
{
    /// <summary>
    /// This interface interfaces with the IShim32Dll interface definition in the Shim32 project to 
    /// import the 32-bit code. This interface makes use of the exports from the Shim32 project to do
    /// actual implementation of this shim dll.
    /// </summary>
    [LegacyDllImport("GalvoRio_Shiprush_Shim.dll")]
    public interface IShim32Dll : IDisposable
    {
        /// <summary>
        /// Facilitate interprocess communication (between the 32 and 64 bit versions of this
        /// shell's library).  Call this function after setting the FunctionName, Param1, and
        /// Param2 registry entries (this library will do this).
        /// </summary>
        [LegacyDllMethod(CallingConvention = CallingConvention.StdCall)]
        int Communicate();
    }
}
