/*
 * Wraps the native FeaturesBridge.DLL exports that load, save, delete and check groups, field and
 * value lists and user permissions. Most public methods write an enter trace, make a single native
 * call, write an exit trace and return the native result unchanged. Data passes in and out as
 * strings, and callers do the parsing. Only TrackDLPGroupRoleEvents and ShowOTMMsg catch
 * exceptions; elsewhere, a failure to load the DLL or find an export reaches the caller as the
 * runtime's exception.
 */
using DLP.UI.Model;
using ManagedCommon.Utils.Tracing;
using System;
using System.Runtime.InteropServices;
namespace DLP.UI.NativeBridge
{
    class DLPBridge : IDLPBridge
    {
        /// <summary>
        /// Holds declarations only; each extern binds to the export named in EntryPoint. With no
        /// CharSet given, string parameters are passed as ANSI char pointers, so the explicit LPStr
        /// on some of them matches that default. Entries without a CallingConvention use the
        /// platform default, StdCall on 32-bit Windows, and must match how the DLL exports them.
        /// </summary>
        internal class NativeBridge
        {
            #region DllImports

            /// <summary>
            /// For every string return, the marshaler copies the text and then frees the native
            /// buffer with CoTaskMemFree, so the DLL must allocate returned strings with
            /// CoTaskMemAlloc.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetGroups")]
            public static extern String GetGroups(string groupEntityType);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetGroupsWithActions")]
            public static extern String GetGroupsWithActions(int groupEntityType, int roleId);

            /// <summary>
            /// A Boolean return without MarshalAs is read as a 4-byte Win32 BOOL, where any nonzero
            /// value counts as true.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "SaveGroupActionsToDB")]
            public static extern Boolean SaveGroupActionsToDB(string jsonRep);

            /// <summary>
            /// includeAll defaults to false for managed callers; the native side always receives an
            /// explicit value.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetFilteredEntityList")]
            public static extern String GetFilteredEntityList([MarshalAs(UnmanagedType.LPStr)] string entityJson, int entityGroupType, Boolean includeAll = false);

            /// <summary>
            /// groupId is passed by reference, so a value the DLL writes to it ends up in the
            /// caller's variable.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "SaveGroupToDB")]
            public static extern Boolean SaveGroupToDB([MarshalAs(UnmanagedType.LPStr)] string entityJson,
                int entityGroupType, ref int groupId);

