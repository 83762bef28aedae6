/*
 * Bridges native structs to managed left navigation pane objects: shortcuts, alert transactions,
 * account details, and lists of shortcuts and of account details. Each native struct keeps a
 * wrapper address in its first 8 bytes, and each wrapper starts with a GCHandle stored as a 64-bit
 * integer. Every accessor reads that address, turns the integer back into a GCHandle and casts its
 * Target to the managed type. The expected order is Alloc*Handle, then Set*Target, then any number
 * of gets and sets, then Free*Handle or a Release/Dispose method. The LeftNavPaneViewModel entry
 * points ignore their struct and forward to static factories and singletons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using LeftNavigationPane;
using LeftNavigationPane.AlertsAndNotifications.Model;
using LeftNavigationPane.Balances.Model;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.LeftPaneCommon.ViewModel;
using LeftNavigationPane.MyApplications.ViewModel;
using LeftNavigationPane.OpenWindows.Model;
using LeftNavigationPane.QBShortCuts.Model;
using LeftNavigationPane.Reports.Model;
using LeftNavigationPane.Utils;

internal static partial class Module1
{
	/// <summary>
	/// Uses two dereferences: the first reads the wrapper address out of the QBShortCuts struct,
	/// and the second (inside ResolveShortcutItem) reads the handle stored at the start of that
	/// wrapper. BatchCommand is returned as a long, unchanged.
	/// </summary>
	internal static unsafe long ShortcutGetBatchCommand(QBShortCuts* self)
	{
		return ResolveShortcutItem((QbShortCutsHandle*)(*(long*)self)).BatchCommand;
	}

	/// <summary>
	/// new string copies the null-terminated UTF-16 text, so the caller keeps ownership of toolTip;
	/// a null pointer yields an empty string rather than null.
	/// </summary>
	internal static unsafe void ShortcutSetTooltip(QBShortCuts* self, char* toolTip)
	{
		ResolveShortcutItem((QbShortCutsHandle*)(*(long*)self)).Tooltip = new string(toolTip);
	}

	/// <summary>
	/// The managed Tooltip string is passed through gss before it crosses back to native code.
	/// </summary>
	internal static unsafe char* ShortcutGetTooltip(QBShortCuts* self)
	{
		return gss(ResolveShortcutItem((QbShortCutsHandle*)(*(long*)self)).Tooltip);
	}

	/// <summary>
	/// Only records the wrapper address in the struct's first 8 bytes; no GCHandle is allocated
	/// here, so the wrapper must already hold one before any getter or setter is called. Returning
	/// self lets the caller chain it as a constructor.
	/// </summary>
	internal static unsafe LNPQBTransaction* BindTransactionWrapper(LNPQBTransaction* self, LNPQBTransactionWrapper* pLNPQBTransaction)
	{
		*(long*)self = (long)pLNPQBTransaction;
		return self;
	}

	/// <summary>
	/// A zero slot means no wrapper was bound, and the method does nothing. Otherwise the handle is
	/// freed first, because its slot lives inside the wrapper block, and then the 8-byte wrapper
	/// block is released.
	/// </summary>
	internal static unsafe void ReleaseTransaction(LNPQBTransaction* self)
	{
		LNPQBTransactionWrapper* ptr = (LNPQBTransactionWrapper*)(*(long*)self);
		if (ptr != null)
		{
			FreeQBTransactionHandle((QBTransactionHandle*)ptr);
			Module1.delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Bit 0 of A_0 selects whether the wrapper memory is released too: A_0 = 1 frees the handle
	/// and deletes the block, A_0 = 0 frees only the handle. self is returned in both cases.
	/// </summary>
	internal static unsafe void* DisposeTransactionWrapper(LNPQBTransactionWrapper* self, uint A_0)
	{
		FreeQBTransactionHandle((QBTransactionHandle*)self);
		if ((A_0 & 1) != 0)
		{
			Module1.delete(self, 8uL);
		}
		return self;
	}

	/// <summary>
	/// Frees only the GCHandle and zeroes its slot; the wrapper memory stays with whoever allocated
	/// it.
	/// </summary>
	internal static unsafe void FreeTransactionWrapper(LNPQBTransactionWrapper* self)
	{
		FreeQBTransactionHandle((QBTransactionHandle*)self);
	}

	/// <summary>
	/// Like every transaction getter below, this throws from the GCHandle conversion if the
	/// wrapper's handle slot is already zero.
	/// </summary>
	internal static unsafe char* TransactionGetIsValid(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).IsValidStr);
	}

	/// <summary>
	/// Checks for an unbound struct first, so callers can ask whether the object exists without
	/// touching a null wrapper. An unbound struct returns the literal "FALSE"; otherwise the answer
	/// is the transaction's ObjectConstructedStr.
	/// </summary>
	internal static unsafe char* TransactionGetObjectConstructed(LNPQBTransaction* self)
	{
		if (0uL == (ulong)(*(long*)self))
		{
			return gss("FALSE");
		}
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).ObjectConstructedStr);
	}

	/// <summary>
	/// Each setter/getter pair from here on moves one QBTransaction property as text. Setters copy
	/// the native string (null becomes empty), and getters return the property through gss. Only
	/// strings cross this boundary, even for amounts, dates and quantities.
	/// </summary>
	internal static unsafe void TransactionSetTxnType(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).TxnTypeStr = new string(value);
	}

	internal static unsafe char* TransactionGetTxnType(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).TxnTypeStr);
	}

	internal static unsafe void TransactionSetUniqueId(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).QBUniqueID = new string(value);
	}

	internal static unsafe char* TransactionGetUniqueId(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).QBUniqueID);
	}

	internal static unsafe void TransactionSetReferenceNumber(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).ReferenceNumber = new string(value);
	}

	internal static unsafe char* TransactionGetReferenceNumber(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).ReferenceNumber);
	}

	internal static unsafe void TransactionSetFullName(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).FullName = new string(value);
	}

	internal static unsafe char* TransactionGetFullName(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).FullName);
	}

	internal static unsafe void TransactionSetEntityId(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).EntityID = new string(value);
	}

	internal static unsafe char* TransactionGetEntityId(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).EntityID);
	}

	internal static unsafe void TransactionSetNotes(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Notes = new string(value);
	}

	internal static unsafe char* TransactionGetNotes(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Notes);
	}

	/// <summary>
	/// Amount is stored exactly as the native text arrives, for example "125.50". Any numeric
	/// meaning is left to the QBTransaction property.
	/// </summary>
	internal static unsafe void TransactionSetAmount(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Amount = new string(value);
	}

	internal static unsafe char* TransactionGetAmount(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Amount);
	}

	internal static unsafe void TransactionSetBalanceRemaining(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).BalanceRemaining = new string(value);
	}

	internal static unsafe char* TransactionGetBalanceRemaining(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).BalanceRemaining);
	}

	internal static unsafe void TransactionSetContact(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Contact = new string(value);
	}

	internal static unsafe char* TransactionGetContact(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).Contact);
	}

	/// <summary>
	/// Transaction and due dates also travel as plain strings, in whatever format the native side
	/// supplies.
	/// </summary>
	internal static unsafe void TransactionSetTxnDate(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).TxnDateStr = new string(value);
	}

	internal static unsafe char* TransactionGetTxnDate(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).TxnDateStr);
	}

	internal static unsafe void TransactionSetDueDate(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).DueDateStr = new string(value);
	}

	internal static unsafe char* TransactionGetDueDate(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).DueDateStr);
	}

	internal static unsafe void TransactionSetPaid(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).PaidStr = new string(value);
	}

	internal static unsafe char* TransactionGetPaid(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).PaidStr);
	}

	internal static unsafe void TransactionSetMemo(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).MemoString = new string(value);
	}

	internal static unsafe char* TransactionGetMemo(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).MemoString);
	}

	internal static unsafe void TransactionSetQtyBuilt(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).QtyBuiltString = new string(value);
	}

	internal static unsafe char* TransactionGetQtyBuilt(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).QtyBuiltString);
	}

	internal static unsafe void TransactionSetAccountName(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).AccountName = new string(value);
	}

	internal static unsafe char* TransactionGetAccountName(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).AccountName);
	}

	internal static unsafe void TransactionSetAccountTo(LNPQBTransaction* self, char* value)
	{
		ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).AccountTo = new string(value);
	}

	internal static unsafe char* TransactionGetAccountTo(LNPQBTransaction* self)
	{
		return gss(ResolveQBTransaction((QBTransactionHandle*)(*(long*)self)).AccountTo);
	}

	/// <summary>
	/// Same binding scheme as BindTransactionWrapper: it stores the wrapper address, and the
	/// wrapper must already own a handle whose target is an AccountDetails.
	/// </summary>
	internal static unsafe CLeftNavAccountDetails* BindAccountDetailsWrapper(CLeftNavAccountDetails* self, LeftNavAccDetailWrapper* pLeftNavAccDetailsWrapper)
	{
		*(long*)self = (long)pLeftNavAccDetailsWrapper;
		return self;
	}

	/// <summary>
	/// The account details accessors follow the transaction pattern: a copied string goes in, and
	/// the property comes back through gss.
	/// </summary>
	internal static unsafe void AccountDetailsSetId(CLeftNavAccountDetails* self, char* value)
	{
		ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountID = new string(value);
	}

	internal static unsafe char* AccountDetailsGetId(CLeftNavAccountDetails* self)
	{
		return gss(ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountID);
	}

	internal static unsafe void AccountDetailsSetNumber(CLeftNavAccountDetails* self, char* value)
	{
		ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountNumber = new string(value);
	}

	internal static unsafe char* AccountDetailsGetNumber(CLeftNavAccountDetails* self)
	{
		return gss(ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountNumber);
	}

	internal static unsafe void AccountDetailsSetName(CLeftNavAccountDetails* self, char* value)
	{
		ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountName = new string(value);
	}

	internal static unsafe char* AccountDetailsGetName(CLeftNavAccountDetails* self)
	{
		return gss(ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountName);
	}

	internal static unsafe void AccountDetailsSetType(CLeftNavAccountDetails* self, char* value)
	{
		ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountType = new string(value);
	}

	internal static unsafe char* AccountDetailsGetType(CLeftNavAccountDetails* self)
	{
		return gss(ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountType);
	}

	/// <summary>
	/// AccountBalance is kept as text, just like the other account fields.
	/// </summary>
	internal static unsafe void AccountDetailsSetBalance(CLeftNavAccountDetails* self, char* value)
	{
		ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountBalance = new string(value);
	}

	internal static unsafe char* AccountDetailsGetBalance(CLeftNavAccountDetails* self)
	{
		return gss(ResolveAccountDetails((AccountDetailsGcHandle*)(*(long*)self)).AccountBalance);
	}

	/// <summary>
	/// Rebuilds the GCHandle from the integer in the slot. If Free already zeroed the slot, the
	/// conversion throws InvalidOperationException. If the handle was allocated but no target was
	/// set yet, the result is null, and the property accesses above then fail.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe AccountDetails ResolveAccountDetails(AccountDetailsGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (AccountDetails)gCHandle.Target;
	}

	/// <summary>
	/// Reuses the existing handle and only swaps its target, so no new handle is allocated. The
	/// slot must come from AllocAccountDetailsHandle first.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe AccountDetailsGcHandle* SetAccountDetailsTarget(AccountDetailsGcHandle* self, AccountDetails t)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Target = t;
		return self;
	}

	/// <summary>
	/// Zeroing the slot after Free means a later Resolve or a second Free fails at the
	/// IntPtr-to-GCHandle conversion instead of using a released handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeAccountDetailsHandle(AccountDetailsGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// GCHandle.Alloc(null) creates a normal (strong) handle with no target. Whatever object is set
	/// through it later stays alive until Free is called.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe AccountDetailsGcHandle* AllocAccountDetailsHandle(AccountDetailsGcHandle* self)
	{
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(long*)self = (long)(IntPtr)gCHandle;
		return self;
	}

	/// <summary>
	/// Same lookup as ResolveAccountDetails, but the Target is cast to ShortcutItem; a target of
	/// another type throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ShortcutItem ResolveShortcutItem(QbShortCutsHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (ShortcutItem)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the target on an already allocated shortcut handle; a zero slot fails at the
	/// conversion.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe QbShortCutsHandle* SetShortcutItemTarget(QbShortCutsHandle* self, ShortcutItem t)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Target = t;
		return self;
	}

	/// <summary>
	/// Frees the shortcut handle and clears the slot, so the wrapper reads as empty afterwards.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeShortcutItemHandle(QbShortCutsHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Starts the shortcut handle with a null target; SetShortcutItemTarget must run before any
	/// accessor reads a property.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe QbShortCutsHandle* AllocShortcutItemHandle(QbShortCutsHandle* self)
	{
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(long*)self = (long)(IntPtr)gCHandle;
		return self;
	}

	/// <summary>
	/// Resolves to the alerts model QBTransaction, fully qualified to pick that namespace's type;
	/// it is the lookup used by every Transaction* accessor above.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe LeftNavigationPane.AlertsAndNotifications.Model.QBTransaction ResolveQBTransaction(QBTransactionHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (LeftNavigationPane.AlertsAndNotifications.Model.QBTransaction)gCHandle.Target;
	}

	/// <summary>
	/// Swaps the transaction held by an existing handle without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe QBTransactionHandle* SetQBTransactionTarget(QBTransactionHandle* self, LeftNavigationPane.AlertsAndNotifications.Model.QBTransaction t)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Target = t;
		return self;
	}

	/// <summary>
	/// Called by ReleaseTransaction, DisposeTransactionWrapper and FreeTransactionWrapper, each of
	/// which casts its wrapper pointer straight to this handle type.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeQBTransactionHandle(QBTransactionHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Allocates an empty strong handle for a transaction; the target is set separately.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe QBTransactionHandle* AllocQBTransactionHandle(QBTransactionHandle* self)
	{
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(long*)self = (long)(IntPtr)gCHandle;
		return self;
	}

	/// <summary>
	/// Stores the collection wrapper address; the wrapper's handle must already target a
	/// List&lt;ShortcutItem&gt;.
	/// </summary>
	internal static unsafe QBShortCutsCollection* BindShortcutCollection(QBShortCutsCollection* self, QBShortCutsCollectionWrapper* pWrapper)
	{
		*(long*)self = (long)pWrapper;
		return self;
	}

	internal static unsafe CLeftNavAccountDetailsColl* BindAccountDetailsCollection(CLeftNavAccountDetailsColl* self, LeftNavAccDetailCollWrapper* pWrapper)
	{
		*(long*)self = (long)pWrapper;
		return self;
	}

	/// <summary>
	/// Unlike ReleaseTransaction, this zeroes the outer slot after deleting the wrapper, so a
	/// second call sees zero and does nothing.
	/// </summary>
	internal static unsafe void ReleaseShortcutCollection(QBShortCutsCollection* self)
	{
		QBShortCutsCollectionWrapper* ptr = (QBShortCutsCollectionWrapper*)(*(long*)self);
		if ((ulong)(*(long*)self) != 0uL)
		{
			FreeShortcutListHandle((ShortcutListGcHandle*)ptr);
			Module1.delete(ptr, 8uL);
			*(long*)self = 0L;
		}
	}

	/// <summary>
	/// Bit 0 of A_0 again decides whether the wrapper block is deleted after the list handle is
	/// freed.
	/// </summary>
	internal static unsafe void* DisposeShortcutCollectionWrapper(QBShortCutsCollectionWrapper* self, uint A_0)
	{
		FreeShortcutListHandle((ShortcutListGcHandle*)self);
		if ((A_0 & 1) != 0)
		{
			Module1.delete(self, 8uL);
		}
		return self;
	}

	internal static unsafe void FreeShortcutCollectionWrapper(QBShortCutsCollectionWrapper* self)
	{
		FreeShortcutListHandle((ShortcutListGcHandle*)self);
	}

	/// <summary>
	/// Both arguments are outer structs and each is dereferenced once to reach its wrapper.
	/// List.Add does not reject duplicates, so adding the same item twice gives a Count of 2.
	/// </summary>
	internal static unsafe void AddShortcutToCollection(QBShortCutsCollection* self, QBShortCuts* pItem)
	{
		ResolveShortcutList((ShortcutListGcHandle*)(*(long*)self)).Add(ResolveShortcutEntity((QbShortCutsHandle*)(*(long*)pItem)));
	}

	/// <summary>
	/// List.Contains compares using the item type's Equals. The bool is marshalled as a single byte
	/// (1 or 0) for the native caller.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ShortcutCollectionContains(QBShortCutsCollection* self, QBShortCuts* pItem)
	{
		return ResolveShortcutList((ShortcutListGcHandle*)(*(long*)self)).Contains(ResolveShortcutEntity((QbShortCutsHandle*)(*(long*)pItem)));
	}

	/// <summary>
	/// The count includes duplicates, because it is the list's own Count.
	/// </summary>
	internal static unsafe int GetShortcutCollectionCount(QBShortCutsCollection* self)
	{
		return ResolveShortcutList((ShortcutListGcHandle*)(*(long*)self)).Count;
	}

	/// <summary>
	/// Mirrors ReleaseShortcutCollection for account details: a zero slot means no work, and the
	/// slot is cleared after deletion.
	/// </summary>
	internal static unsafe void ReleaseAccountDetailsCollection(CLeftNavAccountDetailsColl* self)
	{
		LeftNavAccDetailCollWrapper* ptr = (LeftNavAccDetailCollWrapper*)(*(long*)self);
		if ((ulong)(*(long*)self) != 0uL)
		{
			FreeAccountDetailsListHandle((AccountDetailsListGcHandle*)ptr);
			Module1.delete(ptr, 8uL);
			*(long*)self = 0L;
		}
	}

	/// <summary>
	/// A_0 = 1 frees the list handle and deletes the wrapper; A_0 = 0 frees the handle only.
	/// </summary>
	internal static unsafe void* DisposeAccountDetailsCollectionWrapper(LeftNavAccDetailCollWrapper* self, uint A_0)
	{
		FreeAccountDetailsListHandle((AccountDetailsListGcHandle*)self);
		if ((A_0 & 1) != 0)
		{
			Module1.delete(self, 8uL);
		}
		return self;
	}

	/// <summary>
	/// Frees only the list handle; the wrapper memory is not released here.
	/// </summary>
	internal static unsafe void FreeAccountDetailsCollectionWrapper(LeftNavAccDetailCollWrapper* self)
	{
		FreeAccountDetailsListHandle((AccountDetailsListGcHandle*)self);
	}

	/// <summary>
	/// Adds the AccountDetails that the item's handle targets, not a copy of its fields, so later
	/// edits through AccountDetailsSet* affect the listed entry.
	/// </summary>
	internal static unsafe void AddAccountDetailsToCollection(CLeftNavAccountDetailsColl* self, CLeftNavAccountDetails* pItem)
	{
		ResolveAccountDetailsList((AccountDetailsListGcHandle*)(*(long*)self)).Add(ResolveAccountDetailsItem((AccountDetailsGcHandle*)(*(long*)pItem)));
	}

	/// <summary>
	/// Membership uses AccountDetails equality through List.Contains, returned as a one-byte bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AccountDetailsCollectionContains(CLeftNavAccountDetailsColl* self, CLeftNavAccountDetails* pItem)
	{
		return ResolveAccountDetailsList((AccountDetailsListGcHandle*)(*(long*)self)).Contains(ResolveAccountDetailsItem((AccountDetailsGcHandle*)(*(long*)pItem)));
	}

	/// <summary>
	/// Reads Count from the resolved list; an unbound collection throws at the handle conversion.
	/// </summary>
	internal static unsafe int GetAccountDetailsCollectionCount(CLeftNavAccountDetailsColl* self)
	{
		return ResolveAccountDetailsList((AccountDetailsListGcHandle*)(*(long*)self)).Count;
	}

	/// <summary>
	/// Performs exactly the same lookup as ResolveAccountDetails; the collection and balances paths
	/// use this one.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe AccountDetails ResolveAccountDetailsItem(AccountDetailsGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (AccountDetails)gCHandle.Target;
	}

	/// <summary>
	/// Throws InvalidCastException if the handle's target is anything other than a
	/// List&lt;AccountDetails&gt;.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<AccountDetails> ResolveAccountDetailsList(AccountDetailsListGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (List<AccountDetails>)gCHandle.Target;
	}

	/// <summary>
	/// Clears the list handle slot so the collection wrapper cannot resolve the list again.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeAccountDetailsListHandle(AccountDetailsListGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Same lookup as ResolveShortcutItem; the collection and icon bar paths call this one.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ShortcutItem ResolveShortcutEntity(QbShortCutsHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (ShortcutItem)gCHandle.Target;
	}

	/// <summary>
	/// Casts the handle target to List&lt;ShortcutItem&gt;; a null target returns null, and Add or
	/// Count then throw.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<ShortcutItem> ResolveShortcutList(ShortcutListGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		return (List<ShortcutItem>)gCHandle.Target;
	}

	/// <summary>
	/// Frees the shortcut list handle and zeroes its slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeShortcutListHandle(ShortcutListGcHandle* self)
	{
		nint num = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)num;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// The view-model struct holds no state of its own: A_0 is ignored and self comes back
	/// unchanged. Every method below reaches static factories or singletons instead.
	/// </summary>
	internal static unsafe LeftNavPaneViewModel* AssignLeftNavPane(LeftNavPaneViewModel* self, LeftNavPaneViewModel* A_0)
	{
		return self;
	}

	internal static unsafe LeftNavPaneViewModel* CreateLeftNavPane(LeftNavPaneViewModel* self)
	{
		return self;
	}

	internal static unsafe void DisposeLeftNavPane(LeftNavPaneViewModel* self)
	{
	}

	/// <summary>
	/// Icon bar changes go through the QBShortcutsFactory operations object, not through self.
	/// </summary>
	internal static unsafe void ClearIconBar(LeftNavPaneViewModel* self)
	{
		QBShortcutsFactory.GetQBIconBarOperations().RemoveAll();
	}

	/// <summary>
	/// This receives the wrapper pointer itself, not the outer QBShortCuts struct, so it is cast
	/// directly to a handle with one dereference fewer than AddShortcutToCollection.
	/// </summary>
	internal static unsafe void AddIconBarItem(LeftNavPaneViewModel* self, QBShortCutsWrapper* ptrQbEntity)
	{
		QBShortcutsFactory.GetQBIconBarOperations().Add(ResolveShortcutEntity((QbShortCutsHandle*)ptrQbEntity));
	}

	/// <summary>
	/// Forwards the confirmation to the icon bar operations; what gets committed is decided there.
	/// </summary>
	internal static unsafe void ConfirmIconBarChanges(LeftNavPaneViewModel* self)
	{
		QBShortcutsFactory.GetQBIconBarOperations().ChangeConfirmed();
	}

	/// <summary>
	/// Forwards the cancellation to the same icon bar operations object.
	/// </summary>
	internal static unsafe void CancelIconBarChanges(LeftNavPaneViewModel* self)
	{
		QBShortcutsFactory.GetQBIconBarOperations().ChangeCancelled();
	}

	/// <summary>
	/// Returns false without calling anything when the factory yields null; otherwise it returns
	/// SetDateToday's own result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAlertsToday(LeftNavPaneViewModel* self, char* todayDate)
	{
		bool result = false;
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			result = AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().SetDateToday(new string(todayDate));
		}
		return result;
	}

	/// <summary>
	/// Reads the wrapper address out of the transaction struct and hands it to
	/// GetTransactionFromHandle. The result is false if no alerts operations object exists.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AddAlert(LeftNavPaneViewModel* self, LNPQBTransaction* pLNPQBTransaction)
	{
		bool result = false;
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			LNPQBTransactionWrapper* ptr = (LNPQBTransactionWrapper*)(*(long*)pLNPQBTransaction);
			result = AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().Add(GetTransactionFromHandle((QBTransactionHandle*)ptr));
		}
		return result;
	}

	/// <summary>
	/// Same shape as AddAlert, but forwards to Update.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateAlert(LeftNavPaneViewModel* self, LNPQBTransaction* pLNPQBTransaction)
	{
		bool result = false;
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			LNPQBTransactionWrapper* ptr = (LNPQBTransactionWrapper*)(*(long*)pLNPQBTransaction);
			result = AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().Update(GetTransactionFromHandle((QBTransactionHandle*)ptr));
		}
		return result;
	}

	/// <summary>
	/// Same shape as AddAlert, but forwards to Delete.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DeleteAlert(LeftNavPaneViewModel* self, LNPQBTransaction* pLNPQBTransaction)
	{
		bool result = false;
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			LNPQBTransactionWrapper* ptr = (LNPQBTransactionWrapper*)(*(long*)pLNPQBTransaction);
			result = AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().Delete(GetTransactionFromHandle((QBTransactionHandle*)ptr));
		}
		return result;
	}

	/// <summary>
	/// Does nothing silently when no alerts operations object exists.
	/// </summary>
	internal static unsafe void ClearAlerts(LeftNavPaneViewModel* self)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().RemoveAll();
		}
	}

	/// <summary>
	/// The window value identifies the entry for later rename and focus calls. Nothing happens if
	/// the open windows model has no instance yet.
	/// </summary>
	internal static unsafe void AddOpenWindowItem(LeftNavPaneViewModel* self, long window, char* ItemLabel)
	{
		if (OpenWindowsModel.Instance != null)
		{
			OpenWindowsModel.Instance.AddItemToOWList(window, new string(ItemLabel));
		}
	}

	/// <summary>
	/// Removal is keyed by label text, not by the window value.
	/// </summary>
	internal static unsafe void RemoveOpenWindowItem(LeftNavPaneViewModel* self, char* ItemLabel)
	{
		if (OpenWindowsModel.Instance != null)
		{
			OpenWindowsModel.Instance.RemoveItemFromOWList(new string(ItemLabel));
		}
	}

	/// <summary>
	/// Renames the entry for window to the copied label; it is a no-op when no model instance
	/// exists.
	/// </summary>
	internal static unsafe void RenameOpenWindowItem(LeftNavPaneViewModel* self, long window, char* ItemLabel)
	{
		if (OpenWindowsModel.Instance != null)
		{
			OpenWindowsModel.Instance.RenameItemInOWList(window, new string(ItemLabel));
		}
	}

	/// <summary>
	/// Only the window value is needed to focus an entry.
	/// </summary>
	internal static unsafe void FocusOpenWindowItem(LeftNavPaneViewModel* self, long window)
	{
		if (OpenWindowsModel.Instance != null)
		{
			OpenWindowsModel.Instance.FocusItemInOWList(window);
		}
	}

	/// <summary>
	/// Initialization runs only when the builder already has a view model.
	/// </summary>
	internal static unsafe void InitializeLeftNavPane(LeftNavPaneViewModel* self)
	{
		if (LeftNavPaneBuilder.GetLeftNavViewModel() != null)
		{
			LeftNavPaneBuilder.Initialize();
		}
	}

	/// <summary>
	/// Cleanup is skipped when no view model exists, so calling it before initialization has no
	/// effect.
	/// </summary>
	internal static unsafe void CleanupLeftNavPane(LeftNavPaneViewModel* self)
	{
		if (LeftNavPaneBuilder.GetLeftNavViewModel() != null)
		{
			LeftNavPaneBuilder.Cleanup();
		}
	}

	/// <summary>
	/// The static isRefreshMandatory flag is set to true before Refresh is called, so the refresh
	/// sees it set. Both the context and its State must be non-null first.
	/// </summary>
	internal static unsafe void RefreshLoginState(LeftNavPaneViewModel* self)
	{
		if (LoginStateFactory.GetCurrentContext() != null && LoginStateFactory.GetCurrentContext().State != null)
		{
			_ = LoginStateFactory.GetCurrentContext().State;
			LoginState.isRefreshMandatory = true;
			LoginStateFactory.GetCurrentContext().State.Refresh();
		}
	}

	/// <summary>
	/// Returns -1 when there is no login context or state. Otherwise it returns the state manager's
	/// current state as an int; the guard checks the context, but the value comes from
	/// GetStateManager.
	/// </summary>
	internal static unsafe int GetLoginStateValue(LeftNavPaneViewModel* self)
	{
		int result = -1;
		if (LoginStateFactory.GetCurrentContext() != null && LoginStateFactory.GetCurrentContext().State != null)
		{
			result = (int)LoginStateFactory.GetStateManager().GetCurrentState();
		}
		return result;
	}

	/// <summary>
	/// The bool arrives as one byte; the view model's IsWindowExpanded is set only if a view model
	/// exists.
	/// </summary>
	internal static unsafe void SetWindowExpanded(LeftNavPaneViewModel* self, [MarshalAs(UnmanagedType.U1)] bool IsExpanded)
	{
		if (LeftNavPaneBuilder.GetLeftNavViewModel() != null)
		{
			LeftNavPaneBuilder.GetLeftNavViewModel().IsWindowExpanded = IsExpanded;
		}
	}

	internal static unsafe void ClearAllBalances(LeftNavPaneViewModel* self)
	{
		AccountBalancesFactory.AccountBalancesOperations().ClearAll();
	}

	/// <summary>
	/// The sort code is passed through unchanged, and only when the balances pane view model
	/// exists.
	/// </summary>
	internal static unsafe void SetAccountListSortType2(LeftNavPaneViewModel* self, int iSortType)
	{
		if (LeftNavPaneBuilder.GetBalancesPaneViewModel() != null)
		{
			LeftNavPaneBuilder.GetBalancesPaneViewModel().SetAccountListSortType(iSortType);
		}
	}

	/// <summary>
	/// Takes the account wrapper pointer directly, not the outer struct, and asks the balances
	/// operations whether that AccountDetails is shown.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAccountInBalancesView(LeftNavPaneViewModel* self, LeftNavAccDetailWrapper* pAccDetails)
	{
		return AccountBalancesFactory.AccountBalancesOperations().IsAccountPresentInBalancesView(ResolveAccountDetailsItem((AccountDetailsGcHandle*)pAccDetails));
	}

	/// <summary>
	/// reportType sets one flag: 0 sets IsMemorized, 1 sets IsStandard, 2 sets IsIndustry. Any
	/// other value, for example 5, sets none of them, and the item is still added with its id and
	/// title.
	/// </summary>
	internal static unsafe void AddFavoriteReport(LeftNavPaneViewModel* self, char* reportId, int reportType, char* reportTitle)
	{
		LeftNavigationPane.Reports.Model.ReportItem reportItem = new LeftNavigationPane.Reports.Model.ReportItem();
		reportItem.ReportId = new string(reportId);
		switch (reportType)
		{
		case 0:
			reportItem.IsMemorized = true;
			break;
		case 1:
			reportItem.IsStandard = true;
			break;
		case 2:
			reportItem.IsIndustry = true;
			break;
		}
		reportItem.Title = new string(reportTitle);
		ReportsPanefactory.GetQBFavoriteReportsOperations().Add(reportItem);
	}

	/// <summary>
	/// Clears every favorite report held by the reports pane operations.
	/// </summary>
	internal static unsafe void ClearFavoriteReports(LeftNavPaneViewModel* self)
	{
		ReportsPanefactory.GetQBFavoriteReportsOperations().RemoveAll();
	}

	/// <summary>
	/// iconId and a copy of the image path are forwarded only when icon bar operations exist.
	/// </summary>
	internal static unsafe void UpdateIconImage2(LeftNavPaneViewModel* self, int iconId, char* imagePath)
	{
		if (QBShortcutsFactory.GetQBIconBarOperations() != null)
		{
			QBShortcutsFactory.GetQBIconBarOperations().UpdateIconImage(iconId, new string(imagePath));
		}
	}

	/// <summary>
	/// Asks the view model to switch to the open windows pane, when a view model exists.
	/// </summary>
	internal static unsafe void SelectOpenWindowsPane(LeftNavPaneViewModel* self)
	{
		if (LeftNavPaneBuilder.GetLeftNavViewModel() != null)
		{
			LeftNavPaneBuilder.GetLeftNavViewModel().DoSelectOpenWindowsPane();
		}
	}

	/// <summary>
	/// The three strings are copied and forwarded in the same order as received; linkAction and
	/// showTabIcon pass through as raw ints.
	/// </summary>
	internal static unsafe void SetConflictResolutionInfo(LeftNavPaneViewModel* self, char* conflictMessage, char* conflictToolUrl, char* conflictToolText, int linkAction, int showTabIcon)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().SetConflictResolutionToolInfo(new string(conflictMessage), new string(conflictToolUrl), new string(conflictToolText), linkAction, showTabIcon);
		}
	}

	/// <summary>
	/// The XML preference text is copied and handed to the alerts operations unchanged.
	/// </summary>
	internal static unsafe void FetchTxListReminderCount2(LeftNavPaneViewModel* self, char* xmlReminderPref)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().FetchTxListReminderCount(new string(xmlReminderPref));
		}
	}

	/// <summary>
	/// Same forwarding as FetchTxListReminderCount2, for the undeposited funds count.
	/// </summary>
	internal static unsafe void FetchUndepositedFundCount2(LeftNavPaneViewModel* self, char* xmlUFCountPref)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().FetchUndepositedFundCount(new string(xmlUFCountPref));
		}
	}

	/// <summary>
	/// Tells the alerts operations that data is about to close; skipped when none exist.
	/// </summary>
	internal static unsafe void NotifyDataClosingSystem(LeftNavPaneViewModel* self)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().DataAboutToCloseSystem();
		}
	}

	/// <summary>
	/// Starts the conflict resolution tool through the alerts operations, when they exist.
	/// </summary>
	internal static unsafe void LaunchConflictResolutionTool(LeftNavPaneViewModel* self)
	{
		if (AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations() != null)
		{
			AlertsAndNotificationsFactory.GetAlertsAndNotificationsOperations().LaunchConflictResolutionToolFromOutside();
		}
	}

	/// <summary>
	/// Copies the URL parameter string and passes it to the IPP command handler with no other
	/// processing.
	/// </summary>
	internal static unsafe void InvokeIppCommand(LeftNavPaneViewModel* self, char* UrlParams)
	{
		IPPCommandHelper.InvokeIPPAppCommandHandler(new string(UrlParams));
	}

	/// <summary>
	/// The one-byte bool sets IsCollapseButtonEnabled on the view model, when one exists.
	/// </summary>
	internal static unsafe void SetCollapseButtonEnabled(LeftNavPaneViewModel* self, [MarshalAs(UnmanagedType.U1)] bool isEnabled)
	{
		if (LeftNavPaneBuilder.GetLeftNavViewModel() != null)
		{
			LeftNavPaneBuilder.GetLeftNavViewModel().IsCollapseButtonEnabled = isEnabled;
		}
	}
}
