using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ATL;
using ManagedCommon.Utils.Tracing;
using std;

// The rest of the helpers and globals the decompiled Module1 files call and define nowhere (opaque names, and the
// construct/destruct/copy/move helpers of the native element types). Written once here for every 040 file, each from
// its callers. Native objects are blocks of 64-bit slots; a wrapper of a managed object holds its GCHandle in the first
// slot. Elements whose fields no managed code reads (send-form data 712 bytes, e-mail data 96, rule-error categories 56,
// rule errors 128, realm roles 160, block targets 40) are copied as their bytes (the containers destroy their ranges
// as trivial, so a move is the same copy and the moved-from element stays for its owner to destroy); a destroyed
// element is zeroed. std::string keys (AlertName) use the string helpers of Module1.AlertName.cs.
internal partial class Module1
{
    #region globals

    // Running flags the host sets and reads back (one per screen), cleared where a window proc sees WM_DESTROY.
    internal static bool isRunning;
    internal static bool _isRunning;
    internal static bool isAppRunning;
    internal static bool docWindowRunning;
    internal static bool calendarRunning;
    internal static bool dashboardRunning;
    internal static bool wizardRunning;
    internal static bool runningFlag;
    internal static bool s_bDockableWindowStatus;
    internal static bool s_isQBMoneyBarRunning;
    internal static bool aoc;
    internal static bool asl;
    internal static bool dsf;
    internal static bool eja;
    internal static bool gbh;
    internal static bool geu;
    internal static bool cbf;
    internal static bool cbn;
    internal static bool ccj;

    /// <summary>The dashboard builds its view model and control on the first refresh only.</summary>
    internal static bool isFirstDashboardLoad = true;

    /// <summary>Set once the ATL module has been initialised (InitializeAtlModuleAndMark).</summary>
    internal static bool fqj;

    // Registered help ("HapId") message numbers, fetched from the host once; 0 = not fetched yet.
    internal static int hapIdMessage;
    internal static int docWindowHapIdMessage;
    internal static int calendarHelpIdMessage;
    internal static int wizardHelpIdMessage;
    internal static int GetLeadWindowsHapIdMessage_nMessage;
    internal static int mMsgID;
    internal static int gbf;
    internal static uint aqx;

    /// <summary>Step of the Ctrl, Alt, R, U key sequence the to-do window watches for.</summary>
    internal static int gbg;

    // The activity log's transaction and task the host hands over before it shows the log.
    internal static int _transID;
    internal static int _taskID;

    // Native callbacks the company-info and alerts screens call back through (0 = none).
    internal static long g_SaveCompanyInfo;
    internal static long g_HandleButtonPress;
    internal static long g_ValidateDataChange;
    internal static long g_DismissMaintenanceAlertsCommand;

    // Host windows kept for the host to read back.
    internal static unsafe HWND__* docWindowHandle;
    internal static unsafe HWND__* cachedWindowHandle;
    internal static unsafe HWND__* mDocwnd;
    internal static unsafe HWND__* aqy;
    internal static unsafe HWND__* fob;

    // Native wrappers of the screens' command handlers and events (8-byte blocks holding a GCHandle).
    internal static unsafe LeadItemCommandHandler* _commandHandler;
    internal static unsafe ToDoItemCommandHandler* gca;
    internal static unsafe ToDoViewModelEventsWrapper* fzw;
    internal static unsafe QBTemplateCmdHandlerWrapper* fnd;

    #endregion

    #region strings and handles

    /// <summary>The text as an ANSI C string the native caller frees (null for null).</summary>
    internal static unsafe sbyte* kgk(string text) => ConvertManagedStringToUnManaged(text);

    /// <summary>Puts bstr into the CComBSTR, freeing the one it held.</summary>
    internal static unsafe void gtp(CComBSTR* target, char* bstr) => AssignBstr(target, bstr);

