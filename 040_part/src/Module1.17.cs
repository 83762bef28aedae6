using TaskQueue.Model;
using TaskQueue.ViewModel;
using ToDoCenter;
using ToDoCenterUI;
using System.Security;
using System.Runtime.InteropServices;
using TransactionLeftPane.ViewModel;
using TransactionLeftPane.Model;
using System.Windows.Interop;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using QBAutomation;
using System.Reflection;
using System.Windows;
using System.Reflection.Emit;
using System.Runtime.ExceptionServices;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Ink;
using ATL;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using Microsoft.Win32;
using ToDoCenter.Model;
using ToDoCenter.ViewModel;
using ToDoCenter.DataAccess;
using QBAutomation.TestCaseAPI;
using Microsoft.VisualBasic;


#pragma warning disable 1591
internal unsafe partial class Module1
{
    /// <summary>
    /// Returns self unchanged and never reads pszCategoryName. The functions for entries B through
    /// F below behave the same way for their own entry types.
    /// </summary>
    internal static CategoryEntryA* CategoryAIdentity(CategoryEntryA* self, char* pszCategoryName)
    {
        return self;
    }

    internal static CategoryEntryB* CategoryBIdentity(CategoryEntryB* self, char* pszCategoryName)
    {
        return self;
    }

    internal static CategoryEntryC* CategoryCIdentity(CategoryEntryC* self, char* pszCategoryName)
    {
        return self;
    }

    internal static CategoryEntryD* CategoryDIdentity(CategoryEntryD* self, char* pszCategoryName)
    {
        return self;
    }

    internal static CategoryEntryE* CategoryEIdentity(CategoryEntryE* self, char* pszCategoryName)
    {
        return self;
    }

    internal static CategoryEntryF* CategoryFIdentity(CategoryEntryF* self, char* pszCategoryName)
    {
        return self;
    }

    internal static void ReleaseObjectMapEntry(ObjectMapEntry* self)
    {
        // Hands self to lmo and does nothing else.
        lmo(self);
    }

    internal static int MultiplyUnsignedLongChecked(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        // A zero left operand is handled first, so the division below never divides by zero. In
        // that case the product is stored as 0 and success (0) is returned.
        if (tLeft == 0)
        {
            *ptResult = 0;
            return 0;
        }
        // Tests for overflow without multiplying: the product fits only if tRight <=
        // ulong.MaxValue / tLeft. Example: tLeft = 4294967296 gives a quotient of 4294967295, so
        // tRight = 4294967296 takes this branch.
        if (18446744073709551615 / tLeft < tRight)
        {
            // On overflow a negative error code is returned and *ptResult is not written. Callers
            // treat 0 as success.
            return(-2147024362);
        }
        *ptResult = tLeft * tRight;
        return 0;
    }

