using System;
using System.Runtime.InteropServices;

namespace QBMoneyBar.ViewModel
{
    /// <summary>
    /// One customer's transactions as handed to the host (GetEmailInfoFrom, AffectTransactions):
    /// the customer's record number, the transactions' ids and types, and per transaction the lock
    /// status and attachment name the host writes back. The arrays travel as SAFEARRAYs, which
    /// carry their own length, so each comes back as long as it went out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct EmailCNativeTransaction
    {
        public int mRecNum;
        public int mDBRecordIdCount;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] mDBRecordIds;
        public int mTransactionTypeCount;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] mTransactionTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] mLockStatus;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] mAttachmentNames;
    }

    /// <summary>The customers of one fetch cycle: a block of _count EmailCNativeTransaction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EmailCNativeTransactionCollection
    {
        public IntPtr _collection;
        public int _count;
    }
}