    /// <summary>Sets self to _Count chars of _Right from _Roff.</summary>
    internal static unsafe AlertName* gqo(AlertName* self, AlertName* right, ulong offset, ulong count) => Assign(self, right, offset, count);

    /// <summary>Copy-assigns the string (self-assignment leaves it as it is).</summary>
    internal static unsafe AlertName* AssignBz(AlertName* self, AlertName* right) => self == right ? self : Assign(self, right, 0uL, ulong.MaxValue);

    /// <summary>Frees the GCHandle in the wrapper's first slot, if any, and clears the slot.</summary>
    private static unsafe void FreeSlotHandle(void* wrapper)
    {
        long slot = *(long*)wrapper;
        if (slot != 0)
        {
            GCHandle.FromIntPtr(new IntPtr(slot)).Free();
            *(long*)wrapper = 0L;
        }
    }

    /// <summary>The managed object the wrapper's GCHandle holds (null for an empty slot).</summary>
    private static unsafe object SlotTarget(void* wrapper)
    {
        long slot = *(long*)wrapper;
        return slot == 0 ? null : GCHandle.FromIntPtr(new IntPtr(slot)).Target;
    }

    internal static unsafe void jyj(QBEmailCmdHandlerWrapper* wrapper) => FreeSlotHandle(wrapper);

    internal static unsafe void kpn(QBSendFormCmdHandlerWrapper* wrapper) => FreeSlotHandle(wrapper);

    internal static unsafe void lhd(QBTemplateCmdHandlerWrapper* wrapper) => FreeSlotHandle(wrapper);

    internal static unsafe void DestructExpenseTrackerWrapper(ExpenseTrackerHandle* wrapper) => FreeSlotHandle(wrapper);

    internal static unsafe void lcm(RecommendationInterop* wrapper) => FreeSlotHandle(wrapper);

    /// <summary>The invoice the host's wrapper holds.</summary>
    internal static unsafe TransactionLeftPane.Model.QBInvoiceData ltg(InvoiceDataHandle* wrapper) => (TransactionLeftPane.Model.QBInvoiceData)SlotTarget(wrapper);

    /// <summary>An ATL object-map entry owns nothing the managed side allocated: its release only clears it.</summary>
    internal static unsafe void lmo(ObjectMapEntry* entry) => *(long*)entry = 0L;

    /// <summary>The ATL module's initialisation: its state lives in the host, nothing to set up on this side.</summary>
    internal static void lmc()
    {
    }

    /// <summary>Exit-list entry of the ATL module: the host tears its module down itself.</summary>
    internal static void llk()
    {
    }

    /// <summary>Exit-list entry of the realm manager static: it owns no memory on this side.</summary>
    internal static void hpu()
    {
    }

    /// <summary>The QuickBooks monitor process the host watches ended.</summary>
    internal static void QBMExited(object sender, EventArgs e)
    {
        TraceMessage.Error("FeaturesInterop: the monitored QuickBooks process exited.");
    }

    #endregion

    #region std::string

    /// <summary>Builds the std::string at the raw slot from the text (ANSI).</summary>
    private static unsafe void SetAlertName(AlertName* name, string text)
    {
        byte[] bytes = System.Text.Encoding.Default.GetBytes(text);
        ulong size = (ulong)bytes.Length;
        sbyte* chars = (sbyte*)name;
        ulong capacity = 15uL;
        if (size > 15uL)
        {
            chars = (sbyte*)@new(size + 1);
            *(sbyte**)name = chars;
            capacity = size;
        }
        Marshal.Copy(bytes, 0, (IntPtr)chars, bytes.Length);
        chars[size] = 0;
        *(ulong*)((byte*)name + 16) = size;
        *(ulong*)((byte*)name + 24) = capacity;
    }

