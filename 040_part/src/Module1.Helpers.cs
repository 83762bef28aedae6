using System;
using System.Runtime.InteropServices;
using System.Text;
using ATL;

// The helpers the decompiled Module1 files call and define nowhere: handing managed text to the native side (as a BSTR,
// 066's ToNativeString, or as an ANSI copy), the BSTR slot of a CComBSTR, and the STL's raw block allocation. Written
// once here for every 040 file; each is what its callers imply (the caller owns what is handed over).
internal partial class Module1
{
    /// <summary>The text as a BSTR the native side owns (null for null).</summary>
    internal static unsafe char* gss(string text) => ToNativeString(text);

    /// <summary>The text as a BSTR the native side owns (null for null).</summary>
    internal static unsafe char* System_StringToBSTR(string text) => ToNativeString(text);

    /// <summary>The text as a BSTR the native side owns (null for null).</summary>
    internal static unsafe char* dci_fix_string(string text) => ToNativeString(text);

    /// <summary>The text as a BSTR the native side owns (null for null).</summary>
    internal static unsafe char* FromManagedString(string text) => ToNativeString(text);

    /// <summary>The text as an ANSI C string from the HGlobal heap, which the native caller frees (null for null).</summary>
    internal static unsafe sbyte* ConvertManagedStringToUnManaged(string text) => (sbyte*)Marshal.StringToHGlobalAnsi(text);

    /// <summary>Copies the text into the native buffer of size bytes, cut to fit and terminated (empty for null).</summary>
    internal static unsafe void copyManagedStringtoCharPtr(string text, sbyte* buffer, int size)
    {
        if (buffer == null || size <= 0)
        {
            return;
        }
        byte[] bytes = Encoding.Default.GetBytes(text ?? string.Empty);
        int count = Math.Min(bytes.Length, size - 1);
        Marshal.Copy(bytes, 0, (IntPtr)buffer, count);
        buffer[count] = 0;
    }

    /// <summary>Puts bstr into the CComBSTR's slot, freeing the BSTR it held.</summary>
    internal static unsafe void AssignBstr(CComBSTR* target, char* bstr)
    {
        char* old = *(char**)target;
        if (old != bstr)
        {
            SysFreeString(old);
        }
        *(char**)target = bstr;
    }

    /// <summary>count elements of size bytes from the C runtime's heap; null for none; too many throws.</summary>
    internal static unsafe void* gpd(ulong count, ulong size, bool useScalarNew)
    {
        if (count == 0)
        {
            return null;
        }
        if (ulong.MaxValue / size < count)
        {
            throw new OutOfMemoryException();
        }
        void* block = @new(count * size);
        if (block == null)
        {
            throw new OutOfMemoryException();
        }
        return block;
    }

    /// <summary>Frees a block that gpd gave.</summary>
    internal static unsafe void gpe(void* block, ulong count, ulong size) => delete(block, count * size);

    internal static unsafe void* _Allocate_manually_vector_aligned(ulong count, ulong size, bool reserveOverhead) => gpd(count, size, reserveOverhead);

    internal static unsafe void _Deallocate_manually_vector_aligned(void* block, ulong count, ulong size) => gpe(block, count, size);
}
