using System;
using std;

// The std::string pieces the decompiled alert-name code calls and lacks (the alert names are std::strings, MSVC x64
// layout: a 16-byte buffer or a pointer to the heap text, size at 16, capacity at 24): the substring assign, the
// allocator's copy and move construction, and the comparison the alert maps order by.
internal partial class Module1
{
    private unsafe static ref ulong AlertNameSize(AlertName* s) => ref *(ulong*)((byte*)s + 16);

    private unsafe static ref ulong AlertNameCapacity(AlertName* s) => ref *(ulong*)((byte*)s + 24);

    private unsafe static sbyte* AlertNameChars(AlertName* s) => AlertNameCapacity(s) >= 16 ? *(sbyte**)s : (sbyte*)s;

    /// <summary>Sets self to _Count chars of _Right from _Roff (to its end when fewer are left); a position past the end throws.</summary>
    internal unsafe static AlertName* Assign(AlertName* _this, AlertName* _Right, ulong _Roff, ulong _Count)
    {
        ulong size = AlertNameSize(_Right);
        if (_Roff > size)
        {
            throw new ArgumentOutOfRangeException(nameof(_Roff), "invalid string position");
        }
        ulong count = Math.Min(_Count, size - _Roff);
        if (count > AlertNameCapacity(_this))
        {
            sbyte* grown = (sbyte*)@new(count + 1);
            memmove(grown, AlertNameChars(_Right) + _Roff, count);
            if (AlertNameCapacity(_this) >= 16)
            {
                delete(*(sbyte**)_this, AlertNameCapacity(_this) + 1);
            }
            *(sbyte**)_this = grown;
            AlertNameCapacity(_this) = count;
        }
        else
        {
            memmove(AlertNameChars(_this), AlertNameChars(_Right) + _Roff, count);
        }
        AlertNameChars(_this)[count] = 0;
        AlertNameSize(_this) = count;
        return _this;
    }

    /// <summary>Builds a copy of _Val in the raw slot at _Ptr.</summary>
    internal unsafe static void ConstructCopy(StringAllocatorAlt* _this, AlertName* _Ptr, AlertName* _Val)
    {
        AlertNameCapacity(_Ptr) = 15;
        AlertNameSize(_Ptr) = 0;
        *(sbyte*)_Ptr = 0;
        Assign(_Ptr, _Val, 0uL, ulong.MaxValue);
    }

    /// <summary>Builds a string in the raw slot at _Ptr from _Val's text, leaving _Val empty.</summary>
    internal unsafe static void ConstructMove(StringAllocatorAlt* _this, AlertName* _Ptr, AlertName* _Val)
    {
        if (AlertNameCapacity(_Val) >= 16)
        {
            *(sbyte**)_Ptr = *(sbyte**)_Val;
        }
        else
        {
            memmove(_Ptr, _Val, AlertNameSize(_Val) + 1);
        }
        AlertNameSize(_Ptr) = AlertNameSize(_Val);
        AlertNameCapacity(_Ptr) = AlertNameCapacity(_Val);
        AlertNameCapacity(_Val) = 15;
        AlertNameSize(_Val) = 0;
        *(sbyte*)_Val = 0;
    }

    /// <summary>Compares two names byte by byte (std::string::compare): below, at or above zero.</summary>
    internal unsafe static int iiz(AlertName* left, AlertName* right)
    {
        ulong leftSize = AlertNameSize(left);
        ulong rightSize = AlertNameSize(right);
        byte* a = (byte*)AlertNameChars(left);
        byte* b = (byte*)AlertNameChars(right);
        ulong common = Math.Min(leftSize, rightSize);
        for (ulong i = 0; i < common; i++)
        {
            if (a[i] != b[i])
            {
                return a[i] < b[i] ? -1 : 1;
            }
        }
        return leftSize == rightSize ? 0 : (leftSize < rightSize ? -1 : 1);
    }
}