    /// <summary>Frees a std::string's heap text and leaves it empty.</summary>
    private static unsafe void DestroyString(AlertName* name)
    {
        ulong capacity = *(ulong*)((byte*)name + 24);
        if (capacity >= 16uL)
        {
            delete(*(sbyte**)name, capacity + 1);
        }
        *(ulong*)((byte*)name + 16) = 0uL;
        *(ulong*)((byte*)name + 24) = 15uL;
        *(sbyte*)name = 0;
    }

    #endregion

    #region elements as bytes

    private static unsafe void CopyBytes(void* target, void* source, ulong size) => Buffer.MemoryCopy(source, target, size, size);

    private static unsafe void ClearBytes(void* target, ulong size)
    {
        for (ulong i = 0; i < size; i++)
        {
            ((byte*)target)[i] = 0;
        }
    }

    /// <summary>Copies [first, last) of size-byte elements into raw memory at target; the end written.</summary>
    private static unsafe byte* CopyRange(byte* first, byte* last, byte* target, ulong size)
    {
        for (; first != last; first += size, target += size)
        {
            CopyBytes(target, first, size);
        }
        return target;
    }

    /// <summary>Clears a std::vector of size-byte elements (slots: first, last, end): destroys its elements.</summary>
    private static unsafe void ClearVector(void* vector, ulong size)
    {
        byte* first = *(byte**)vector;
        byte* last = *(byte**)((byte*)vector + 8);
        for (byte* p = first; p != last; p += size)
        {
            ClearBytes(p, size);
        }
        *(byte**)((byte*)vector + 8) = first;
    }

    /// <summary>Frees a std::vector's block of size-byte elements after destroying them, leaving it empty.</summary>
    private static unsafe void TidyVector(void* vector, ulong size)
    {
        byte* first = *(byte**)vector;
        if (first != null)
        {
            ClearVector(vector, size);
            gpe(first, (ulong)(*(byte**)((byte*)vector + 16) - first) / size, size);
        }
        *(long*)vector = 0L;
        *(long*)((byte*)vector + 8) = 0L;
        *(long*)((byte*)vector + 16) = 0L;
    }

    private static unsafe byte* Slot(void* iterator) => *(byte**)iterator;

    internal static unsafe void* AllocateArray(ulong count, ulong size, bool useScalarNew) => gpd(count, size, useScalarNew);

    // send-form data (712 bytes)
    internal static unsafe void CopyConstructSendForm(SSendFormData* target, SSendFormData* source) => CopyBytes(target, source, 712uL);

    internal static unsafe void ConstructSendFormInPlace(SSendFormData* target, SSendFormData* source) => CopyBytes(target, source, 712uL);

    internal static unsafe void DestructSendForm(SSendFormData* target) => ClearBytes(target, 712uL);

    internal static unsafe SSendFormData* UninitializedCopySendForm(SendFormDataPointer first, SendFormDataPointer last, SSendFormData* target, SendFormDataHolder* allocator)
        => (SSendFormData*)CopyRange(Slot(&first), Slot(&last), (byte*)target, 712uL);

    internal static unsafe SSendFormData* UninitializedMoveSendForm(SSendFormData* first, SSendFormData* last, SSendFormData* target, SendFormDataHolder* allocator)
        => (SSendFormData*)CopyRange((byte*)first, (byte*)last, (byte*)target, 712uL);

    internal static unsafe void krv(SendFormDataAllocator* vector) => ClearVector(vector, 712uL);

    // e-mail data of the send forms (96 bytes)
    internal static unsafe void CopyConstructEmailData(SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source) => CopyBytes(target, source, 96uL);

    internal static unsafe void ConstructEmailDataInPlace(SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source) => CopyBytes(target, source, 96uL);

    internal static unsafe void DestructEmailData(SMailMessage1.SEmailData* target) => ClearBytes(target, 96uL);

    internal static unsafe SMailMessage1.SEmailData* UninitializedCopyEmailData(EmailDataPointer first, EmailDataPointer last, SMailMessage1.SEmailData* target, EmailDataVectorBase* allocator)
        => (SMailMessage1.SEmailData*)CopyRange(Slot(&first), Slot(&last), (byte*)target, 96uL);

