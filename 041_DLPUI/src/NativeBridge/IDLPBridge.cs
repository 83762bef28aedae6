/*
 * Declares every call the DLP UI makes into the host: permission checks, group reads, saves and
 * deletes, and per-entity field and value lists, with groups, rules and lists passed as JSON
 * strings.
 */
using DLP.UI.Model;

namespace DLP.UI.NativeBridge
{
    /// <summary>
    /// The host's group functions (FeaturesBridge.DLL) as the view models and data providers call
    /// them; DLPBridge implements it over P/Invoke. Lists and groups travel as JSON.
    /// </summary>
    public interface IDLPBridge
    {
        string GetGroupsWithActions(int groupEntityType, int roleId);

        bool SaveToDB(string jsonRep);

        string GetFilteredEntityList(string entityJson, int entityGroupType, bool includeAll = false);

        bool SaveGroupToDB(string entityJson, int entityGroupType, ref int groupId);

        string GetGroups(GroupModel.QBDomainType groupEntityType);

        string GetCustomerTypeList();

        string GetSalesRepList();

        string GetGroupWithRules(int groupID);

        bool UpdateGroupToDB(string entityJson, int entityGroupType);

        string GetFieldList(GroupModel.QBDomainType grouptEntityType);

        /// <summary>
        /// ValuesDataProvider.GetValuesForField calls just one of these three value-list methods,
        /// chosen by the group's entity type, and parses the JSON it gets back as a
        /// FieldCollection.
        /// </summary>
        string GetCustomerValueList(double fieldId);

        string GetVendorValueList(double fieldId);

        string GetEmployeeValueList(double fieldId);

        /// <summary>
        /// Returns an int that maps onto StatusCode rather than a bool, so a caller can tell why a
        /// delete was refused.
        /// </summary>
        int DeleteGroupById(int groupId);

        bool IsAdminUser();

        bool IsGroupUsedByDLP(int groupId);

        bool HasPermissionToCreateGroup(int groupEntityType);

        bool HasPermissionToViewGroups(int groupEntityType);

        bool HasPermissionToEditGroups(int groupEntityType);

        int IsGroupNameExisting(string groupName);

        void TrackDLPGroupRoleEvents(string strlog);

        bool ShowOTMMsg(short otMsgId);
    }
}
