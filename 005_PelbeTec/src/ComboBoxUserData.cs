/*
 * Stores one add-new workflow value for a combo box and turns it back into a text name. Each enum
 * value packs a category bit (name, account or class) with an optional subtype bit.
 * SetAddNewQBItemWorkflowType records the value, and GetAddNewQBItemWorkflowType reads it through
 * an exact-match switch. Until the setter runs, the field holds zero (kAddNewQBItemUnknown), and
 * the getter returns an empty string.
 */
namespace PelbeTec
{
    public class ComboBoxUserData
    {
        private enumAddNewQBItemWorkflowType m_kAddNewQBItemWorkflowType;

        public enum enumAddNewQBItemWorkflowType
        {
            kAddNewQBItemUnknown = 0x0,
            kAddNewQBItemName = 0x1,
            kAddNewQBItemAccount = 0x2,

            /// <summary>
            /// Class defines no subtype values, so it is only ever matched on its bare bit.
            /// </summary>
            kAddNewQBItemClass = 0x4,

            /// <summary>
            /// Each subtype keeps its category bit: NameVendorSelection is 0x1 | 0x40 = 0x41, so
            /// value &amp; 0x1 still identifies a name workflow.
            /// </summary>
            kAddNewQBItemNameNoDefaultSelection = kAddNewQBItemName | 0x10,
            kAddNewQBItemNameCustomerJobSelection = kAddNewQBItemName | 0x20,
            kAddNewQBItemNameVendorSelection = kAddNewQBItemName | 0x40,
            kAddNewQBItemNameEmployeeSelection = kAddNewQBItemName | 0x80,
            kAddNewQBItemNameOtherSelection = kAddNewQBItemName | 0x100,
            kAddNewQBItemNameFindGridContext = kAddNewQBItemName | 0x200,
            kAddNewQBItemNameFindSimpleViewContext = kAddNewQBItemName | 0x400,
            kAddNewQBItemNameVendorViewType = kAddNewQBItemName | 0x800,

            /// <summary>
            /// Account subtypes reuse the same high bits as name subtypes, so only the low category
            /// bit tells them apart: AccountTypeBank is 0x2 | 0x20 = 0x22, while
            /// NameCustomerJobSelection is 0x21.
            /// </summary>
            kAddNewQBItemAccountTypeDefault = kAddNewQBItemAccount | 0x10,
            kAddNewQBItemAccountTypeBank = kAddNewQBItemAccount | 0x20,
            kAddNewQBItemAccountTypeAccountsPayable = kAddNewQBItemAccount | 0x40,
            kAddNewQBItemAccountFindGridContext = kAddNewQBItemAccount | 0x80,
            kAddNewQBItemAccountFindGridContextAddMultiple = kAddNewQBItemAccount | 0x100

        }

        public void SetAddNewQBItemWorkflowType(enumAddNewQBItemWorkflowType kAddNewQBItemWorkflowType)
        {
            m_kAddNewQBItemWorkflowType = kAddNewQBItemWorkflowType;
        }

        public string GetAddNewQBItemWorkflowType()
        {
            // Cases compare whole values, not single flags, so a combined value such as 0x41 |
            // 0x80 matches no case.
            switch (m_kAddNewQBItemWorkflowType)
            {
                case enumAddNewQBItemWorkflowType.kAddNewQBItemClass:
                    return "AddNewQBItemClass";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameNoDefaultSelection:
                    return "AddNewQBItemNameNoDefaultSelection";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameCustomerJobSelection:
                    return "AddNewQBItemNameCustomerJobSelection";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameVendorSelection:
                    return "AddNewQBItemNameVendorSelection";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemAccountTypeDefault:
                    return "AddNewQBItemAccountTypeDefault";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemAccountTypeBank:
                    return "AddNewQBItemAccountTypeBank";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemAccountTypeAccountsPayable:
                    return "AddNewQBItemAccountTypeAccountsPayable";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameFindGridContext:
                    return "AddNewQBItemNameFindGridContext";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemAccountFindGridContext:
                    return "AddNewQBItemAccountFindGridContext";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameFindSimpleViewContext:
                    return "AddNewQBItemNameFindSimpleViewContext";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemNameVendorViewType:
                    return "AddNewQBItemNameVendorViewType";
                case enumAddNewQBItemWorkflowType.kAddNewQBItemAccountFindGridContextAddMultiple:
                    return "AddNewQBItemAccountFindGridContextAddMultiple";
            }

            // Reached for Unknown, the bare Name and Account values, NameEmployeeSelection,
            // NameOtherSelection and any combination not listed above.
            return string.Empty;
        }
    }
}