    internal static unsafe SMailMessage1.SEmailData* UninitializedMoveEmailData(SMailMessage1.SEmailData* first, SMailMessage1.SEmailData* last, SMailMessage1.SEmailData* target, EmailDataVectorBase* allocator)
        => (SMailMessage1.SEmailData*)CopyRange((byte*)first, (byte*)last, (byte*)target, 96uL);

    internal static unsafe void ksm(EmailDataAllocator* vector) => ClearVector(vector, 96uL);

    // e-mail data of the mail editor (96 bytes)
    internal static unsafe void jyq(SMailMessage.SEmailData* target, SMailMessage.SEmailData* source) => CopyBytes(target, source, 96uL);

    internal static unsafe void nga(SMailMessage.SEmailData* target, SMailMessage.SEmailData* source) => CopyBytes(target, source, 96uL);

    internal static unsafe void jyr(SMailMessage.SEmailData* target) => ClearBytes(target, 96uL);

    internal static unsafe SMailMessage.SEmailData* kee(SMailMessage.SEmailData* first, SMailMessage.SEmailData* last, SMailMessage.SEmailData* target, EmailAllocator* allocator)
        => (SMailMessage.SEmailData*)CopyRange((byte*)first, (byte*)last, (byte*)target, 96uL);

    // block targets (40 bytes)
    internal static unsafe void ngb(TargetPointer* target, TargetPointer* source) => CopyBytes(target, source, 40uL);

    internal static unsafe void CopyConstructTarget(TargetPointer* target, TargetPointer* source) => CopyBytes(target, source, 40uL);

    internal static unsafe TargetPointer* kef(TargetPointer* first, TargetPointer* last, TargetPointer* target, BlockAllocator2* allocator)
        => (TargetPointer*)CopyRange((byte*)first, (byte*)last, (byte*)target, 40uL);

    internal static unsafe TargetPointer* UninitializedCopyTargets(ConstIteratorHandle first, ConstIteratorHandle last, TargetPointer* target, BlockAllocator2* allocator)
        => (TargetPointer*)CopyRange(Slot(&first), Slot(&last), (byte*)target, 40uL);

    // rule-error categories (56 bytes) and rule errors (128 bytes)
    internal static unsafe void khm(sEnforcementRuleErrorCategory* target, sEnforcementRuleErrorCategory* source) => CopyBytes(target, source, 56uL);

    internal static unsafe void* kop(sEnforcementRuleErrorCategory* target, uint flags)
    {
        ClearBytes(target, 56uL);
        if ((flags & 1) != 0)
        {
            delete(target, 56uL);
        }
        return target;
    }

    internal static unsafe void kho(sEnforcementRuleError* target, sEnforcementRuleError* source) => CopyBytes(target, source, 128uL);

    internal static unsafe void khp(sEnforcementRuleError* target) => ClearBytes(target, 128uL);

    internal static unsafe sEnforcementRuleErrorCategory* kmg(sEnforcementRuleErrorCategory* first, sEnforcementRuleErrorCategory* last, sEnforcementRuleErrorCategory* target, CategoryAllocator2* allocator)
        => (sEnforcementRuleErrorCategory*)CopyRange((byte*)first, (byte*)last, (byte*)target, 56uL);

    internal static unsafe sEnforcementRuleErrorCategory* kmj(CategoryPointer first, CategoryPointer last, sEnforcementRuleErrorCategory* target, CategoryAllocator2* allocator)
        => (sEnforcementRuleErrorCategory*)CopyRange(Slot(&first), Slot(&last), (byte*)target, 56uL);

    internal static unsafe sEnforcementRuleError* kog(sEnforcementRuleError* first, sEnforcementRuleError* last, sEnforcementRuleError* target, SetNodePointer* allocator)
        => (sEnforcementRuleError*)CopyRange((byte*)first, (byte*)last, (byte*)target, 128uL);

