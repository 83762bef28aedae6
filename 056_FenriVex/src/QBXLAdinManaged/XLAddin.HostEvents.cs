/*
 * Handles the host's calls into the add-in: startup, adding and removing menu items, showing and
 * hiding the UI, the company file closing, and the payroll export itself. Initialize keeps the
 * host application in m_qbApp, which every later step uses. IntegrateWithUI reads workbook entries
 * from HKEY_LOCAL_MACHINE and adds a menu item with its own CmdHandler for each workbook whose
 * file exists, storing the handlers in commandArray; UnIntegrateFromUI removes them again.
 * AddinGetPayrollData attaches to the current company on first use, hands its lists to Procedures
 * and writes the export file. Companyfileclosing detaches the company and clears those lists, so
 * the next export attaches again.
 */
using System;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace QBXLAdinManaged
{
    public partial class XLAddin
    {
        /// <summary>
        /// The workbooks the add-in puts on the host's menus: value Count here, and one key per entry
        /// (Integrate\1, Integrate\2 …) holding the integrateList fields as values.
        /// </summary>
        private const string IntegrateKey = "SOFTWARE\\FenriVex\\QBXLAdin\\Integrate";

        public void IQBAddin_Initialize(object addInSite)
        {
            string logThis = "Begin IQBAddin_Initialize";
            logThisAction(ref logThis);

            // Later menu, rights and company calls all go through this host object.
            m_qbApp = (FenriVex.Application)addInSite;
            // Excel's requests for payroll data arrive through the bridge's GenerateData event.
            evXLBridge = new AXLBridge.Handler();

            logThis = "End IQBAddin_Initialize";
            logThisAction(ref logThis);
        }

        public void closeQBConnsectionsIfOpen()
        {
            string logThis = "Begin closeQBConnsectionsIfOpen";
            logThisAction(ref logThis);

            if (m_company != null)
            {
                // The handler is removed before Detach, and m_company is set to null so that
                // AddinGetPayrollData attaches anew.
                m_company.CompanyFileClosing -= Companyfileclosing;
                m_company.Detach();
                m_company = null;
            }
            // These lists belong to the detached company. AddinGetPayrollData sets them again on
            // each export.
            Procedures.eeList = null;
            Procedures.accountList = null;

            logThis = "End closeQBConnsectionsIfOpen";
            logThisAction(ref logThis);
        }

        public void IntegrateWithUI()
        {
            string logThis = "Begin IntegrateWithUI";
            logThisAction(ref logThis);

            // Repeated calls do nothing until UnIntegrateFromUI clears haveIntegrated.
            if (!haveIntegrated)
            {
                string keyName = IntegrateKey;
                string valueName = "Count";
                // Val turns a missing or non-numeric Count into 0, which adds no menu items. A
                // value such as "3abc" gives 3.
                int count = (int)Conversion.Val(RegAccess.QueryValue(RegAccess.HKEY_LOCAL_MACHINE, ref keyName, ref valueName));
                filesIntegrated = 0;
                // Handlers are added until the entries run out or commandArray is full. With an
                // upper bound of 4, at most 5 are added, and skipped entries take no slot.
                for (int i = 1; i <= count && filesIntegrated <= Information.UBound(commandArray, 1); i++)
                {
                    integrateList entry = readIntegrateEntry(i);
                    // An entry whose workbook is not installed is left off the menus.
                    if (entry.fileName == "" || !File.Exists(entry.fileName))
                    {
                        logThis = "Not integrated, no file: " + entry.fileName;
                        logThisAction(ref logThis);
                        continue;
                    }
                    // CmdHandler takes its command from these, as a VB class initializer takes no arguments.
                    Procedures.tempVisibleName = entry.menuLabel;
                    // The command name follows the registry index, not the slot. If entry 2 is
                    // skipped, entry 3 becomes "QBXLAdin3" in slot 1.
                    Procedures.tempQBCommand = "QBXLAdin" + Conversions.ToString(i);
                    Procedures.fileToLaunch = entry.fileName;
                    CmdHandler handler = new CmdHandler();
                    m_myMenuItemRef = m_qbApp.AddInGoodies.AddMenuItem(entry.menuSection, entry.menuLabel, entry.menuPlacement, entry.menuConstrictor, handler);
                    // The handler keeps its own menu reference so that UnIntegrateFromUI can
                    // remove each item. m_myMenuItemRef holds only the most recent one.
                    handler.menuItemRef = m_myMenuItemRef;
                    commandArray[filesIntegrated] = handler;
                    filesIntegrated++;
                }
                haveIntegrated = true;
            }

            logThis = "End IntegrateWithUI " + Conversions.ToString(filesIntegrated);
            logThisAction(ref logThis);
        }

        private static integrateList readIntegrateEntry(int index)
        {
            // Entry 3, for example, is read from Integrate\3.
            string keyName = IntegrateKey + "\\" + Conversions.ToString(index);
            integrateList entry = default(integrateList);
            entry.fileName = readIntegrateValue(keyName, "FileName");
            entry.menuLabel = readIntegrateValue(keyName, "MenuLabel");
            entry.menuSection = readIntegrateValue(keyName, "MenuSection");
            entry.menuConstrictor = readIntegrateValue(keyName, "MenuConstrictor");
            entry.menuPlacement = readIntegrateValue(keyName, "MenuPlacement");
            return entry;
        }

        private static string readIntegrateValue(string keyName, string valueName)
        {
            return RegAccess.QueryValue(RegAccess.HKEY_LOCAL_MACHINE, ref keyName, ref valueName);
        }

        private void UnIntegrateFromUI()
        {
            string logThis = "Begin UnIntegrateFromUI";
            logThisAction(ref logThis);

            for (int i = 0; i <= Information.UBound(commandArray, 1); i++)
            {
                // Each removed slot is set to null, so a second call removes nothing twice.
                if (commandArray[i] != null)
                {
                    m_qbApp.AddInGoodies.RemoveMenuItem(commandArray[i].menuItemRef);
                    commandArray[i] = null;
                }
            }
            // This resets the state so that the next IntegrateWithUI reads the registry and builds
            // the menus again.
            m_myMenuItemRef = -1;
            filesIntegrated = 0;
            haveIntegrated = false;

            logThis = "End UnIntegrateFromUI";
            logThisAction(ref logThis);
        }

        public void UIShown()
        {
            string logThis = "Begin UIShown";
            logThisAction(ref logThis);

            // A form that still exists is reused; a new one is made only when there is none or it
            // has been disposed.
            if (frmProgressDialog == null || frmProgressDialog.IsDisposed)
            {
                frmProgressDialog = new frmProgress(this);
                // The window is made now, on the host's UI thread, so that GenerateData can Invoke onto it.
                IntPtr handle = frmProgressDialog.Handle;
            }

            logThis = "End UIShown";
            logThisAction(ref logThis);
        }

        public void UIHidden()
        {
            string logThis = "Begin UIHidden";
            logThisAction(ref logThis);

            // The form is hidden only while it is shown, and it is kept for the next export.
            if (frmProgressDialog != null && !frmProgressDialog.IsDisposed && frmProgressDialog.Visible)
            {
                frmProgressDialog.Hide();
            }

            logThis = "End UIHidden";
            logThisAction(ref logThis);
        }

        /// <summary>The company file's CompanyFileClosing event: let go of it before it closes.</summary>
        public void Companyfileclosing()
        {
            string logThis = "Begin Companyfileclosing";
            logThisAction(ref logThis);

            closeQBConnsectionsIfOpen();

            logThis = "End Companyfileclosing";
            logThisAction(ref logThis);
        }

        /// <summary>
        /// Writes the data of lowDate through highDate that Excel's request asks for (its query options) to fileName:
        /// for the payroll list the header, then one line per payroll transaction line, each through
        /// Procedures.WriteStringToFile; for another query the report (Procedures.WriteReport). Nothing is written
        /// without the rights the query needs.
        /// </summary>
        public void AddinGetPayrollData(ref DateTime lowDate, ref DateTime highDate, ref string fileName)
        {
            string logThis = "Begin AddinGetPayrollData " + fileName;
            logThisAction(ref logThis);

            // The options are read before anything else so that qbQueryType is set for the branch
            // below. Without rights, the method returns before the file is touched.
            Procedures.ReadQueryOptions();
            if (!Procedures.checkRightsAndNotify(ref m_qbApp))
            {
                logThis = "End AddinGetPayrollData, no rights";
                logThisAction(ref logThis);
                return;
            }

            // The method attaches only once per company and subscribes to closing, so that the
            // company can be let go of.
            if (m_company == null)
            {
                m_company = (FenriVex.CompanyFile)m_qbApp.AddInGoodies.AttachToCurrentCompany();
                m_company.CompanyFileClosing += Companyfileclosing;
            }
            FenriVex.ICompanyFile coFile = m_company;
            Procedures.eeList = m_company.Lists.Employees;
            Procedures.accountList = (FenriVex.Accounts)m_company.Lists.Accounts;

            // total is the number of lines in the date range, and the payroll list's progress
            // display is measured against it.
            FenriVex.IPayrollFilteredTxnLineItems lines = m_company.Payroll.PayrollTransactions.GetFilteredTxnLineItems(lowDate, highDate);
            int total = lines.Count;
            int done = 0;

            string outputLine = "";
            // OpenMode.Binary does not truncate a file, so an older, longer file would otherwise
            // keep its tail after the new data.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            int fileNum = FileSystem.FreeFile();
            FileSystem.FileOpen(fileNum, fileName, OpenMode.Binary);
            // The finally closes the file even when a line throws, which leaves whatever was
            // written so far on disk.
            try
            {
                // Any query type other than exactly "qbPayrollList" is written as a report, and
                // that path shows no progress. done then holds WriteReport's row count.
                if (Procedures.qbQueryType != "qbPayrollList")
                {
                    done = Procedures.WriteReport(ref fileNum, lines, ref m_qbApp, ref coFile);
                }
                else
                {
                    Procedures.CreateHeader(ref outputLine);
                    Procedures.WriteStringToFile(ref fileNum, ref outputLine);
                    foreach (FenriVex.IPayrollReadOnlyTxnLineItem line in lines)
                    {
                        FenriVex.IPayrollReadOnlyTxnLineItem targ = line;
                        Procedures.CreateLine(ref outputLine, ref targ, ref m_qbApp, ref coFile);
                        Procedures.WriteStringToFile(ref fileNum, ref outputLine);
                        done++;
                        // frmProgressDialog is null when UIShown has not run yet, and the export
                        // then goes ahead without showing progress.
                        if (frmProgressDialog != null)
                        {
                            frmProgressDialog.ShowProgress(done, total);
                        }
                    }
                }
            }
            finally
            {
                FileSystem.FileClose(fileNum);
            }

            logThis = "End AddinGetPayrollData " + Conversions.ToString(done);
            logThisAction(ref logThis);
        }
    }
}
