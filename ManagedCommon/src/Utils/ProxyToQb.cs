/*
 * Wraps the native bridge library FeaturesBridge.DLL: each public method forwards its arguments to
 * one P/Invoke entry point and hands any result back unchanged. Several public methods share an
 * entry point and differ only by a fixed selector they pass: a panel name, a command name for
 * MoneyBarTransactionCommand, an add flag for MailMessageTransaction, or a form name for
 * LaunchQBForm. The class keeps no state, so instances are interchangeable and the form launchers
 * are static. The library is loaded on the first call to an entry point, so a missing DLL or
 * export shows up then as an exception, not at construction.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Answers returned by the host's payment receipt first-time-use window.
    /// The values are the host's own codes; managed code only hands them on.
    /// </summary>
    public enum PaymentReceiptFTUReturnType
    {
    }

    /// <summary>
    /// The managed side of the host: every call goes to the host through FeaturesBridge.DLL.
    /// </summary>
    public class ProxyToQb
    {
        /// <summary>
        /// Every DllImport below uses this name, so renaming the library means changing only this
        /// constant.
        /// </summary>
        private const string Bridge = "FeaturesBridge.DLL";

        #region Host entry points

        /// <summary>
        /// EntryPoint fixes the exported name, so C# names may differ from it, as
        /// NativeGetIUSRealmId reaches GetRealmId. Strings use the default ANSI marshalling, and a
        /// returned string is copied and its native memory freed with CoTaskMemFree, so the bridge
        /// must allocate it that way.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "GetQBDataFolder")]
        private static extern string NativeGetDataFolder();

        [DllImport(Bridge, EntryPoint = "GetLicenseNumber")]
        private static extern string NativeGetLicenseNumber();

        [DllImport(Bridge, EntryPoint = "GetDBConnectionString")]
        private static extern string NativeGetDbConnectionString();

        [DllImport(Bridge, EntryPoint = "GetRealmId")]
        private static extern string NativeGetIUSRealmId();

        [DllImport(Bridge, EntryPoint = "GetCompanyEmailID")]
        private static extern string NativeGetCompanyEmailID();

        /// <summary>
        /// A bool result marshals by default as a 4-byte Win32 BOOL: any nonzero value from the
        /// bridge reads as true.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "IsSampleCoFile")]
        private static extern bool NativeIsSampleCoFile();

        [DllImport(Bridge, EntryPoint = "IsMultiUserMode")]
        private static extern bool NativeIsMultiUserMode();

        [DllImport(Bridge, EntryPoint = "ReadConfigFlag")]
        private static extern bool NativeReadConfigFlag(string section, string key);

        [DllImport(Bridge, EntryPoint = "GetFiscalBegin")]
        private static extern int NativeGetFiscalBegin();

        [DllImport(Bridge, EntryPoint = "IsCountryUK")]
        private static extern bool NativeIsCountryUK();

        [DllImport(Bridge, EntryPoint = "IsSalesOrderEnabled")]
        private static extern bool NativeIsSalesOrderEnabled();

        [DllImport(Bridge, EntryPoint = "IsTimeTrackingEnabled")]
        private static extern bool NativeIsTimeTrackingEnabled();

        [DllImport(Bridge, EntryPoint = "IsEstimatingEnabled")]
        private static extern bool NativeIsEstimatingEnabled();

        [DllImport(Bridge, EntryPoint = "GetEmailMaxFileSize")]
        private static extern int NativeGetEmailMaxFileSize();

        [DllImport(Bridge, EntryPoint = "GetMoneyBarPanelVisibility")]
        private static extern bool NativeGetPanelVisibility(string panel);

        /// <summary>
        /// The setter takes the visibility as an int rather than a bool, and the wrappers hand the
        /// caller's int through unchanged.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "SetMoneyBarPanelVisibility")]
        private static extern void NativeSetPanelVisibility(string panel, int visible);

        /// <summary>
        /// StringBuilder marshals as an in/out character buffer sized from its Capacity, and ref
        /// int passes a pointer the host may rewrite.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "GetHomebaseServiceInfo")]
        private static extern bool NativeGetHomebaseServiceInfo(string context, StringBuilder output, ref int outputAllocatedMem);

        [DllImport(Bridge, EntryPoint = "ExecQBCommand")]
        private static extern void NativeExecQBCommand(string command);

        /// <summary>
        /// isUrl is marshalled as a 4-byte BOOL, like the bool results.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "ProcessQBCommand")]
        private static extern void NativeProcessQBCommand(string command, bool isUrl);

        [DllImport(Bridge, EntryPoint = "OnExecuteQBCommandQBMoneyBar")]
        private static extern void NativeOnExecuteQBCommandQBMoneyBar(string command);

        [DllImport(Bridge, EntryPoint = "OnExecuteAppCommandMoneybarBar")]
        private static extern void NativeOnExecuteAppCommandMoneybarBar(string command, string transactionType, int transactionId);

        /// <summary>
        /// One export serves many transaction actions, chosen by the command string; detail carries
        /// a customer name, a transaction type or null, depending on the action.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "MoneyBarTransactionCommand")]
        private static extern bool NativeTransactionCommand(string command, int transactionId, string detail);

        /// <summary>
        /// short marshals as a 16-bit value, which carries the kind codes listed on
        /// BatchPrintTransaction.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "BatchPrintTransaction")]
        private static extern void NativeBatchPrintTransaction(string transactionIds, short transactionKind);

        /// <summary>
        /// add is an int flag: 1 adds, 0 removes.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "MailMessageTransaction")]
        private static extern bool NativeMailMessageTransaction(int add, int emailGroupNumber, int transactionId, string transactionType);

        /// <summary>
        /// These take raw pointers: the caller owns the marshalled memory and must keep it alive
        /// and in place until the call returns.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "GetEmailInfoFrom")]
        private static extern void NativeGetEmailInfoFrom(IntPtr transactionCollection);

        [DllImport(Bridge, EntryPoint = "AffectTransactions")]
        private static extern void NativeAffectTransactions(IntPtr transactions, int select);

        [DllImport(Bridge, EntryPoint = "AcceptQBMoneyBarEmailCSubscriptions")]
        private static extern void NativeAcceptQBMoneyBarEmailCSubscriptions();

        [DllImport(Bridge, EntryPoint = "SubscribeToQBMoneyBarRepositoryEvents")]
        private static extern void NativeSubscribeToQBMoneyBarRepositoryEvents();

        /// <summary>
        /// One export opens every host form, picked by the form name; the wrappers fill the
        /// arguments a form does not use with 0, false or null.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "LaunchQBForm")]
        private static extern int NativeLaunchQBForm(string form, IntPtr parent, int height, int width, string url, bool showPreROA, bool isMandatory, string loanType);

        #endregion

        #region Host values

        /// <summary>
        /// Each getter calls the bridge afresh and nothing is cached, so repeated calls may return
        /// different values when the host's state changes.
        /// </summary>
        public string GetDataFolder() { return NativeGetDataFolder(); }

        public string GetLicenseNumber() { return NativeGetLicenseNumber(); }

        public string GetDbConnectionString() { return NativeGetDbConnectionString(); }

        public string GetIUSRealmId() { return NativeGetIUSRealmId(); }

        public string GetCompanyEmailID() { return NativeGetCompanyEmailID(); }

        public bool IsSampleCoFile() { return NativeIsSampleCoFile(); }

        public bool IsMultiUserMode() { return NativeIsMultiUserMode(); }

        /// <summary>Reads a flag (1/true/yes) from a section of the host configuration.</summary>
        public bool ReadConfigFlag(string section, string key) { return NativeReadConfigFlag(section, key); }

        /// <summary>Reads a flag from the host's own section of its configuration.</summary>
        public bool ReadConfigFlag(string key) { return NativeReadConfigFlag("Host", key); }

        /// <summary>First month (1-12) of the company's fiscal year.</summary>
        public int GetFiscalBegin() { return NativeGetFiscalBegin(); }

        public bool IsCountryUK() { return NativeIsCountryUK(); }

        public bool IsSalesOrderEnabled() { return NativeIsSalesOrderEnabled(); }

        public bool IsTimeTrackingEnabled() { return NativeIsTimeTrackingEnabled(); }

        public bool GetIsEstimatingEnabled() { return NativeIsEstimatingEnabled(); }

        /// <summary>
        /// The host decides the unit of this size; it is passed on unconverted.
        /// </summary>
        public int GetEmailMaxFileSize() { return NativeGetEmailMaxFileSize(); }

        /// <summary>
        /// Asks the host for the home base tile of a service context. The host writes into output
        /// at most outputAllocatedMem characters and returns false when it has nothing (or needs a
        /// bigger buffer, whose size it then puts in outputAllocatedMem).
        /// </summary>
        public bool GetHomebaseServiceInfo(string context, StringBuilder output, ref int outputAllocatedMem)
        {
            // Give output a Capacity of at least outputAllocatedMem before the call. After false,
            // a value in outputAllocatedMem larger than the one passed in calls for a retry with
            // that Capacity.
            return NativeGetHomebaseServiceInfo(context, output, ref outputAllocatedMem);
        }

        #endregion

        #region Money bar panels

        /// <summary>
        /// These three panel names must match the ones the setters below use, since both exports
        /// key on the same strings.
        /// </summary>
        public bool GetSOPanelVisibilityStatus() { return NativeGetPanelVisibility("SalesOrder"); }

        public bool GetEstPanelVisibilityStatus() { return NativeGetPanelVisibility("Estimate"); }

        public bool GetTimeAndExpensePanelVisibilityStatus() { return NativeGetPanelVisibility("TimeAndExpense"); }

        public void SetSOPanelVisibilityStatus(int visible) { NativeSetPanelVisibility("SalesOrder", visible); }

        public void SetEstPanelVisibilityStatus(int visible) { NativeSetPanelVisibility("Estimate", visible); }

        public void SetTimeAndExpensePanelVisibilityStatus(int visible) { NativeSetPanelVisibility("TimeAndExpense", visible); }

        #endregion

        #region Host commands

        /// <summary>Runs a host command, e.g. "qbw:invoice" or "qbw:qbbrowser?url=...".</summary>
        public void ExecQBCommand(string command) { NativeExecQBCommand(command); }

        public void ProcessQBCommand(string command, bool isUrl) { NativeProcessQBCommand(command, isUrl); }

        public void OnExecuteQBCommandQBMoneyBar(string command) { NativeOnExecuteQBCommandQBMoneyBar(command); }

        public void OnExecuteAppCommandMoneybarBar(string command, string transactionType, int transactionId)
        {
            NativeOnExecuteAppCommandMoneybarBar(command, transactionType, transactionId);
        }

        /// <summary>
        /// Actions that need only a customer pass transaction id 0. Every wrapper here discards the
        /// export's bool result, except SetEstimateToInActive.
        /// </summary>
        public void EditCustomerforTimeAndExp(string customerName) { NativeTransactionCommand("EditCustomerforTimeAndExp", 0, customerName); }

        public void EditCustomerDlg(int transactionId) { NativeTransactionCommand("EditCustomerDlg", transactionId, null); }

        public bool SetEstimateToInActive(int transactionId) { return NativeTransactionCommand("SetEstimateToInActive", transactionId, null); }

        public void ConvertEstimateToSalesOrder(int transactionId) { NativeTransactionCommand("ConvertEstimateToSalesOrder", transactionId, null); }

        public void ConvertEstimateToInvoice(int transactionId) { NativeTransactionCommand("ConvertEstimateToInvoice", transactionId, null); }

        public void ConvertSalesOrderToInvoice(int transactionId) { NativeTransactionCommand("ConvertSalesOrderToInvoice", transactionId, null); }

        public void ConvertInvoicetoRecvPayment(int transactionId, string customerName) { NativeTransactionCommand("ConvertInvoicetoRecvPayment", transactionId, customerName); }

        public void ConvertTimeAndExpenseToInvoice(string customerName, bool chooseBillables)
        {
            // chooseBillables swaps the command: true sends "ChooseBillables", false sends
            // "ConvertTimeAndExpenseToInvoice", both with id 0 and the customer name.
            NativeTransactionCommand(chooseBillables ? "ChooseBillables" : "ConvertTimeAndExpenseToInvoice", 0, customerName);
        }

        public void AddNewNotes(string customerName) { NativeTransactionCommand("AddNewNotes", 0, customerName); }

        /// <summary>
        /// Here detail carries the transaction type rather than a customer name.
        /// </summary>
        public void PrintIndividualTransaction(int transactionId, string transactionType) { NativeTransactionCommand("PrintIndividualTransaction", transactionId, transactionType); }

        public void PrintIndividualTransactionRecievePayments(int transactionId) { NativeTransactionCommand("PrintIndividualTransactionRecievePayments", transactionId, null); }

        public void PrintIndividualTransactionGeneralJournals(int transactionId) { NativeTransactionCommand("PrintIndividualTransactionGeneralJournals", transactionId, null); }

        public void EmailIndividualTransaction(int transactionId) { NativeTransactionCommand("EmailIndividualTransaction", transactionId, null); }

        /// <summary>Prints a batch: the ids, each followed by '%', all of one kind (0 invoices, 1 credit memos, 2 sales orders, 3 sales receipts).</summary>
        public void BatchPrintTransaction(string transactionIds, short transactionKind) { NativeBatchPrintTransaction(transactionIds, transactionKind); }

        #endregion

        #region Email center

        /// <summary>Locks a transaction into the mail message of a group; false when the host cannot.</summary>
        public bool AddTransactionToMailMessage(int emailGroupNumber, int transactionId, string transactionType)
        {
            // 1 as the first argument asks the host to add; the matching remove passes 0 and
            // discards the result.
            return NativeMailMessageTransaction(1, emailGroupNumber, transactionId, transactionType);
        }

        public void RemoveTransactionFromMailMessage(int emailGroupNumber, int transactionId, string transactionType)
        {
            NativeMailMessageTransaction(0, emailGroupNumber, transactionId, transactionType);
        }

        /// <summary>The host fills lock status and attachment names into the marshalled collection.</summary>
        public void GetEmailInfoFrom(IntPtr transactionCollection) { NativeGetEmailInfoFrom(transactionCollection); }

        /// <summary>Selects (1) or releases (0) the marshalled transactions in the host.</summary>
        public void AffectTransactions(IntPtr transactions, int select) { NativeAffectTransactions(transactions, select); }

        public void AcceptQBMoneyBarEmailCSubscriptions() { NativeAcceptQBMoneyBarEmailCSubscriptions(); }

        public void SubscribeToQBMoneyBarRepositoryEvents() { NativeSubscribeToQBMoneyBarRepositoryEvents(); }

        #endregion

        #region Host forms

        public static void LaunchQBCapitalExplore(IntPtr parent, int height, int width, string url)
        {
            // This launcher ignores the host's result.
            NativeLaunchQBForm("QBCapitalExplore", parent, height, width, url, false, false, null);
        }

        public static bool LaunchPreROA(IntPtr parent, string url, bool showPreROA, bool isMandatoryWindow)
        {
            // PreROA and PPPForm pass height and width 0 and treat any nonzero result as success.
            return NativeLaunchQBForm("PreROA", parent, 0, 0, url, showPreROA, isMandatoryWindow, null) != 0;
        }

        public static bool LaunchPPPForm(IntPtr parent, string url, bool showPreROA, bool isMandatoryWindow, string loanType)
        {
            // loanType is passed only by this launcher; the others send null.
            return NativeLaunchQBForm("PPPForm", parent, 0, 0, url, showPreROA, isMandatoryWindow, loanType) != 0;
        }

        public static PaymentReceiptFTUReturnType LaunchPaymentReceiptFTU(IntPtr parent, int height, int width)
        {
            // The host's integer becomes the enum value as it is. The enum names no members, so
            // callers compare it against the host's codes.
            return (PaymentReceiptFTUReturnType)NativeLaunchQBForm("PaymentReceiptFTU", parent, height, width, null, false, false, null);
        }

        #endregion
    }
}
