/*
 * Implements a COM add-in that the host loads through IQBAddIn and notifies through
 * IAddInCallback, and that also exposes its own dispatch interface, _XLAddin. Host lifecycle calls
 * are forwarded to private handlers that log a begin line and an end line. When a company file
 * opens, the add-in calls UIShown and then IntegrateWithUI. When the file closes, it unintegrates
 * if it had integrated, and then closes connections. GenerateData events from the bridge are
 * passed to the progress dialog through Invoke.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace QBXLAdinManaged
{
    [Guid("4311826b-ec2e-489d-be4c-a9ce28d67e7d"), ClassInterface(ClassInterfaceType.None)]
    [ComClass(XLAddin.ClassId, XLAddin.InterfaceId, XLAddin.EventsId)]
    public partial class XLAddin : XLAddin._XLAddin, QBAddInManager.IQBAddIn, FenriVex.IAddInCallback
    {
        /// <summary>
        /// ComClass reads these three constants. ClassId and InterfaceId must stay equal to the
        /// Guid attributes on the class and on _XLAddin, because registered COM clients find the
        /// class and interface by them.
        /// </summary>
        public const string ClassId = "4311826b-ec2e-489d-be4c-a9ce28d67e7d";
        public const string InterfaceId = "bbbb4175-2c7e-4f9b-a4c5-04d6dec76fb0";
        public const string EventsId = "30bece92-b350-4f53-a2c0-8291fe5f021f";

        /// <summary>
        /// Assign this field only through the evXLBridge property, so that the GenerateData handler
        /// moves with it.
        /// </summary>
        private AXLBridge.Handler _evXLBridge;
        private FenriVex.CompanyFile _m_company;
        private FenriVex.Application m_qbApp;
        private int m_myMenuItemRef;

        /// <summary>
        /// Holds 101 slots, indexes 0 to 100, which Class_Initialize and Class_Terminate reset to
        /// null.
        /// </summary>
        private CmdHandler[] commandArray;

        private int filesIntegrated;
        private bool haveIntegrated;
        private frmProgress frmProgressDialog;

        /// <summary>
        /// The array must be allocated before Class_Initialize_Renamed runs, because that method
        /// loops over it with UBound.
        /// </summary>
        public XLAddin()
        {
            commandArray = new CmdHandler[101];
            Class_Initialize_Renamed();
        }

        public void Initialize(object addInSite)
        {
            IQBAddin_Initialize(addInSite);
        }

        public void AboutToTerminate()
        {
            IQBAddIn_AboutToTerminate();
        }

        /// <summary>
        /// The IQBAddIn handler runs first and the class teardown second, and the teardown also
        /// detaches the bridge.
        /// </summary>
        public void Terminate()
        {
            IQBAddIn_Terminate();
            Class_Terminate_Renamed();
        }

        public struct integrateList
        {
            public string fileName;
            public string menuLabel;
            public string menuSection;
            public string menuConstrictor;
            public string menuPlacement;
        }

        [DllImport("ole32.dll", EntryPoint = "CLSIDFromProgID", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long CLSIDFromProgID(long lpszProgID, Guid pCLSID);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetPrivateProfileString([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpApplicationName,
                                                          long lpKeyName,
                                                          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDefault,
                                                          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpReturnedString,
                                                          int nSize,
                                                          [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);

        [DllImport("kernel32", EntryPoint = "Sleep", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern void Sleep(int dwMilliseconds);

        private AXLBridge.Handler evXLBridge
        {
            get
            {
                return _evXLBridge;
            }
            // Synchronized locks on this instance while the handler is detached from the old
            // bridge and attached to the new one. Each assignment therefore leaves GenerateData
            // subscribed to the current bridge only, and assigning null just detaches it.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_evXLBridge != null)
                {
                    _evXLBridge.GenerateData -= GenerateData;
                }
                _evXLBridge = value;
                if (_evXLBridge != null)
                {
                    _evXLBridge.GenerateData += GenerateData;
                }
            }
        }

        /// <summary>
        /// Assignment is synchronized on this instance but attaches no handlers.
        /// </summary>
        private FenriVex.CompanyFile m_company
        {
            get
            {
                return _m_company;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _m_company = value;
            }
        }

        /// <summary>
        /// Write some action to a log file
        /// </summary>
        /// <param name="logThis">String to print into the log</param>
        public static void logThisAction(ref string logThis)
        {
            int FileNum;
            string Loc_TmpFilePath;

            Loc_TmpFilePath = "";

            // Writes only when C:\QBXLAdin.log already exists, so creating that file switches
            // logging on. Each call opens the file in append mode, writes one line of timestamp,
            // comma and text, and closes it.
            if (File.Exists("C:\\QBXLAdin.log"))
            {
                if (Loc_TmpFilePath == "")
                {
                    Loc_TmpFilePath = "C:\\QBXLAdin.log";
                }
                FileNum = FileSystem.FreeFile(); // Get unused file number.
                FileSystem.FileOpen(FileNum, Loc_TmpFilePath, OpenMode.Append); // Create file.
                FileSystem.PrintLine(FileNum, Strings.Format(DateAndTime.Now, "yyyy-MM-dd hh:mm:ss") + ", " + logThis); // Print text.
                FileSystem.FileClose(FileNum);
            }
        }

        private void Class_Initialize_Renamed()
        {
            int i;
            string logThis;

            logThis = "Begin Class_Initialize";
            logThisAction(ref logThis);

            m_myMenuItemRef = -1;

            // UBound returns 100 for the 101-slot array, so the loop clears indexes 0 through 100.
            for (i = 0; i <= Information.UBound(commandArray, 1); i++)
            {
                commandArray[i] = null;
            }

            logThis = "End Class_Initialize";
            logThisAction(ref logThis);
        }

        private void Class_Terminate_Renamed()
        {
            int i;
            string logThis;

            logThis = "Begin Class_Terminate";
            logThisAction(ref logThis);

            for (i = 0; i <= Information.UBound(commandArray, 1); i++)
            {
                commandArray[i] = null;
            }

            // When called from Terminate, this is the second closeQBConnsectionsIfOpen call, since
            // IQBAddIn_Terminate has already made one.
            closeQBConnsectionsIfOpen();

            // The bridge's events end with the add-in, as its WithEvents reference did.
            evXLBridge = null;

            logThis = "End Class_Terminate";
            logThisAction(ref logThis);
        }

        /// <summary>
        /// Late-bound COM callers reach the members by these DispIds, so renumbering or reusing one
        /// changes what they invoke.
        /// </summary>
        [Guid("bbbb4175-2c7e-4f9b-a4c5-04d6dec76fb0")]
        [ComVisible(true)]
        public interface _XLAddin
        {
            [DispId(1)] void Initialize(object addInSite);
            [DispId(2)] void AboutToTerminate();
            [DispId(3)] void Terminate();

            [DispId(4)] void Companyfileclosing();

            [DispId(5)] void IQBAddin_Initialize(object addInSite);
            [DispId(6)] void closeQBConnsectionsIfOpen();
            [DispId(7)] void IntegrateWithUI();

            [DispId(8)] void AddinGetPayrollData(ref DateTime lowDate, ref DateTime highDate, ref string fileName);
        }

        /// <summary>
        /// Runs on whatever thread raises the bridge event and hands the work to frmGetPayrollData
        /// through the dialog's Invoke, with the arguments reordered to startDate, endDate,
        /// filePath. frmProgressDialog must be set before the event fires.
        /// </summary>
        private void GenerateData(string filePath, DateTime startDate, DateTime endDate)
        {
            frmProgressDialog.Invoke(frmProgressDialog.frmGetPayrollData, startDate, endDate, filePath);
        }

        void FenriVex.IAddInCallback.CompanyFileOpened()
        {
            string logThis;

            logThis = "Begin IAddInCallback_CompanyFileOpened";
            logThisAction(ref logThis);

            UIShown();
            IntegrateWithUI();

            logThis = "End IAddInCallback_CompanyFileOpened";
            logThisAction(ref logThis);
        }

        void FenriVex.IAddInCallback.CompanyFileClosed()
        {
            string logThis;

            logThis = "Begin IAddInCallback_CompanyFileClosed";
            logThisAction(ref logThis);

            // don't want to unintergate while we are in module because it will terminate things
            if (haveIntegrated)
            {
                UnIntegrateFromUI();
            }

            // Connections are closed whether or not the add-in had integrated.
            closeQBConnsectionsIfOpen();

            logThis = "End IAddInCallback_CompanyFileClosed";
            logThisAction(ref logThis);
        }

        bool FenriVex.IAddInCallback.OKToHideUI()
        {
            bool returnFunction;
            string logThis;

            logThis = "Begin IAddInCallback_OKToHideUI";
            logThisAction(ref logThis);

            // The answer is always true, so OKToHideUI never refuses.
            returnFunction = true;

            logThis = "End IAddInCallback_OKToHideUI " + Conversions.ToString(returnFunction);
            logThisAction(ref logThis);

            return returnFunction;
        }

        /// <summary>
        /// Only hides the UI through UIHidden; connections are closed later, in Terminate.
        /// </summary>
        private void IQBAddIn_AboutToTerminate()
        {
            string logThis;

            logThis = "Begin IQBAddIn_AboutToTerminate";
            logThisAction(ref logThis);

            UIHidden();

            logThis = "End IQBAddIn_AboutToTerminate";
            logThisAction(ref logThis);
        }

        private void IQBAddIn_Terminate()
        {
            string logThis;

            logThis = "Begin IQBAddIn_Terminate";
            logThisAction(ref logThis);

            closeQBConnsectionsIfOpen();

            logThis = "End IQBAddIn_Terminate";
            logThisAction(ref logThis);
        }

        private void dumpMenuIDs()
        {
        }
    }
}
