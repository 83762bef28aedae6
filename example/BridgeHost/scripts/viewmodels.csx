// The host's part for the view-model jobs: several calls on the same native blocks in one process
// (BridgeHost makes one call a process), each a Module1 function called by name through reflection as BridgeHost does.
// The host's own constructors (new of the 8-byte blocks, gcnew of the object a wrapper's handle roots) are done as they
// do them: AllocateBlock, the Alloc...Handle function, the Set...Target one. Run from the work tree:
//   mkdir -p /tmp/viewmodels && printf '[Host]\nLogFolder=/tmp/viewmodels\n' > /tmp/viewmodels/qbhost.ini
//   export MONO_IOMAP=all QBHOST_INI=/tmp/viewmodels/qbhost.ini
//   cd 040_part/bin/Debug/net48 && csharp -unsafe ../../../../example/BridgeHost/scripts/viewmodels.csx
using System.Reflection; using System.Runtime.InteropServices;
object _;
class H {
    public static Type M = Assembly.LoadFrom("FeaturesInterop.dll").GetType("Module1");
    public static unsafe IntPtr P(object o) { return o == null ? IntPtr.Zero : o is IntPtr ? (IntPtr)o : (IntPtr)Pointer.Unbox(o); }
    public static object C(string name, params object[] a) {
        var m = M.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).First(x => x.Name == name && x.GetParameters().Length == a.Length);
        var p = m.GetParameters();
        for (int i = 0; i < a.Length; i++) if (a[i] is string && p[i].ParameterType.IsPointer) a[i] = Marshal.StringToHGlobalUni((string)a[i]);
        try { var r = m.Invoke(null, a); return m.ReturnType.IsPointer ? (object)P(r) : r; }
        catch (TargetInvocationException e) { Console.WriteLine("  " + name + " stops: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message.Split('\n')[0]); return null; }
    }
    public static string S(object o) { return o == null ? "(null)" : Marshal.PtrToStringUni((IntPtr)o); }
    public static IntPtr Block() { return (IntPtr)C("AllocateBlock", 8UL); }
    public static Type T(string name, string assembly) { return Assembly.LoadFrom(assembly + ".dll").GetType(name, true); }
}
Console.WriteLine("023 collections center item:");
var pw = H.C("AllocPaymentItemHandle", H.Block());
_ = H.C("SetPaymentItemHandleTarget", pw, Activator.CreateInstance(H.T("PaymentCenter.ViewModel.PaymentItem", "PaymentCenterViewModel")));
var item = H.C("SetPaymentItemWrapper", H.Block(), pw);
_ = H.C("SetPaymentItemName", item, "Acme Supply"); _ = H.C("SetPaymentItemGroupTitle", item, "Overdue"); _ = H.C("SetPaymentItemCustRecNum", item, 42L);
_ = H.C("AddPaymentItemInvoice", item, "17", "Invoice", "11/01/2026", "12/01/2026", "12", "1,250.00", "1001");
Console.WriteLine("  name=" + H.S(H.C("GetPaymentItemName", item)) + " custRecNum=" + H.C("GetPaymentItemCustRecNum", item) + " contains 17=" + H.C("ContainsInvoiceByRecNum", item, "17") + " emailArgs=" + H.S(H.C("GetPaymentItemEmailArgs", item)));
var shown = Activator.CreateInstance(typeof(List<>).MakeGenericType(H.T("PaymentCenter.ViewModel.PaymentItem", "PaymentCenterViewModel")));
var lw = H.C("InitPaymentItemCollectionWrapper", H.Block()); _ = H.C("SetPaymentItemsTarget", lw, shown);
var coll = H.C("BindPaymentItemCollection", H.Block(), lw); _ = H.C("AddPaymentItemToCollection", coll, item);
Console.WriteLine("  collection count=" + H.C("GetPaymentItemCount", coll));
Console.WriteLine("023 templates (PaymentCenterViewModel.Instance):");
_ = H.C("SetEmailTemplates", IntPtr.Zero, "ar@acme.test", "Overdue", "Please pay", "Almost due", "Due soon");
Console.WriteLine("  emailFrom=" + H.S(H.C("GetEmailFrom", IntPtr.Zero)));
Console.WriteLine("001 transaction pane invoice:");
var ih = H.C("AllocateInvoiceHandle", H.Block());
_ = H.C("SetManagedInvoiceData", ih, Activator.CreateInstance(H.T("TransactionLeftPane.Model.QBInvoiceData", "TransactionLeftPane")));
var inv = H.C("WriteInvoiceDataHandle", H.Block(), ih);
_ = H.C("SetInvoiceId", inv, "1001"); _ = H.C("SetCustomerName", inv, "Acme Supply"); _ = H.C("SetDueDateStr", inv, "12/01/2026");
Console.WriteLine("  id=" + H.S(H.C("GetInvoiceId", inv)) + " customer=" + H.S(H.C("GetCustomerName", inv)) + " due=" + H.S(H.C("GetDueDateStr", inv)) + " constructed=" + H.S(H.C("GetInvoiceObjectConstructed", inv)));
_ = H.C("AddInvoiceDataToCustomerList", inv);
Console.WriteLine("014 money bar income transaction:");
var th = H.C("AllocIncomeTransactionHandle", H.Block());
_ = H.C("SetIncomeTransactionEntity", th, Activator.CreateInstance(H.T("QBMoneyBar.Model.QBAllIncomeTransactionEntity", "QBMoneyBar")));
var txn = H.C("SetIncomeTransactionWrapper", H.Block(), th);
_ = H.C("SetTransactionId", txn, 501); _ = H.C("SetTransactionType", txn, "Invoice"); _ = H.C("SetTotalAsString", txn, "1,250.00"); _ = H.C("SetNoPost", txn, (ushort)5);
Console.WriteLine("  id=" + H.C("GetTransactionId", txn) + " type=" + H.S(H.C("GetTransactionType", txn)) + " total=" + H.S(H.C("GetTotalAsString", txn)) + " noPost=" + H.C("GetNoPost", txn));
var repo = H.T("QBMoneyBar.Model.QBMoneyBarDataRepository", "QBMoneyBar").GetProperty("Instance").GetValue(null);
var list = repo.GetType().GetProperty("QBAllIncomeTransactionEntityList").GetValue(repo);
var cw = H.Block(); Marshal.WriteIntPtr(cw, GCHandle.ToIntPtr(GCHandle.Alloc(list)));   // the host's gcroot of the repository's list
var incomes = H.C("BindAllIncomeTransactionCollection", H.Block(), cw);
_ = H.C("AddIncomeTransactionToCollection", incomes, txn);
Console.WriteLine("  repository list count=" + H.C("GetIncomeCollectionCount", incomes) + " contains=" + H.C("ContainsIncomeTransaction", incomes, txn));
Console.WriteLine("052 insights:");
_ = H.C("SetInsightsLeftNavStatus", true); _ = H.C("SetHomePageInsightsRunning", true); _ = H.C("MarkInsightsWidgetDirty", 3); _ = H.C("HomePageResized", 800, 600);
Console.WriteLine("  running flag=" + H.C("IsHomePageInsightsRunning"));
Console.WriteLine("events back to the host:");
var eh = H.C("AllocMoneyBarViewModelEventHandle", H.Block());
_ = H.C("SetMoneyBarViewModelEventTarget", eh, Activator.CreateInstance(H.T("QBMoneyBarViewModelEvent", "FeaturesInterop")));
_ = H.C("ReleaseMoneyBarEntityFactory", IntPtr.Zero);
var ew = H.Block(); Marshal.WriteIntPtr(ew, (IntPtr)eh); _ = H.C("ReleaseMoneyBarEventWrapper", ew);
var vh = H.C("AllocViewModelEventHandle", H.Block());
_ = H.C("SetViewModelEvent", vh, Activator.CreateInstance(H.T("QB1099ViewModelEvent", "FeaturesInterop")));
_ = H.C("ReloadAccount1099Data", IntPtr.Zero);
Console.WriteLine(System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.GetEnvironmentVariable("QBHOST_INI")), "HostCalls.log")));