            /// <summary>
            /// Binds to the same GetGroups export as the string overload above, but with an int
            /// parameter; the public GetGroups wrapper uses this one.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetGroups")]
            public static extern String GetGroups(int groupEntityType);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCustomerTypeList")]
            public static extern String GetCustomerTypeList();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetSalesRepList")]
            public static extern String GetSalesRepList();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetGroup")]
            public static extern String GetGroup(int groupID);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "UpdateGroupToDB")]
            public static extern Boolean UpdateGroupToDB([MarshalAs(UnmanagedType.LPStr)] string entityJson,
                int entityGroupType);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCustomerFieldList")]
            public static extern String GetCustomerFieldList();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCustomerValueList")]
            public static extern String GetCustomerValueList(double fieldId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetVendorFieldList")]
            public static extern String GetVendorFieldList();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetVendorValueList")]
            public static extern String GetVendorValueList(double fieldId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetEmployeeFieldList")]
            public static extern String GetEmployeeFieldList();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetEmployeeValueList")]
            public static extern String GetEmployeeValueList(double fieldId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "DeleteGroupById")]
            public static extern int DeleteGroupById(int groupId);
            
            /// <summary>
            /// The four Cdecl entries here read their return as a single byte, as MarshalAs I1
            /// states, not as the 4-byte BOOL used for the Boolean entries without MarshalAs.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsAdminUser", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean IsAdminUser();
            
            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsGroupUsedByDLP", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean IsGroupUsedByDLP(int groupId);
            
            [DllImport("FeaturesBridge.DLL", EntryPoint = "HasPermissionToCreateGroup", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean HasPermissionToCreateGroup(int groupEntityType);
            
            [DllImport("FeaturesBridge.DLL", EntryPoint = "HasPermissionToViewGroups", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean HasPermissionToViewGroups(int groupEntityType);
            
            [DllImport("FeaturesBridge.DLL", EntryPoint = "HasPermissionToEditGroups", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean HasPermissionToEditGroups(int groupEntityType);

            /// <summary>
            /// Returns an int rather than a bool; the wrapper of the same name passes it back
            /// unchanged.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsGroupNameExisting")]
            public static extern int IsGroupNameExisting(string groupName);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackDLPGroupRoleEvents")]
            public static extern void TrackDLPGroupRoleEvents([MarshalAs(UnmanagedType.LPStr)] string strLog);

            #endregion

            #region OTM
            /// <summary>
            /// The short message id travels as a 16-bit value, and the bool return is read as a
            /// 4-byte BOOL.
            /// </summary>
            [DllImport("FeaturesBridge.DLL", EntryPoint = "ShowDLPOTMMsg")]
            public static extern bool ShowDLPOTMMsg (short msgID);
            #endregion

        }

        public DLPBridge()
        {
        }

        /// <summary>
        /// Entity type and role id go to the DLL as plain ints here, whereas GetGroups takes the
        /// enum and does the cast itself.
        /// </summary>
        public String GetGroupsWithActions(int groupEntityType, int roleId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetGroupsWithActions");
            string jsonRep = NativeBridge.GetGroupsWithActions(groupEntityType, roleId);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetGroupsWithActions");
            return jsonRep;
        }

        /// <summary>
        /// Forwards to the SaveGroupActionsToDB export; the success flag comes straight from the
        /// DLL.
        /// </summary>
        public bool SaveToDB(string jsonRep)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::SaveToDB");
            bool boolMsgSuccess = NativeBridge.SaveGroupActionsToDB(jsonRep);
            TraceMessage.Info("DLP: Exiting DLPBridge::SaveToDB");
            return boolMsgSuccess;
        }

        public String GetFilteredEntityList(string entityJson, int entityGroupType, bool includeAll = false)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetFilteredEntityList");
            string entityResult = NativeBridge.GetFilteredEntityList(entityJson, entityGroupType, includeAll);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetFilteredEntityList");
            return entityResult;
        }

        /// <summary>
        /// groupId is forwarded by reference, so after the call the caller's variable holds
        /// whatever the DLL left in it, whatever flag is returned.
        /// </summary>
        public bool SaveGroupToDB(string entityJson, int entityGroupType, ref int groupId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::SaveGroupToDB");
            bool boolMsgSuccess = NativeBridge.SaveGroupToDB(entityJson, entityGroupType, ref groupId);
            TraceMessage.Info("DLP: Exiting DLPBridge::SaveGroupToDB");
            return boolMsgSuccess;
        }

        /// <summary>
        /// Casts the enum to its number, 1 for CUSTOMER, 2 for VENDOR or 3 for EMPLOYEE, and calls
        /// the int overload of the GetGroups export.
        /// </summary>
        public string GetGroups(GroupModel.QBDomainType groupEntityType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetGroups");
            string groupResult = NativeBridge.GetGroups((int)groupEntityType);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetGroups");
            return groupResult;
        }
        public string GetCustomerTypeList()
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetCustomerTypeList");
            string groupResult = NativeBridge.GetCustomerTypeList();
            TraceMessage.Info("DLP: Exiting DLPBridge::GetCustomerTypeList");
            return groupResult;
        }
        public string GetSalesRepList()
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetSalesRepList");
            string groupResult = NativeBridge.GetSalesRepList();
            TraceMessage.Info("DLP: Exiting DLPBridge::GetSalesRepList");
            return groupResult;
        }


        /// <summary>
        /// Backed by the GetGroup export.
        /// </summary>
        public string GetGroupWithRules(int groupID)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetGroupWithRules");
            string groupResult = NativeBridge.GetGroup(groupID);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetGroupWithRules");
            return groupResult;
        }

        public bool UpdateGroupToDB(string entityJson, int entityGroupType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::UpdateGroupToDB");
            bool boolMsgSuccess = NativeBridge.UpdateGroupToDB(entityJson, entityGroupType);
            TraceMessage.Info("DLP: Exiting DLPBridge::UpdateGroupToDB");
            return boolMsgSuccess;
        }

        /// <summary>
        /// Picks one of three native field-list calls by entity type; any other value, such as
        /// (GroupModel.QBDomainType)0, makes no native call and returns an empty string.
        /// </summary>
        public string GetFieldList(GroupModel.QBDomainType grouptEntityType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetFieldList");

            string resultMsg = string.Empty;

            if (grouptEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                resultMsg = NativeBridge.GetCustomerFieldList();
            }
            else if (grouptEntityType == GroupModel.QBDomainType.VENDOR)
            {
                resultMsg = NativeBridge.GetVendorFieldList();
            }
            else if (grouptEntityType == GroupModel.QBDomainType.EMPLOYEE)
            {
                resultMsg = NativeBridge.GetEmployeeFieldList();
            }

            TraceMessage.Info("DLP: Exiting DLPBridge::GetFieldList");
            return resultMsg;
        }

        /// <summary>
        /// Each value-list wrapper is tied to a single entity type, so callers choose the type by
        /// choosing the method, unlike GetFieldList, which branches on its argument.
        /// </summary>
        public string GetCustomerValueList(double fieldId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetCustomerValueList");
            string resultMsg = NativeBridge.GetCustomerValueList(fieldId);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetCustomerValueList");
            return resultMsg;
        }

        public string GetVendorValueList(double fieldId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetVendorValueList");
            string resultMsg = NativeBridge.GetVendorValueList(fieldId);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetVendorValueList");
            return resultMsg;
        }

        public string GetEmployeeValueList(double fieldId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::GetEmployeeValueList");
            string resultMsg = NativeBridge.GetEmployeeValueList(fieldId);
            TraceMessage.Info("DLP: Exiting DLPBridge::GetEmployeeValueList");
            return resultMsg;
        }

        public int DeleteGroupById(int groupId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::DeleteGroupById");
            int result = NativeBridge.DeleteGroupById(groupId);
            TraceMessage.Info("DLP: Exiting DLPBridge::DeleteGroupById");
            return result;
        }
        
        public bool IsAdminUser()
        {
            TraceMessage.Info("DLP: Entered DLPBridge::IsAdminUser");
            var isAdminUser = NativeBridge.IsAdminUser();
            TraceMessage.Info("DLP: Exiting DLPBridge::IsAdminUser");
            return isAdminUser;
        }
        
        public bool IsGroupUsedByDLP(int groupId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::IsGroupUsedByDLP");
            var isGroupUsesByDLP = NativeBridge.IsGroupUsedByDLP(groupId);
            TraceMessage.Info("DLP: Exiting DLPBridge::IsGroupUsedByDLP");
            return isGroupUsesByDLP;
        }
        
        public bool HasPermissionToCreateGroup(int groupEntityType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::HasPermissionToCreateGroup");
            var result = NativeBridge.HasPermissionToCreateGroup(groupEntityType);
            TraceMessage.Info("DLP: Exiting DLPBridge::HasPermissionToCreateGroup");
            return result;;
        }
        
        public bool HasPermissionToViewGroups(int groupEntityType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::HasPermissionToViewGroups");
            var result = NativeBridge.HasPermissionToViewGroups(groupEntityType);
            TraceMessage.Info("DLP: Exiting DLPBridge::HasPermissionToViewGroups");
            return result;;
        }
        
        public bool HasPermissionToEditGroups(int groupEntityType)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::HasPermissionToEditGroups");
            var result = NativeBridge.HasPermissionToEditGroups(groupEntityType);
            TraceMessage.Info("DLP: Exiting DLPBridge::HasPermissionToEditGroups");
            return result;;
        }

