// Stand-in for LegacyWrapper.Common.Attributes: the attributes that name the legacy library behind an
// interface and describe how each of its exports is called.
using System;
using System.Runtime.InteropServices;

namespace LegacyWrapper.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Interface)]
    public class LegacyDllImportAttribute : Attribute
    {
        public LegacyDllImportAttribute(string dllName)
        {
            DllName = dllName;
        }

        public string DllName { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class LegacyDllMethodAttribute : Attribute
    {
        public CallingConvention CallingConvention { get; set; } = CallingConvention.Winapi;
    }
}
