using System;
using System.Collections.Generic;
using System.Linq;
using DLP.UI.Helpers.Constants;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
namespace DLP.UI.DataAccess
{
	/// <summary>
	/// Reads and writes customer, vendor and employee groups through the host bridge: the lists of
	/// the tabs (GetGroups), the lists with a role's actions for the dashboards (GetGroupsWithActions,
	/// SaveGroupActionsToDB), one group with its rules, and saving, updating and deleting a group.
	/// </summary>
	public class GroupsDataProvider
	{
		private static IDLPBridge Bridge()
		{
			return new DLPBridge();
		}

		public static IGroupCollectionModel GetCustomerModelCollection()
		{
			CustomerGroupCollectionModel collection = new CustomerGroupCollectionModel();
			collection.SetGroupsFields(Read<CustomerGroups>(Bridge().GetGroups(GroupModel.QBDomainType.CUSTOMER))?.Groups ?? new List<CustomerGroupModel>());
			return collection;
		}

		public static IGroupCollectionModel GetVendorModelCollection()
		{
			VendorGroupCollectionModel collection = new VendorGroupCollectionModel();
			collection.SetGroupsFields(Read<VendorGroups>(Bridge().GetGroups(GroupModel.QBDomainType.VENDOR))?.Groups ?? new List<VendorGroupModel>());
			return collection;
		}

		public static IGroupCollectionModel GetEmployeeModelCollection()
		{
			EmployeeGroupCollectionModel collection = new EmployeeGroupCollectionModel();
			collection.SetGroupsFields(Read<EmployeeGroups>(Bridge().GetGroups(GroupModel.QBDomainType.EMPLOYEE))?.Groups ?? new List<EmployeeGroupModel>());
			return collection;
		}

		/// <summary>
		/// Every group of the type, each carrying the role's actions where the host has them
		/// (GroupsWithAction), and the role's create bit.
		/// </summary>
		public static IGroupCollectionModel GetCustomerModelCollectionWithAction(int roleId)
		{
			CustomerGroups groups = Read<CustomerGroups>(Bridge().GetGroupsWithActions((int)GroupModel.QBDomainType.CUSTOMER, roleId)) ?? new CustomerGroups();
			CustomerGroupCollectionModel collection = new CustomerGroupCollectionModel { RoleId = roleId, CustomerCreateBit = groups.CustomerCreateBit };
			collection.SetGroupsFields(WithActions(groups.Groups, groups.GroupsWithAction));
			return collection;
		}

		public static IGroupCollectionModel GetVendorModelCollectionWithAction(int roleId)
		{
			VendorGroups groups = Read<VendorGroups>(Bridge().GetGroupsWithActions((int)GroupModel.QBDomainType.VENDOR, roleId)) ?? new VendorGroups();
			VendorGroupCollectionModel collection = new VendorGroupCollectionModel { RoleId = roleId, VendorCreateBit = groups.VendorCreateBit };
			collection.SetGroupsFields(WithActions(groups.Groups, groups.GroupsWithAction));
			return collection;
		}

		public static IGroupCollectionModel GetEmployeeModelCollectionWithAction(int roleId)
		{
			EmployeeGroups groups = Read<EmployeeGroups>(Bridge().GetGroupsWithActions((int)GroupModel.QBDomainType.EMPLOYEE, roleId)) ?? new EmployeeGroups();
			EmployeeGroupCollectionModel collection = new EmployeeGroupCollectionModel { RoleId = roleId, EmployeeCreateBit = groups.EmployeeCreateBit };
			collection.SetGroupsFields(WithActions(groups.Groups, groups.GroupsWithAction));
			return collection;
		}

		/// <summary>Saves the role's actions on each group and its create bit.</summary>
		public static bool SaveGroupEntitlementToDB(IGroupCollectionModel modelCollection)
		{
			return Bridge().SaveToDB(JsonConvert.SerializeObject(modelCollection));
		}

		public static GroupModel GetCustomerGroupWithRules(int groupId)
		{
			return GetGroupWithRules<CustomerGroupModel>(groupId);
		}

		public static GroupModel GetVendorGroupWithRules(int groupId)
		{
			return GetGroupWithRules<VendorGroupModel>(groupId);
		}

		public static GroupModel GetEmployeeGroupWithRules(int groupId)
		{
			return GetGroupWithRules<EmployeeGroupModel>(groupId);
		}

		/// <summary>Stores a new group; groupId gets the id the host gave it.</summary>
		public static bool SaveGroupToDB(GroupModel model, ref int groupId)
		{
			return Bridge().SaveGroupToDB(JsonConvert.SerializeObject(model), (int)model.GroupEntityType, ref groupId);
		}

		public static bool UpdateGroupToDB(GroupModel model)
		{
			return Bridge().UpdateGroupToDB(JsonConvert.SerializeObject(model), (int)model.GroupEntityType);
		}

		public static StatusCode DeleteGroupById(int groupId)
		{
			return (StatusCode)Bridge().DeleteGroupById(groupId);
		}

		private static T GetGroupWithRules<T>(int groupId) where T : GroupModel
		{
			return Read<T>(Bridge().GetGroupWithRules(groupId));
		}

		private static List<T> WithActions<T>(List<T> groups, List<T> groupsWithAction) where T : GroupModel
		{
			foreach (T group in groups)
			{
				T withAction = groupsWithAction.FirstOrDefault(g => g != null && g.Id == group.Id);
				if (withAction != null)
				{
					group.ActionType = withAction.ActionType;
				}
			}
			return groups;
		}

		/// <summary>The host's JSON as T; null (traced) when there is none or it does not parse.</summary>
		private static T Read<T>(string json) where T : class
		{
			try
			{
				return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
			}
			catch (Exception ex)
			{
				TraceMessage.Error("DLP : Error parsing json in GroupsDataProvider for " + typeof(T).Name + ": " + ex.Message);
				return null;
			}
		}
	}
}