        /// <summary>
        /// Returns the native int as is rather than turning it into a bool.
        /// </summary>
        public int IsGroupNameExisting(String groupName)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::IsGroupNameExisting");
            
            int result = NativeBridge.IsGroupNameExisting(groupName);
            TraceMessage.Info("DLP: Exiting DLPBridge::IsGroupUsedByDLP");
            return result;
        }

        /// <summary>
        /// Catches any exception from the native call and logs only its message, so callers get no
        /// sign that the call failed; this method writes no enter or exit trace.
        /// </summary>
        public void TrackDLPGroupRoleEvents(string strlog)
        {
            try
            {
                NativeBridge.TrackDLPGroupRoleEvents(strlog);
            }
            catch (Exception ex)
            {
                TraceMessage.Error(" Exception in TrackDLPGroupRoleEvents: " + ex.Message);
            }
        }

        #region One Time Message (OTM)

        /// <summary>
        /// ShowOTMMsg method launches popups on the basis of message id passed.
        /// </summary>
        public bool ShowOTMMsg(short otMsgId)
        {
            TraceMessage.Info("DLP: Entered DLPBridge::ShowOTMMsg");
            // retVal starts false and is set to false again on any exception, so a native call
            // that throws looks to the caller the same as one that returns false.
            bool retVal = false;
            try
            {
                retVal = NativeBridge.ShowDLPOTMMsg(otMsgId);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("DLP : Exception to launch one time popup : " + ex.Message);
                retVal = false;
            }
            TraceMessage.Info("DLP: Exiting DLPBridge::ShowOTMMsg");
            return retVal;
        }
        #endregion

    }
}