    internal static int AddIntChecked(int* ptResult, int tLeft, int tRight)
    {
        // Checks the headroom before adding. With tLeft = 2147483600 the headroom is 47, so tRight
        // = 100 returns the error code, while tRight = 47 stores 2147483647.
        if (int.MaxValue - tLeft < tRight)
        {
            return(-2147024362);
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    internal static int AlignUpToBoundary(int n, uint nAlign)
    {
        // Addition binds tighter than &, so this computes (n + nAlign - 1) with the low alignment
        // bits cleared. It rounds up correctly when nAlign is a power of two: n = 13 with nAlign =
        // 8 gives 20 & ~7 = 16, and n = 16 stays 16.
        return n + ((int)nAlign - 1) & ~((int)nAlign - 1);
    }

    internal static int AddUnsignedIntChecked(uint* ptResult, uint tLeft, uint tRight)
    {
        // uint.MaxValue - tLeft cannot wrap for an unsigned operand, so the test is exact. For
        // example, tLeft = 4294967290 leaves room for a tRight of at most 5.
        if (uint.MaxValue - tLeft < tRight)
        {
            return(-2147024362);
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    internal static StickyNoteViewModel* AssignStickyNoteViewModel(StickyNoteViewModel* self, StickyNoteViewModel* source)
    {
        // Returns self without reading source, so nothing is copied between the two objects.
        return self;
    }

    internal static StickyNoteViewModel* StickyNoteViewModelIdentity(StickyNoteViewModel* self)
    {
        return self;
    }

    /// <summary>
    /// The body is empty, so releasing the native view-model leaves the managed singleton as it is.
    /// </summary>
    internal static void ReleaseStickyNoteViewModel(StickyNoteViewModel* self)
    {
    }

    internal static void SetStickyNoteText(StickyNoteViewModel* self, char* value)
    {
        // self is ignored and the text goes to the process-wide StickyNoteViewModel singleton. As
        // a result, every native view-model writes the same note.
        QBStickyNotes.ViewModel.StickyNoteViewModel.Instance.Note = new string(value);
    }

    internal static void SetStickyNoteBounds(StickyNoteViewModel* self, int sX, int sY, int sW, int sH)
    {
        // All four bounds are written to the singleton without any range check, so values such as
        // a negative width pass straight through.
        QBStickyNotes.ViewModel.StickyNoteViewModel.Instance.StartX = sX;
        QBStickyNotes.ViewModel.StickyNoteViewModel.Instance.StartY = sY;
        QBStickyNotes.ViewModel.StickyNoteViewModel.Instance.SWidth = sW;
        QBStickyNotes.ViewModel.StickyNoteViewModel.Instance.SHeight = sH;
    }

    internal static void FreeStickyNoteEventsWrapper(StickyNoteViewModelEventWrapper* self)
    {
        // self's first 8 bytes point to the wrapper, and the wrapper's first 8 bytes hold the
        // GCHandle. The handle is freed before the 8-byte wrapper block is deleted. A null wrapper
        // pointer makes the call a no-op.
        ViewModelEventsStickyNoteWrapper* item = *(ViewModelEventsStickyNoteWrapper**)self;
        if (item != null)
        {
            FreeStickyNoteEventsHandle((StickyNoteEventsHandle*)item);
            delete((void*)item, 8ul);
        }
    }

    internal static void* DeleteStickyNoteEventsWrapper(ViewModelEventsStickyNoteWrapper* self, uint flags)
    {
        FreeStickyNoteEventsHandle((StickyNoteEventsHandle*)self);
        // The GCHandle is always freed, but the wrapper memory is deleted only when bit 0 of flags
        // is set. Either way, self is returned.
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseStickyNoteEventsWrapper(ViewModelEventsStickyNoteWrapper* self)
    {
        // Frees only the GCHandle; the wrapper memory stays with whoever owns it.
        FreeStickyNoteEventsHandle((StickyNoteEventsHandle*)self);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static StickyNoteEventsHandle* SetStickyNoteEventsTarget(StickyNoteEventsHandle* self, StickyNoteViewModelEvents t)
    {
        // The slot holds the GCHandle's IntPtr value stored as a long. It must already contain a
        // value written by AllocStickyNoteEventsHandle.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // Setting Target keeps the same handle value, so any native code that holds this slot
        // reaches the new events object.
        gchandle.Target = t;
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeStickyNoteEventsHandle(StickyNoteEventsHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // After Free the slot is zeroed, which leaves no stale handle value behind for later
        // reads.
        gchandle.Free();
        *(long*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static StickyNoteEventsHandle* AllocStickyNoteEventsHandle(StickyNoteEventsHandle* self)
    {
        // GCHandle.Alloc(null) creates a normal, unpinned handle with no target yet.
        // SetStickyNoteEventsTarget assigns the target later. The handle's IntPtr is stored as a
        // 64-bit value in self's first 8 bytes.
        IntPtr gchandle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)gchandle.ToPointer();
        return self;
    }

    internal static StickyNoteWindow* AssignStickyNoteWindow(StickyNoteWindow* self, StickyNoteWindow* source)
    {
        // Returns self without reading source.
        return self;
    }

    internal static StickyNoteWindow* CopyStickyNoteWindow(StickyNoteWindow* self, StickyNoteWindow* source)
    {
        // Returns self without reading source.
        return self;
    }

    internal static StickyNoteWindow* StickyNoteWindowIdentity(StickyNoteWindow* self)
    {
        return self;
    }

    internal static HWND__* ShowStickyNoteContainer(HWND__* ownerHwnd, int x, int y, int width, int height)
    {
        // Each call creates a new container and sets its QBParent to the native owner before Show.
        // The owner handle passed in is returned, not a handle to the new container.
        QBStickyNotes.StickyNoteContainer stickyNoteContainer = new QBStickyNotes.StickyNoteContainer();
        IntPtr stickyNoteContainerHandle = new IntPtr((void*)ownerHwnd);
        stickyNoteContainer.QBParent = stickyNoteContainerHandle;
        stickyNoteContainer.Show();
        return ownerHwnd;
    }

    internal static void SaveRptStateFromNative()
    {
        SaveRPTState();
    }

    internal static StringHelper* StringHelperIdentity(StringHelper* self)
    {
        return self;
    }

    internal static TaskQueueViewModel* AssignTaskQueueViewModel(TaskQueueViewModel* self, TaskQueueViewModel* source)
    {
        return self;
    }

    internal static TaskQueueViewModel* TaskQueueViewModelIdentity(TaskQueueViewModel* self)
    {
        return self;
    }

    internal static void ReleaseTaskQueueViewModel(TaskQueueViewModel* self)
    {
    }

    internal static void SetPaymentsAuthTokenAvailable(TaskQueueViewModel* self, [MarshalAs(UnmanagedType.U1)] bool isAvailable)
    {
        // self is ignored; the flag is passed to the static TQAPI.
        TaskQueue.TQAPI.SetPaymentsAuthTokenAvailable(isAvailable);
    }

    /// <summary>
    /// Stores the wrapper pointer in self's first 8 bytes. AddQbEntityToCollection and
    /// ContainsQbEntityInCollection read the list handle back through this pointer.
    /// </summary>
    internal static ToDoQbEntityCollection* SetQbEntityCollectionWrapper(ToDoQbEntityCollection* self, ToDoQbEntityCollectionWrapper* pWrapper)
    {
        *(long*)self = (long)pWrapper;
        return self;
    }

    internal static ToDoQbEntityWrapper* GetQbEntityWrapper(ToDoQbEntity* self)
    {
        // Reads back the wrapper pointer that SetToDoQbEntityWrapper stored in self's first 8
        // bytes.
        return *(ToDoQbEntityWrapper**)self;
    }

    internal static ToDoCenterViewModel* ToDoCenterViewModelIdentity(ToDoCenterViewModel* self)
    {
        return self;
    }

    internal static void ReleaseToDoCenterViewModel(ToDoCenterViewModel* self)
    {
    }

    internal static void DeleteToDoFromNative(ToDoCenterViewModel* self, sbyte* entityTypeId, sbyte* entityId, sbyte* todoId)
    {
        // Missing ids become -1 instead of being parsed. For example, entityTypeId "3" with
        // entityId null yields gTypeId 3 and gId -1.
        int gId = -1;
        if (entityId != null)
        {
            gId = atoi(entityId);
        }
        IToDoRequest toDoRequest;
        int gTypeId;
        if (entityTypeId != null)
        {
            gTypeId = atoi(entityTypeId);
        }
        else
        {
            gTypeId = -1;
        }
        // The same request object first receives GetToDo, with the type as unparsed text, and then
        // DeleteToDo, with the parsed integer type, entity id and to-do id.
        string mgTypeIdString = new string(entityTypeId);
        toDoRequest = ToDoCenterFactory.GetToDoRequest();
        toDoRequest.GetToDo(mgTypeIdString, gId);
        int mTodoId = atoi(todoId);
        toDoRequest.DeleteToDo(gTypeId, gId, mTodoId);
    }

    internal static void SetToDoDbConnectionString(ToDoCenterViewModel* self, char* value)
    {
        // self is ignored; the connection string is set on the repository singleton.
        ToDoRepository.Instance.DbConnectionString = new string(value);
    }

    internal static void NotifyToDoFileOpened(ToDoCenterViewModel* self)
    {
        // Opening goes through the repository instance, whereas NotifyToDoFileClosed calls a
        // static member.
        ToDoRepository.Instance.CoFileOpened();
    }

    internal static void NotifyToDoFileClosed(ToDoCenterViewModel* self)
    {
        ToDoRepository.CoFileClosed();
    }

    internal static void HandleToDoEdListAdded(ToDoCenterViewModel* self, ToDoModelWrapper* ptrToDoModel)
    {
        // The second argument separates this path (false) from HandleToDoEdListChanged (true). The
        // wrapper pointer is read directly as a model handle slot.
        ToDoRepository.Instance.HandleEdListNotification(GetToDoModelFromHandle((ToDoModelHandle*)ptrToDoModel), false);
    }

    internal static void HandleToDoEdListChanged(ToDoCenterViewModel* self, ToDoModelWrapper* ptrToDoModel)
    {
        ToDoRepository.Instance.HandleEdListNotification(GetToDoModelFromHandle((ToDoModelHandle*)ptrToDoModel), true);
    }

    internal static void AddEntityToLoaderOne(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        // The literal keys "1", "2" and "3" select different loaders. Each Add and Delete function
        // below is tied to one fixed key, while GetLeadDisplayName reads from key "0".
        EntityFactory.GetEntityLoader("1").AddNewEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void AddEntityToLoaderTwo(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        EntityFactory.GetEntityLoader("2").AddNewEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void AddEntityToLoaderThree(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        EntityFactory.GetEntityLoader("3").AddNewEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void DeleteEntityFromLoaderOne(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        EntityFactory.GetEntityLoader("1").DeleteEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void DeleteEntityFromLoaderTwo(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        EntityFactory.GetEntityLoader("2").DeleteEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void DeleteEntityFromLoaderThree(ToDoCenterViewModel* self, ToDoQbEntityWrapper* ptrQbEntity)
    {
        EntityFactory.GetEntityLoader("3").DeleteEntity(GetQbEntityFromHandle((QbEntityHandle*)ptrQbEntity));
    }

    internal static void DisposeToDoViewModelEvents()
    {
        // fzw is a static wrapper pointer. When it is null there is nothing to dispose, so once it
        // is cleared below, repeated calls do nothing.
        if (fzw != null)
        {
            ToDoViewModelEventsWrapper* eventsWrapper = fzw;
            // The events object is disposed before its handle is freed, because after Free the
            // target can no longer be reached through the slot.
            IDisposable viewModelEvents = GetToDoViewModelEvents((ToDoViewModelEventsHandle*)eventsWrapper);
            if (viewModelEvents != null)
            {
                viewModelEvents.Dispose();
            }
            eventsWrapper = fzw;
            if (fzw != null)
            {
                FreeToDoViewModelEventsHandle((ToDoViewModelEventsHandle*)eventsWrapper);
                delete((void*)eventsWrapper, 8ul);
            }
            // Clearing fzw stops a second call from freeing the same handle and deleting the same
            // block again.
            fzw = default(ToDoViewModelEventsWrapper*);
        }
    }

    internal static void* DeleteToDoViewModelEventsWrapper(ToDoViewModelEventsWrapper* self, uint flags)
    {
        // The handle is always freed; the 8-byte wrapper is deleted only when bit 0 of flags is
        // set, and self is returned in both cases.
        FreeToDoViewModelEventsHandle((ToDoViewModelEventsHandle*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseToDoViewModelEventsWrapper(ToDoViewModelEventsWrapper* self)
    {
        FreeToDoViewModelEventsHandle((ToDoViewModelEventsHandle*)self);
    }

    [System.Security.SecuritySafeCritical]
    internal static ToDoViewModelEvents GetToDoViewModelEvents(ToDoViewModelEventsHandle* self)
    {
        // Resolves the slot to its target. The result is null if no target has been set since
        // AllocToDoViewModelEventsHandle.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (ToDoViewModelEvents)gchandle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ToDoViewModelEventsHandle* SetToDoViewModelEventsTarget(ToDoViewModelEventsHandle* self, ToDoViewModelEvents t)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        gchandle.Target = t;
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeToDoViewModelEventsHandle(ToDoViewModelEventsHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // The slot is zeroed after Free so the freed handle value is not left in place.
        gchandle.Free();
        *(long*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static ToDoViewModelEventsHandle* AllocToDoViewModelEventsHandle(ToDoViewModelEventsHandle* self)
    {
        // Creates an empty normal handle whose target is assigned later by
        // SetToDoViewModelEventsTarget.
        IntPtr gchandle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)gchandle.ToPointer();
        return self;
    }

    [System.Security.SecuritySafeCritical]
    internal static ToDoCenter.Model.ToDoModel GetToDoModelFromHandle(ToDoModelHandle* self)
    {
        // The native argument is the wrapper itself, whose first 8 bytes are the handle slot.
        // HandleToDoEdListAdded and HandleToDoEdListChanged pass it in directly.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (ToDoCenter.Model.ToDoModel)gchandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static QbEntity GetQbEntityFromHandle(QbEntityHandle* self)
    {
        // Used by the loader functions and the collection functions to turn an entity wrapper into
        // its QbEntity.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (QbEntity)gchandle.Target;
    }

    /// <summary>
    /// Returns the HWND held in self's first 8 bytes; AssignToDoCenterWindow writes the same slot.
    /// </summary>
    internal static HWND__* GetToDoCenterWindowHandle(ToDoCenterWindow* self)
    {
        return *(HWND__**)self;
    }

    /// <summary>
    /// Copies the 8-byte window slot from source into self and returns self.
    /// </summary>
    internal static ToDoCenterWindow* AssignToDoCenterWindow(ToDoCenterWindow* self, ToDoCenterWindow* source)
    {
        *(long*)self = *(long*)source;
        return self;
    }

    internal static ToDoCenterWindow* ToDoCenterWindowIdentity(ToDoCenterWindow* self)
    {
        return self;
    }

    internal static sbyte* GetLeadDisplayName(int recNum)
    {
        // Key "0" selects the loader here. If no entity exists for recNum, null is returned, which
        // native callers must check.
        QbEntity fetchedEntity1 = EntityFactory.GetEntityLoader("0").GetEntity(recNum);
        IntPtr hResult = default(IntPtr);
        if (fetchedEntity1 == null)
        {
            return null;
        }
        if (fetchedEntity1.IsConverted)
        {
            // The text is copied to unmanaged ANSI memory that is not freed here, so the caller
            // owns it. For example, QbEntityName "Alpha" gives "Lead - Alpha", or "Converted Lead
            // - Alpha" when IsConverted is true.
            hResult = Marshal.StringToHGlobalAnsi("Converted Lead - " + fetchedEntity1.QbEntityName);
        }
        else
        {
            hResult = Marshal.StringToHGlobalAnsi("Lead - " + fetchedEntity1.QbEntityName);
        }
        return (sbyte*)((IntPtr)hResult).ToPointer();
    }

    internal static void LaunchToDoFromNative(HWND__* parent, sbyte* entityTypeId, sbyte* entityId, sbyte* todoId)
    {
        // A null entityId becomes -1. Unlike DeleteToDoFromNative, the entity type is passed only
        // as text.
        int gId = -1;
        if (entityId != null)
        {
            gId = atoi(entityId);
        }
        string mgTypeIdString = new string(entityTypeId);
        IToDoRequest toDoRequest = ToDoCenterFactory.GetToDoRequest();
        toDoRequest.GetToDo(mgTypeIdString, gId);
        // The native parent window is wrapped in an IntPtr and handed to the view-model factory
        // together with the prepared request.
        IntPtr gLEADS_PARENT_HANDLE = new IntPtr(parent);
        ToDoCenter.ViewModel.ToDoCenterViewModel objToDoViewModel = ToDoCenterFactory.GetToDoViewModel(toDoRequest, gLEADS_PARENT_HANDLE);
        int mTodoId = atoi(todoId);
        // A positive id calls LaunchEditToDo for that to-do, zero calls LaunchAddToDo, and a
        // negative id calls neither. For example, "12" edits 12, "0" adds, and "-1" does nothing.
        if (mTodoId > 0)
        {
            toDoRequest.LaunchEditToDo(objToDoViewModel, mTodoId);
        }
        else if (mTodoId == 0)
        {
            toDoRequest.LaunchAddToDo(objToDoViewModel);
        }
    }

    internal static void SetToDoWindowRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
        gbh = isRunning;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsToDoWindowRunning()
    {
        return gbh;
    }

    internal static IntPtr ToDoWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        // handled is never set and IntPtr.Zero is returned for every message, so this hook only
        // observes messages and updates state.
        switch (msg)
        {
            // Message 2 saves the report state and clears the flag that IsToDoWindowRunning
            // reports.
            case 2:
                SaveToDoRPTState();
                gbh = false;
                break;
            // Messages 256 and 260 drive a four-step state machine kept in gbg. wParam 17 at state
            // 0, 18 at state 1, 82 at state 2 and 85 at state 3 advance it in that order. Any
            // other value, or a matching value at the wrong state, resets gbg to 0: the sequence
            // 17, 18, 17 ends at 0, not 1.
            case 256:
            case 260:
                if ((IntPtr)wParam == (IntPtr)17 && gbg == 0)
                {
                    gbg = 1;
                    break;
                }
                if ((IntPtr)wParam == (IntPtr)18 && gbg == 1)
                {
                    gbg = 2;
                    break;
                }
                if ((IntPtr)wParam == (IntPtr)82 && gbg == 2)
                {
                    gbg = 3;
                    break;
                }
                if ((IntPtr)wParam == (IntPtr)85 && gbg == 3)
                {
                    // gbg returns to 0 before the load, so the sequence restarts even if the code
                    // below throws.
                    gbg = 0;
                    try
                    {
                        Type[] types;
                        MethodInfo method;
                        object obj;
                        object[] parameters;
                        // Loads the executor assembly from the application base directory and
                        // calls RunTestCasesInQBContext on a new instance of the first type it
                        // defines. The call passes two strings and the integer 1. Any exception is
                        // caught and discarded.
                        types = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestCaseExecutor.dll")).GetTypes();
                        method = types[0].GetMethod("RunTestCasesInQBContext");
                        obj = Activator.CreateInstance(types[0]);
                        parameters = new object[]{"ManagedTests.dll", "UnitTest", 1};
                        method.Invoke(obj, parameters);
                    }
                    catch (Exception)
                    {
                    }
                    break;
                }
                gbg = 0;
                break;
            default:
                // gbf caches the message number; 0 means it has not been fetched yet, so
                // GetToDoWindowsHapIdMessage is asked only until it returns a nonzero value.
                if (gbf == 0)
                {
                    gbf = GetToDoWindowsHapIdMessage();
                }
                if (gbf == msg)
                {
                    string strHapId = ToDoRepository.Instance.GetHapId();
                    if (strHapId != null && strHapId.Length > 0)
                    {
                        // Copies the id's UTF-16 characters into the buffer at lParam without a
                        // terminator. The buffer must hold at least strHapId.Length characters. A
                        // null or empty id leaves the buffer untouched.
                        Marshal.Copy(strHapId.ToCharArray(), 0, lParam, strHapId.Length);
                    }
                }
                break;
        }
        return IntPtr.Zero;
    }

    internal static void SaveToDoRptState()
    {
        SaveToDoRPTState();
    }

    internal static void DisposeToDoItemCommandHandler()
    {
        // gca is a static pointer. It is deleted as an 8-byte block and then set to null, so a
        // repeat call does nothing.
        if (gca != null)
        {
            delete((void*)gca, 8ul);
            gca = default(ToDoItemCommandHandler*);
        }
    }

    internal static ToDoItemCommandHandler* GetToDoItemCommandHandler()
    {
        return gca;
    }

    internal static ToDoItemCommandHandler* ToDoItemCommandHandlerIdentity(ToDoItemCommandHandler* self, ToDoItemCommandHandler* source)
    {
        // Returns self; source is not read.
        return self;
    }

    internal static ToDoItemCommandHandler* CopyToDoItemCommandHandler(ToDoItemCommandHandler* self, ToDoItemCommandHandler* source)
    {
        return self;
    }

    internal static ToDoModelWrapper* GetToDoModelWrapper(ToDoModel* self)
    {
        return *(ToDoModelWrapper**)self;
    }

    internal static ToDoModel* SetToDoModelWrapper(ToDoModel* self, ToDoModelWrapper* pItem)
    {
        *(long*)self = (long)pItem;
        return self;
    }

    internal static void DestroyToDoModel(ToDoModel* self)
    {
        // Frees the wrapper's handle and then its 8-byte block; a null wrapper pointer makes this
        // a no-op.
        ToDoModelWrapper* item = *(ToDoModelWrapper**)self;
        if (item != null)
        {
            FreeToDoModelHandle((ToDoModelHandle*)item);
            delete((void*)item, 8ul);
        }
    }

    internal static void* DeleteToDoModelWrapper(ToDoModelWrapper* self, uint flags)
    {
        // The handle is always freed, but the wrapper block is deleted only when bit 0 of flags is
        // set.
        FreeToDoModelHandle((ToDoModelHandle*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseToDoModelWrapper(ToDoModelWrapper* self)
    {
        FreeToDoModelHandle((ToDoModelHandle*)self);
    }

    internal static void SetToDoDetails(ToDoModel* self, char* value)
    {
        // Each accessor resolves self to the wrapper pointer, then to the handle slot, then to the
        // model. The chain is walked again on every call, with no caching.
        GetToDoModel(*(ToDoModelHandle**)self).ToDoDetails = new string(value);
    }

    internal static char* GetToDoDetails(ToDoModel* self)
    {
        return gss(GetToDoModel(*(ToDoModelHandle**)self).ToDoDetails);
    }

    internal static void SetToDoId(ToDoModel* self, int id)
    {
        int? dId1 = id;
        GetToDoModel(*(ToDoModelHandle**)self).Id = dId1;
    }

    internal static int GetToDoId(ToDoModel* self)
    {
        int? dId1 = GetToDoModel(*(ToDoModelHandle**)self).Id;
        // .Value throws InvalidOperationException when Id was never set, so the id must be set
        // before it is read.
        return dId1.Value;
    }

    internal static void SetToDoDueDate(ToDoModel* self, char* value)
    {
        GetToDoModel(*(ToDoModelHandle**)self).DateTime = new ToDoDateTime();
        DateTime Date = DateTime.Parse(new string(value));
        GetToDoModel(*(ToDoModelHandle**)self).DateTime.ToDoDueDateName = Date;
    }

    internal static char* GetToDoDueDate(ToDoModel* self)
    {
        DateTime fIsVariableSet = GetToDoModel(*(ToDoModelHandle**)self).DateTime.ToDoDueDateName;
        // ToString uses the current culture, so SetToDoDueDate can parse the text back on the same
        // culture.
        return gss(fIsVariableSet.ToString());
    }

    internal static void SetToDoStatus(ToDoModel* self, [MarshalAs(UnmanagedType.U1)] bool isDone, [MarshalAs(UnmanagedType.U1)] bool IsHidden)
    {
        int? hStatusID1;
        GetToDoModel(*(ToDoModelHandle**)self).Status = new ToDoStatus();
        int?val;
        if (isDone)
        {
            int? dId1 = 1;
            GetToDoModel(*(ToDoModelHandle**)self).Status.ID = dId1;
        }
        else if (IsHidden)
        {
            val = 2;
            GetToDoModel(*(ToDoModelHandle**)self).Status.ID = val;
        }
        else
        {
            hStatusID1 = 0;
            GetToDoModel(*(ToDoModelHandle**)self).Status.ID = hStatusID1;
        }
    }

    internal static int GetToDoStatusId(ToDoModel* self)
    {
        int? hStatusID1 = GetToDoModel(*(ToDoModelHandle**)self).Status.ID;
        // .Value throws if Status.ID is null. SetToDoStatus always assigns 0, 1 or 2.
        return hStatusID1.Value;
    }

    internal static void SetToDoEntityType(ToDoModel* self, int entityID, int alternateID, char* type, char* priority)
    {
        // EntityType is always replaced. Type and Priority are replaced only when their strings
        // are non-null, so passing null keeps the earlier value.
        GetToDoModel(*(ToDoModelHandle**)self).EntityType = new EntityType();
        int? dId1 = entityID;
        GetToDoModel(*(ToDoModelHandle**)self).EntityType.Id = dId1;
        GetToDoModel(*(ToDoModelHandle**)self).EntityType.FetchedQbEntityID = alternateID;
        if (type != null)
        {
            GetToDoModel(*(ToDoModelHandle**)self).Type = new ToDoType();
            GetToDoModel(*(ToDoModelHandle**)self).Type.ToDoTypeName = new string(type);
        }
        if (priority != null)
        {
            GetToDoModel(*(ToDoModelHandle**)self).Priority = new ToDoPriority();
            GetToDoModel(*(ToDoModelHandle**)self).Priority.ToDoPriorityName = new string(priority);
        }
    }

    [System.Security.SecuritySafeCritical]
    internal static ToDoCenter.Model.ToDoModel GetToDoModel(ToDoModelHandle* self)
    {
        // Performs the same lookup as GetToDoModelFromHandle. The target is null until
        // SetToDoModelTarget runs.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (ToDoCenter.Model.ToDoModel)gchandle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ToDoModelHandle* SetToDoModelTarget(ToDoModelHandle* self, ToDoCenter.Model.ToDoModel t)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        gchandle.Target = t;
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeToDoModelHandle(ToDoModelHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // The slot is zeroed after Free so the freed handle value is not left in place.
        gchandle.Free();
        *(long*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static ToDoModelHandle* AllocToDoModelHandle(ToDoModelHandle* self)
    {
        IntPtr gchandle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)gchandle.ToPointer();
        return self;
    }

    /// <summary>
    /// Stores the entity wrapper pointer that the QbEntity accessors below dereference.
    /// </summary>
    internal static ToDoQbEntity* SetToDoQbEntityWrapper(ToDoQbEntity* self, ToDoQbEntityWrapper* pItem)
    {
        *(long*)self = (long)pItem;
        return self;
    }

    internal static void DestroyToDoQbEntity(ToDoQbEntity* self)
    {
        // Frees the entity handle and then the 8-byte wrapper block; a null pointer makes this a
        // no-op.
        ToDoQbEntityWrapper* item = *(ToDoQbEntityWrapper**)self;
        if (item != null)
        {
            FreeQbEntityHandle((QbEntityHandle*)item);
            delete((void*)item, 8ul);
        }
    }

    internal static void* DeleteToDoQbEntityWrapper(ToDoQbEntityWrapper* self, uint flags)
    {
        // The handle is always freed; the block is deleted only when bit 0 of flags is set.
        FreeQbEntityHandle((QbEntityHandle*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseToDoQbEntityWrapper(ToDoQbEntityWrapper* self)
    {
        FreeQbEntityHandle((QbEntityHandle*)self);
    }

    internal static void SetQbEntityName(ToDoQbEntity* self, char* value)
    {
        GetQbEntityObject(*(QbEntityHandle**)self).QbEntityName = new string(value);
    }

    internal static char* GetQbEntityName(ToDoQbEntity* self)
    {
        return gss(GetQbEntityObject(*(QbEntityHandle**)self).QbEntityName);
    }

    internal static void SetQbEntityFullName(ToDoQbEntity* self, char* value)
    {
        GetQbEntityObject(*(QbEntityHandle**)self).QbEntityFullName = new string(value);
    }

    internal static char* GetQbEntityFullName(ToDoQbEntity* self)
    {
        return gss(GetQbEntityObject(*(QbEntityHandle**)self).QbEntityFullName);
    }

    internal static void SetQbEntityParentId(ToDoQbEntity* self, int value)
    {
        int? dId1 = value;
        GetQbEntityObject(*(QbEntityHandle**)self).ParentId = dId1;
    }

    internal static int GetQbEntityParentId(ToDoQbEntity* self)
    {
        int? dId1 = GetQbEntityObject(*(QbEntityHandle**)self).ParentId;
        // .Value throws when ParentId was never set.
        return dId1.Value;
    }

    internal static void SetQbEntitySubLevel(ToDoQbEntity* self, int value)
    {
        int? dId1 = value;
        GetQbEntityObject(*(QbEntityHandle**)self).SubLevel = dId1;
    }

    internal static int GetQbEntitySubLevel(ToDoQbEntity* self)
    {
        int? dId1 = GetQbEntityObject(*(QbEntityHandle**)self).SubLevel;
        // .Value throws when SubLevel was never set.
        return dId1.Value;
    }

    internal static void SetQbEntityPhoneNumber(ToDoQbEntity* self, char* value)
    {
        GetQbEntityObject(*(QbEntityHandle**)self).PhoneNumber = new string(value);
    }

    internal static char* GetQbEntityPhoneNumber(ToDoQbEntity* self)
    {
        return gss(GetQbEntityObject(*(QbEntityHandle**)self).PhoneNumber);
    }

    internal static void SetQbEntityId(ToDoQbEntity* self, int id)
    {
        int? dId1 = id;
        GetQbEntityObject(*(QbEntityHandle**)self).Id = dId1;
    }

    internal static int GetQbEntityId(ToDoQbEntity* self)
    {
        int? dId1 = GetQbEntityObject(*(QbEntityHandle**)self).Id;
        // .Value throws when Id was never set.
        return dId1.Value;
    }

    [System.Security.SecuritySafeCritical]
    internal static QbEntity GetQbEntityObject(QbEntityHandle* self)
    {
        // Performs the same lookup as GetQbEntityFromHandle and returns null until a target is
        // set.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (QbEntity)gchandle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static QbEntityHandle* SetQbEntityHandleTarget(QbEntityHandle* self, QbEntity t)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        gchandle.Target = t;
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeQbEntityHandle(QbEntityHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // The slot is zeroed after Free so the freed handle value is not left in place.
        gchandle.Free();
        *(long*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static QbEntityHandle* AllocQbEntityHandle(QbEntityHandle* self)
    {
        // Creates an empty normal handle; SetQbEntityHandleTarget supplies the entity afterwards.
        IntPtr gchandle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)gchandle.ToPointer();
        return self;
    }

    internal static void DestroyToDoQbEntityCollection(ToDoQbEntityCollection* self)
    {
        // Frees the list handle and then the 8-byte wrapper block; a null pointer makes this a
        // no-op.
        ToDoQbEntityCollectionWrapper* item = *(ToDoQbEntityCollectionWrapper**)self;
        if (item != null)
        {
            FreeQbEntityListHandle((QbEntityListHandle*)item);
            delete((void*)item, 8ul);
        }
    }

    internal static void* DeleteQbEntityCollectionWrapper(ToDoQbEntityCollectionWrapper* self, uint flags)
    {
        // The list handle is always freed; the block is deleted only when bit 0 of flags is set.
        FreeQbEntityListHandle((QbEntityListHandle*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseQbEntityCollectionWrapper(ToDoQbEntityCollectionWrapper* self)
    {
        FreeQbEntityListHandle((QbEntityListHandle*)self);
    }

    internal static void AddQbEntityToCollection(ToDoQbEntityCollection* self, ToDoQbEntity* pItem)
    {
        // pItem's first 8 bytes give the entity wrapper. List.Add accepts duplicates, so adding
        // the same entity twice stores it twice.
        ToDoQbEntityWrapper* item = *(ToDoQbEntityWrapper**)pItem;
        GetQbEntityList(*(QbEntityListHandle**)self).Add(GetQbEntityFromHandle((QbEntityHandle*)item));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ContainsQbEntityInCollection(ToDoQbEntityCollection* self, ToDoQbEntity* pItem)
    {
        ToDoQbEntityWrapper* item = *(ToDoQbEntityWrapper**)pItem;
        // List.Contains compares each stored element with the resolved entity using Equals.
        return GetQbEntityList(*(QbEntityListHandle**)self).Contains(GetQbEntityFromHandle((QbEntityHandle*)item));
    }

    [System.Security.SecuritySafeCritical]
    internal static List<QbEntity> GetQbEntityList(QbEntityListHandle* self)
    {
        // The cast throws InvalidCastException if the handle targets anything other than a
        // List<QbEntity>, and yields null when no target is set.
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        return (List<QbEntity>)gchandle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeQbEntityListHandle(QbEntityListHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        gchandle.Free();
        *(long*)self = 0;
    }

    internal static TransactionLeftPaneViewModel* TransactionLeftPaneIdentity(TransactionLeftPaneViewModel* self)
    {
        return self;
    }

    internal static void ReleaseTransactionLeftPane(TransactionLeftPaneViewModel* self)
    {
    }

    internal static void DestroyTransactionLeftPaneEventWrapper(TransactionLeftPaneEventWrapper* self)
    {
        // Frees the event handle and then the 8-byte wrapper block; a null pointer makes this a
        // no-op.
        ViewModelEventsTransactionLeftPaneWrapper* item = *(ViewModelEventsTransactionLeftPaneWrapper**)self;
        if (item != null)
        {
            FreeTransactionLeftPaneEventHandle((TransactionLeftPaneEventsHandle*)item);
            delete((void*)item, 8ul);
        }
    }

    internal static void* DeleteTransactionLeftPaneEventWrapper(ViewModelEventsTransactionLeftPaneWrapper* self, uint flags)
    {
        // The handle is always freed; the block is deleted only when bit 0 of flags is set.
        FreeTransactionLeftPaneEventHandle((TransactionLeftPaneEventsHandle*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, 8ul);
        }
        return (void*)self;
    }

    internal static void ReleaseTransactionLeftPaneEventWrapper(ViewModelEventsTransactionLeftPaneWrapper* self)
    {
        FreeTransactionLeftPaneEventHandle((TransactionLeftPaneEventsHandle*)self);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static TransactionLeftPaneEventsHandle* SetTransactionLeftPaneEventTarget(TransactionLeftPaneEventsHandle* self, QBTransactionLeftPaneEvent t)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // Replaces the event target while keeping the same handle value in the slot.
        gchandle.Target = t;
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeTransactionLeftPaneEventHandle(TransactionLeftPaneEventsHandle* self)
    {
        IntPtr tRef = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)tRef;
        // The slot is zeroed after Free so the freed handle value is not left in place.
        gchandle.Free();
        *(long*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static TransactionLeftPaneEventsHandle* AllocTransactionLeftPaneEventHandle(TransactionLeftPaneEventsHandle* self)
    {
        // Creates an empty normal handle; SetTransactionLeftPaneEventTarget supplies the event
        // object afterwards.
        IntPtr gchandle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)gchandle.ToPointer();
        return self;
    }

    internal static HWND__* GetTransactionLeftPaneWindowHandle(TransactionLeftPaneWindow* self)
    {
        // Returns the HWND held in self's first 8 bytes; AssignTransactionLeftPaneWindow writes
        // the same slot.
        return *(HWND__**)self;
    }

    /// <summary>
    /// Copies the 8-byte window slot from source into self and returns self.
    /// </summary>
    internal static TransactionLeftPaneWindow* AssignTransactionLeftPaneWindow(TransactionLeftPaneWindow* self, TransactionLeftPaneWindow* source)
    {
        *(long*)self = *(long*)source;
        return self;
    }

    internal static TransactionLeftPaneWindow* TransactionLeftPaneWindowIdentity(TransactionLeftPaneWindow* self)
    {
        return self;
    }

    internal static void SetTransactionLeftPaneRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
        // geu is the static flag that IsTransactionLeftPaneRunning returns.
        geu = isRunning;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsTransactionLeftPaneRunning()
    {
        return geu;
    }

    internal static void AddInvoiceDataToCustomerList(QBInvoiceData* pQBInvoiceData)
    {
        // The invoice data's first 8 bytes give the wrapper. The wrapper is passed to ltg, and the
        // result goes to the singleton view-model. AddNewInvoiceDataToCustomerList follows the
        // same path but calls AddNewDataToCustomerList.
        QBInvoiceDataWrapper* item = *(QBInvoiceDataWrapper**)pQBInvoiceData;
        TransactionLeftPane.ViewModel.TransactionLeftPaneViewModel.Instance.AddDataToCustomerList(ltg((InvoiceDataHandle*)item));
    }

    internal static void AddNewInvoiceDataToCustomerList(QBInvoiceData* pQBInvoiceData)
    {
        QBInvoiceDataWrapper* item = *(QBInvoiceDataWrapper**)pQBInvoiceData;
        TransactionLeftPane.ViewModel.TransactionLeftPaneViewModel.Instance.AddNewDataToCustomerList(ltg((InvoiceDataHandle*)item));
    }
}
