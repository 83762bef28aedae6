/*
 * Wraps a native library's command entry point so that alias management operations can be sent as
 * a command name plus an XML payload. ProxyQBOLB maps each operation, such as saving, editing or
 * deleting aliases, storing or reading rule preferences, or closing the UI, to a fixed command
 * name. It routes the name through ExecuteQBCommand, which packs the payload and its length into
 * stXML and calls QBOLBWorkflow_ExecuteCmd. A zero return means success. Any other return keeps
 * the struct's text as the last error, which GetLastError returns. AddNewQBEdListItemXMLTags
 * supplies fixed opening and closing tags for an add-new request.
 */
using OLB_Alias;
using OLB_AliasesMgmt.WPF.Resources;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace OLB_Alias
{
    public class AddNewData
    {
        public string strParentName;
        public string strViewType;
        public string strAddNewRadioButtonDefaultSelection;
        public string strNewName;
    }

    public class AddNewQBEdListItemXMLTags
    {
        /// <summary>
        /// Maps each key to a fixed tag string, and every getter reads by key, so a key misspelled
        /// in a getter would return null rather than throw.
        /// </summary>
        private System.Collections.Specialized.NameValueCollection m_AddNewQBEdListItemXMLTags;
        public AddNewQBEdListItemXMLTags()
        {
            m_AddNewQBEdListItemXMLTags = new System.Collections.Specialized.NameValueCollection();
            // Tags come in begin/end pairs for the parent name, view type, default view and user
            // input, plus header, footer and root pairs; lookups are by name, so insertion order
            // does not affect the getters.
            m_AddNewQBEdListItemXMLTags.Add("Root", "<QBAddNew>");
            m_AddNewQBEdListItemXMLTags.Add("Header", "<AddNewQBEdlistItem>");
            m_AddNewQBEdListItemXMLTags.Add("BeginParentName", "<ParentName>");
            m_AddNewQBEdListItemXMLTags.Add("BeginViewType", "<ViewType>");
            m_AddNewQBEdListItemXMLTags.Add("BeginDefaultView", "<DefaultView>");
            m_AddNewQBEdListItemXMLTags.Add("BeginUserInput", "<UserInput>");
            m_AddNewQBEdListItemXMLTags.Add("EndParentName", "</ParentName>");
            m_AddNewQBEdListItemXMLTags.Add("EndViewType", "</ViewType>");
            m_AddNewQBEdListItemXMLTags.Add("EndDefaultView", "</DefaultView>");
            m_AddNewQBEdListItemXMLTags.Add("EndUserInput", "</UserInput>");
            m_AddNewQBEdListItemXMLTags.Add("Footer", "</AddNewQBEdlistItem>");
            m_AddNewQBEdListItemXMLTags.Add("EndRoot", "</QBAddNew>");
        }

        public string GetRootTag()
        {
            return m_AddNewQBEdListItemXMLTags["Root"];
        }

        public string GetEndRootTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndRoot"];
        }

        public string GetHeaderTag()
        {
            return m_AddNewQBEdListItemXMLTags["Header"];
        }

        public string GetBeginParentNameTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginParentName"];
        }
        public string GetEndParentNameTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndParentName"];
        }
        public string GetBeginViewTypeTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginViewType"];
        }
        public string GetEndViewTypeTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndViewType"];
        }
        public string GetBeginDefaultViewTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginDefaultView"];
        }
        public string GetEndDefaultViewTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndDefaultView"];
        }
        public string GetBeginUserInputTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginUserInput"];
        }
        public string GetEndUserInputTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndUserInput"];
        }
        public string GetFooterTag()
        {
            return m_AddNewQBEdListItemXMLTags["Footer"];
        }
    }

    /// <summary>
    /// Passed by reference to the native command call, carrying the payload text in and the result
    /// or error text back; m_nSize is set to the character count of m_strData before the call.
    /// </summary>
    public struct stXML
    {
        public String m_strData;
        public uint m_nSize;
    }

    public class QBONLI32
    {
        /// <summary>
        /// Each entry point is bound from the native library when first called, so a missing
        /// library shows up as an exception at that call.
        /// </summary>
        [DllImport("QBONLI32.DLL")]
        public static extern int QBOLBWorkflow_ExecuteCmd(String strCmd, ref stXML data);

        /// <summary>
        /// prefValue is a StringBuilder that the native side fills, so the caller must give it
        /// enough capacity beforehand.
        /// </summary>
        [DllImport("QBONLI32.DLL")]
        public static extern void ReadPreferencesFromDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder prefValue, bool bEncrypt);

        [DllImport("QBONLI32.DLL")]
        public static extern void WritePreferencesToDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] string prefValue, bool bEncrypt);

        [DllImport("QBONLI32.DLL")]
        public static extern int QBOLB_RunAliasMgmtUI();

        [DllImport("QBONLI32.DLL")]
        public static extern int QBOLBWorkflow_SetAskBeforeCreatingPref(int newVal);
    }

    class ProxyQBOLB
    {
        /// <summary>
        /// Set only when a command returns nonzero and left untouched by successes or exceptions,
        /// so it can describe an earlier call.
        /// </summary>
        private string m_strLastError;

        public ProxyQBOLB()
        {
        }

        /// <summary>
        /// Input-only variant: on success any text the native side writes back into the struct is
        /// discarded.
        /// </summary>
        public bool ExecuteQBCommand(string strCmd, string strData)
        {
            bool boolRetVal = false;

            stXML pStruct = new stXML();
            try
            {
                pStruct.m_strData = strData;
                // Length counts UTF-16 characters, for example "<a/>" gives 4; a null strData
                // throws here, is caught below, and the method returns false.
                pStruct.m_nSize = (uint)pStruct.m_strData.Length;

                if (QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref pStruct) == 0)
                {
                    boolRetVal = true;
                }
                else
                {
                    m_strLastError = pStruct.m_strData;
                }
            }
            catch (Exception ex)
            {
                // Any exception from marshaling or the native call is shown to the user, and false
                // is returned with m_strLastError unchanged.
                MessageBox.Show(ex.ToString());
            }

            return boolRetVal;
        }

        /// <summary>
        /// On success strData is replaced by the struct's returned text; on failure or exception
        /// strData keeps its input value.
        /// </summary>
        public bool ExecuteQBCommand(string strCmd, ref string strData)
        {
            bool boolRetVal = false;

            stXML pStruct = new stXML();
            try
            {
                pStruct.m_strData = strData;
                pStruct.m_nSize = (uint)pStruct.m_strData.Length;

                if (QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref pStruct) == 0)
                {
                    boolRetVal = true;
                    strData = pStruct.m_strData;
                }
                else
                {
                    m_strLastError = pStruct.m_strData;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return boolRetVal;
        }

        /// <summary>
        /// The native return value is discarded, so the caller gets no indication of success.
        /// </summary>
        public void SetAskBeforeCreatingPref(int val)
        {
            QBONLI32.QBOLBWorkflow_SetAskBeforeCreatingPref(val);
        }

        /// <summary>
        /// Sends the same command as AliasMgmtUIClosing with an empty payload; the result is
        /// ignored.
        /// </summary>
        public void DoCloseQBForm()
        {
            ExecuteQBCommand("CloseAliasMgmtUI", "");
        }

        public String GetLastError()
        {
            return m_strLastError;
        }

        /// <summary>
        /// Returns text equal to strCmd; every public wrapper passes its fixed command name through
        /// here before executing.
        /// </summary>
        private string GetCommand(String strCmd)
        {
            StringBuilder strCmdBuf = new StringBuilder();
            strCmdBuf.Append(strCmd);
            return strCmdBuf.ToString();
        }

        /// <summary>
        /// Each wrapper pairs one fixed command name with the caller's XML; only
        /// getTNARulefromPrefs uses the ref overload and reads data back.
        /// </summary>
        public bool SaveAliases(string strXMLAliasUpdate)
        {
            string strRunCmd = GetCommand("AddQBAliases");
            return ExecuteQBCommand(strRunCmd, strXMLAliasUpdate);
        }

        public bool SaveAliasesAndApplyDelta(string strXMLAliasUpdate)
        {
            string strRunCmd = GetCommand("AddQBAliasesAndApplyDelta");
            return ExecuteQBCommand(strRunCmd, strXMLAliasUpdate);
        }

        public bool EditSaveAlias(string strXMLAliasUpdate)
        {
            string strRunCmd = GetCommand("EditQBAlias");
            return ExecuteQBCommand(strRunCmd, strXMLAliasUpdate);
        }

        public bool DeleteAlias(string strXMLAliasUpdate)
        {
            string strRunCmd = GetCommand("DeleteQBAlias");
            return ExecuteQBCommand(strRunCmd, strXMLAliasUpdate);
        }

        public bool setTNARuleToPrefs(string strXMLData)
        {
            string strRunCmd = GetCommand("setTNARuleToPrefs");
            return ExecuteQBCommand(strRunCmd, strXMLData);
        }

        /// <summary>
        /// strXMLData must be non-null on entry because its length is sent; after success it holds
        /// the native output.
        /// </summary>
        public bool getTNARulefromPrefs(ref string strXMLData)
        {
            string strRunCmd = GetCommand("getTNARulefromPrefs");
            return ExecuteQBCommand(strRunCmd, ref strXMLData);
        }
        public void AliasMgmtUIClosing()
        {
            string strRunCmd = GetCommand("CloseAliasMgmtUI");
            ExecuteQBCommand(strRunCmd, "");
        }
    }
}
