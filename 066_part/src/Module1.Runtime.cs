using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The rest of Module1 that the decompiled module1.cs calls and lacks: the Report Center's statics, the C++ runtime's
// start-up state, its lock, the std::string pieces (MSVC x64 layout: 16-byte buffer or pointer, size at 16, capacity
// at 24) and the module's exception types.
internal partial class Module1
{
    /// <summary>The registered HAP-id query message, fetched from reportbridge.dll on first use (0: not yet).</summary>
    internal static int rptCenterMsgQueryHapId;

    /// <summary>Whether the preloaded Report Center is up, and its child window.</summary>
    internal static bool PreLoadReportCenterDlls_isRunning;
    internal static unsafe HWND__* PreLoadReportCenterDlls_runningHwnd;

    [FixedAddressValueType]
    internal static int domainCount;
    [FixedAddressValueType]
    internal static bool defaultDomainInitialized;
    internal static bool perProcessStarted;
    internal static bool nativeStarted;
    internal static bool ownsNativeStartup;
    internal static bool atlInitialized;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static uint __scrt_native_dllmain_reason;

    /// <summary>The native date-range manager owns its wrapper, as the date-range item does.</summary>
    internal unsafe static void DestroyDateRangesMgr(DateRangesMgr* self)
    {
        DateRangesMgrWrapper* wrapper = *(DateRangesMgrWrapper**)self;
        if (wrapper != null)
        {
            FreeDateRangesMgrRoot((DateRangesMgrRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    internal static bool IsPerProcessInitNeeded() => perProcessProgress == Progress._none;

    internal static bool IsNativeInitNeeded() => nativeProgress == Progress._none;

    /// <summary>Runs the module's start-up steps in this domain and registers its teardown.</summary>
    internal unsafe static void InitializeModule(LanguageSupport* self)
    {
        isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (isDefaultDomain && !IsDefaultDomainInitialized())
        {
            InitializeDefaultAppDomain(self);
        }
        vtablesProgress = Progress._initialized;
        nativeProgress = Progress._initialized;
        perProcessProgress = Progress._initialized;
        _initatexit_app_domain();
        perAppDomainProgress = Progress._initialized;
        InitializeUninitializer(self);
        moduleInitialized = 1;
    }

    internal static void RunDefaultDomainInitialization()
    {
        _initatexit_m();
        defaultDomainInitialized = true;
    }

    internal static void UninitializeDefaultDomain()
    {
        if (defaultDomainInitialized)
        {
            _exit_callback();
            defaultDomainInitialized = false;
        }
    }

    internal static void AtlInitialize() => RegisterAtlExit();

    internal static void AtlExitCallback() => atlInitialized = false;

    /// <summary>Trace categories hold nothing here to release.</summary>
    internal unsafe static void TraceCategoryDestructor(ATL.TraceCategoryBase* self)
    {
    }

    internal unsafe static object GetLockObject() => lockHandle == null ? null : GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;

    internal unsafe static void StoreLockHandle(object value) => lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();

    internal unsafe static void DestroyLock()
    {
        if (lockHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            lockHandle = null;
        }
    }

    /// <summary>Destroys count elements of size bytes from the last to the first.</summary>
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        byte* p = (byte*)ptr + size * count;
        while (count-- > 0)
        {
            p -= size;
            destructor(p);
        }
    }

    /// <summary>count elements of size bytes from the C runtime's heap; null for none; too many throws.</summary>
    internal unsafe static void* AllocateBytes(ulong count, ulong size, bool reserveOverhead)
    {
        if (count == 0)
        {
            return null;
        }
        if (ulong.MaxValue / size < count)
        {
            throw new OutOfMemoryException();
        }
        void* p = malloc(count * size);
        if (p == null)
        {
            throw new OutOfMemoryException();
        }
        return p;
    }

    internal unsafe static void DeallocateBytes(void* ptr, ulong count, ulong size) => free(ptr);

    private unsafe static ref ulong StringSize(std.CharString* s) => ref *(ulong*)((byte*)s + 16);

    private unsafe static ref ulong StringCapacity(std.CharString* s) => ref *(ulong*)((byte*)s + 24);

    private unsafe static sbyte* StringChars(std.CharString* s) => StringCapacity(s) >= 16 ? *(sbyte**)s : (sbyte*)s;

    /// <summary>Releases a long string's buffer (when built) and leaves an empty short string of newSize.</summary>
    internal unsafe static void TidyString(std.CharString* self, bool built, ulong newSize)
    {
        if (built && StringCapacity(self) >= 16)
        {
            sbyte* chars = *(sbyte**)self;
            if (newSize > 0)
            {
                memmove(self, chars, newSize);
            }
            DeallocateBytes(chars, StringCapacity(self) + 1, 1);
        }
        StringCapacity(self) = 15;
        StringSize(self) = newSize;
        ((sbyte*)self)[newSize] = 0;
    }

    /// <summary>Takes other's text (its buffer, or a copy of its short text) and leaves other empty.</summary>
    internal unsafe static void MoveStringContent(std.CharString* self, std.CharString* other)
    {
        if (StringCapacity(other) >= 16)
        {
            *(sbyte**)self = *(sbyte**)other;
        }
        else
        {
            memmove(self, other, StringSize(other) + 1);
        }
        StringSize(self) = StringSize(other);
        StringCapacity(self) = StringCapacity(other);
        StringCapacity(other) = 15;
        StringSize(other) = 0;
        *(sbyte*)other = 0;
    }

    /// <summary>Cuts the text to newSize, or pads it with ch up to newSize.</summary>
    internal unsafe static void ResizeString(std.CharString* self, ulong newSize, sbyte ch)
    {
        ulong size = StringSize(self);
        if (newSize > StringCapacity(self))
        {
            sbyte* grown = (sbyte*)AllocateBytes(newSize + 1, 1, true);
            memmove(grown, StringChars(self), size + 1);
            if (StringCapacity(self) >= 16)
            {
                DeallocateBytes(*(sbyte**)self, StringCapacity(self) + 1, 1);
            }
            *(sbyte**)self = grown;
            StringCapacity(self) = newSize;
        }
        sbyte* chars = StringChars(self);
        for (ulong i = size; i < newSize; i++)
        {
            chars[i] = ch;
        }
        chars[newSize] = 0;
        StringSize(self) = newSize;
    }

    /// <summary>Makes a copy of source at ptr.</summary>
    internal unsafe static void AllocatorConstructString(std.WrappedStringAllocator* allocator, std.CharString* ptr, std.CharString* source)
    {
        TidyString(ptr, false, 0);
        ResizeString(ptr, StringSize(source), 0);
        memmove(StringChars(ptr), StringChars(source), StringSize(source));
    }

    /// <summary>Moves source's text into a new string at ptr.</summary>
    internal unsafe static void AllocatorConstructStringFrom(std.WrappedStringAllocator* allocator, std.CharString* ptr, std.CharString* source)
    {
        TidyString(ptr, false, 0);
        MoveStringContent(ptr, source);
    }

    /// <summary>Moves [first, last) into the uninitialised strings at dest; returns the end of the moved range.</summary>
    internal unsafe static std.CharString* UninitializedMoveStrings(std.CharString* first, std.CharString* last, std.CharString* dest, std.StringAllocator* allocator)
    {
        for (; first != last; first++, dest++)
        {
            AllocatorConstructStringFrom((std.WrappedStringAllocator*)allocator, dest, first);
        }
        return dest;
    }
}

/// <summary>The module failed to load (C++/CLI start-up).</summary>
internal class ModuleLoadException : Exception
{
    internal ModuleLoadException(string message)
        : base(message)
    {
    }

    internal ModuleLoadException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>Cleaning up after a failed load failed too: the first failure is the inner exception.</summary>
internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
        : base(message, innerException)
    {
        NestedException = nestedException;
    }

    internal Exception NestedException { get; }
}

/// <summary>Runs the module's teardown when its domain unloads or the process exits.</summary>
internal class ModuleUninitializer
{
    internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

    internal void AddHandler(EventHandler handler)
    {
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }
}

/// <summary>Names this module (for resolving its method tokens).</summary>
internal class ThisModule
{
}