    internal static unsafe sEnforcementRuleError* kmm(RecordPointer first, RecordPointer last, sEnforcementRuleError* target, SetNodePointer* allocator)
        => (sEnforcementRuleError*)CopyRange(Slot(&first), Slot(&last), (byte*)target, 128uL);

    // realm roles (160 bytes)
    internal static unsafe void CopyRole(realmUserOfferingRole* target, realmUserOfferingRole* source) => CopyBytes(target, source, 160uL);

    internal static unsafe void MoveRole(realmUserOfferingRole* target, realmUserOfferingRole* source) => CopyBytes(target, source, 160uL);

    internal static unsafe void DestroyRole(realmUserOfferingRole* target) => ClearBytes(target, 160uL);

    internal static unsafe realmUserOfferingRole* UninitializedCopy(realmUserOfferingRole* first, realmUserOfferingRole* last, realmUserOfferingRole* target, OfferingRoleAllocator* allocator)
        => (realmUserOfferingRole*)CopyRange((byte*)first, (byte*)last, (byte*)target, 160uL);

    internal static unsafe realmUserOfferingRole* UninitializedMove(realmUserOfferingRole* first, realmUserOfferingRole* last, realmUserOfferingRole* target, OfferingRoleAllocator* allocator)
        => (realmUserOfferingRole*)CopyRange((byte*)first, (byte*)last, (byte*)target, 160uL);

    internal static unsafe void hrm(RealmRoleVector* vector) => TidyVector(vector, 160uL);

    // std::strings (32 bytes)
    internal static unsafe AlertName* UninitializedCopy(AlertName* first, AlertName* last, AlertName* target, StringAllocator* allocator)
    {
        for (; first != last; first = (AlertName*)((byte*)first + 32), target = (AlertName*)((byte*)target + 32))
        {
            ConstructCopy((StringAllocatorAlt*)null, target, first);
        }
        return target;
    }

    internal static unsafe AlertName* UninitializedCopy(StringIterator first, StringIterator last, AlertName* target, StringAllocator* allocator)
        => UninitializedCopy((AlertName*)Slot(&first), (AlertName*)Slot(&last), target, allocator);

    internal static unsafe AlertName* UninitializedMove(AlertName* first, AlertName* last, AlertName* target, StringAllocator* allocator)
    {
        for (; first != last; first = (AlertName*)((byte*)first + 32), target = (AlertName*)((byte*)target + 32))
        {
            ConstructMove((StringAllocatorAlt*)null, target, first);
        }
        return target;
    }

    #endregion

    #region iterators and node holders

    // Iterators over plain pointers and stateless allocators: their destruction and copy have nothing to do.
    internal static unsafe void kai(IteratorHandle* iterator)
    {
    }

    internal static unsafe void kay(BlockIteratorHandle* iterator)
    {
    }

    internal static unsafe void kjf(CategoryAllocator* iterator)
    {
    }

    internal static unsafe void kjw(ErrorAllocator* iterator)
    {
    }

    internal static unsafe void hsd(BufferSource* iterator)
    {
    }

    internal static unsafe void ijc(ContainerBase* self, ContainerBase* right)
    {
    }

    /// <summary>A new list head node (96 bytes) linked to itself, as the list's sentinel.</summary>
    internal static unsafe ListNodePtr* ikm(ListHeader* list)
    {
        ListNodePtr* head = (ListNodePtr*)gpd(1uL, 96uL, true);
        *(ListNodePtr**)head = head;
        *(ListNodePtr**)((byte*)head + 8) = head;
        return head;
    }

    /// <summary>A node holder's destruction: frees the 96-byte node it still holds.</summary>
    internal static unsafe void ikx(NodeBase* holder)
    {
        void* node = *(void**)holder;
        if (node != null)
        {
            gpe(node, 1uL, 96uL);
            *(long*)holder = 0L;
        }
    }

    /// <summary>The holder gives its node up (it now belongs to the container).</summary>
    internal static unsafe void ini(NodeBase* holder) => *(long*)holder = 0L;

    internal static unsafe void ResetNodeBase(NodeBase* holder) => *(long*)holder = 0L;

    /// <summary>Destroys the map value (key string) at the node's value, freeing its storage when bit 0 is set.</summary>
    internal static unsafe void* imy(BlockPtr* value, uint flags)
    {
        DestroyString((AlertName*)value);
        if ((flags & 1) != 0)
        {
            delete(value, 64uL);
        }
        return value;
    }

    /// <summary>Builds the map value from the key holder: a copy of the key, the mapped value zeroed.</summary>
    internal static unsafe void ioc(BlockPtr* value, KeyHolder* key) => ConstructPair(value, *(AlertName**)key);

    internal static unsafe void ConstructStdMw(BlockAllocator* allocator, BlockPtr* value, piecewise_construct_t* piecewise, KeyTuple* keyArgs, NativeAssignable* valueArgs)
        => ConstructPair(value, *(AlertName**)keyArgs);

    internal static unsafe void ConstructStdMwFromTuples(BlockPtr* value, KeyTuple* keyArgs, NativeAssignable* valueArgs, FirstIndexSequence first, SecondIndexSequence second)
        => ConstructPair(value, *(AlertName**)keyArgs);

    private static unsafe void ConstructPair(BlockPtr* value, AlertName* key)
    {
        ConstructCopy((StringAllocatorAlt*)null, (AlertName*)value, key);
        ClearBytes((byte*)value + 32, 32uL);
    }

    // std::map<std::string, ...> node: left 0, parent 8, right 16, color 24, isnil 25, key at 32.
    private static unsafe byte* NodeLink(byte* node, int offset) => *(byte**)(node + offset);

    private static unsafe bool IsNil(byte* node) => node[25] != 0;

    /// <summary>The first node whose key is not less than the key (the head when none), in *result.</summary>
    internal static unsafe void LowerBoundStdMx(ContainerIteratorPtr* tree, MapIterator* result, AlertName* key)
    {
        *(void**)result = LowerBound((byte*)*(long*)tree, key);
    }

    private static unsafe byte* LowerBound(byte* head, AlertName* key)
    {
        byte* bound = head;
        byte* node = NodeLink(head, 8);
        while (!IsNil(node))
        {
            if (iiz((AlertName*)(node + 32), key) < 0)
            {
                node = NodeLink(node, 16);
            }
            else
            {
                bound = node;
                node = NodeLink(node, 0);
            }
        }
        return bound;
    }

    /// <summary>The node with the key, or the head when there is none.</summary>
    internal static unsafe void* FindStdNode(ContainerBase* tree, AlertName* key)
    {
        byte* head = (byte*)*(long*)tree;
        byte* bound = LowerBound(head, key);
        return bound == head || iiz(key, (AlertName*)(bound + 32)) < 0 ? head : bound;
    }

    /// <summary>Destroys a tree of 48-byte nodes and its head.</summary>
    internal static unsafe void hpe(NativeTreeHolder* tree)
    {
        byte* head = (byte*)*(long*)tree;
        if (head == null)
        {
            return;
        }
        EraseSubtree(NodeLink(head, 8));
        gpe(head, 1uL, 48uL);
        *(long*)tree = 0L;
    }

    private static unsafe void EraseSubtree(byte* node)
    {
        while (!IsNil(node))
        {
            EraseSubtree(NodeLink(node, 16));
            byte* left = NodeLink(node, 0);
            gpe(node, 1uL, 48uL);
            node = left;
        }
    }

    #endregion
}

/// <summary>IntPtr's ToPointer for the native-int values the handle code converts.</summary>
internal static class NativeIntExtensions
{
    internal static unsafe void* ToPointer(this nint value) => (void*)value;
}
