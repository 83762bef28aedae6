/*
 * Tests the group screens' view models and data providers on top of a HostIni whose DLP folder
 * holds a Customers.json with three customers. Groups are saved through GroupsDataProvider and
 * then read back by the tab, dashboard and detail view models. Rule filtering is checked through
 * the customer preview, and role rights persist across dashboard instances. Each test builds its
 * own HostIni in a using block, so groups and rights start empty.
 */
using System.IO;
using System.Linq;
using DLP.UI.DataAccess;
using DLP.UI.Helpers.Constants;
using DLP.UI.Model;
using DLP.UI.Resources;
using DLP.UI.ViewModel;
using DLP.UI.ViewModel.CreateGroup;
using Tests.HostStandIns;
using Xunit;

namespace Tests.DLPUIPart
{
    // Customer, vendor and employee groups over the host's group functions (FeaturesBridge.DLL stand-in,
    // stubs/FeaturesBridge/dlpgroups.c): groups and the company's customers are files under the data folder of a
    // fresh host settings file. The views and message boxes are WPF and do not run here.
    public class GroupsTests
    {
        /// <summary>
        /// Writes three customers. Field 101 is "1", "2" and "1", and field 104 is 250.5, 1200 and
        /// 0; the rule previews depend on these values.
        /// </summary>
        private static HostIni Host(params string[] settings)
        {
            HostIni host = new HostIni(settings);
            Directory.CreateDirectory(host.Path_("DLP"));
            File.WriteAllText(host.Path_("DLP/Customers.json"),
                "[{\"RecNum\":1,\"Name\":\"Acme Retail\",\"Fields\":{\"101\":\"1\",\"104\":250.5}},\n" +
                " {\"RecNum\":2,\"Name\":\"Bolt Wholesale\",\"Fields\":{\"101\":\"2\",\"104\":1200}},\n" +
                " {\"RecNum\":3,\"Name\":\"Corner Shop\",\"Fields\":{\"101\":\"1\",\"104\":0}}]");
            return host;
        }

        /// <summary>
        /// SaveGroupToDB returns the new id through ref, starting from -1. The id is copied onto
        /// the group so later deletes and lookups can find it.
        /// </summary>
        private static T Saved<T>(string name, GroupModel.QBDomainType type, params Rule[] rules) where T : GroupModel, new()
        {
            T group = new T { Name = name, Description = name + " list", GroupEntityType = type };
            group.Rules.AddRange(rules);
            int id = -1;
            Assert.True(GroupsDataProvider.SaveGroupToDB(group, ref id));
            group.Id = id;
            return group;
        }

        private static Rule Rule(double attribute, string operation, params string[] values)
        {
            Rule rule = new Rule { Attribute = attribute, Operation = operation };
            rule.Values.AddRange(values);
            return rule;
        }

        /// <summary>
        /// Names of the customers the group's rules return; a trailing * marks a customer the
        /// preview shows as selected.
        /// </summary>
        private static string[] Preview(GroupModel group)
        {
            return EntityDataProvider.GetFilteredListOfCustomers(group).Entities.Select(e => e.Name + (e.IsSelected ? "*" : "")).ToArray();
        }

        [Fact]
        public void Tabs_ListTheGroupsOfTheirOwnType()
        {
            using (Host("AdminUser=1"))
            {
                Saved<CustomerGroupModel>("Retail", GroupModel.QBDomainType.CUSTOMER);
                Saved<VendorGroupModel>("Suppliers", GroupModel.QBDomainType.VENDOR);
                Saved<EmployeeGroupModel>("Field staff", GroupModel.QBDomainType.EMPLOYEE);

                CustomerTabViewModel customers = new CustomerTabViewModel();
                Assert.Equal(new[] { "Retail" }, customers.Groups.Select(g => g.Name));
                // IsZeroState is false once the tab has a group.
                Assert.False(customers.IsZeroState);
                Assert.Equal(new[] { "Suppliers" }, new VendorTabViewModel().Groups.Select(g => g.Name));
                Assert.Equal(new[] { "Field staff" }, new EmployeeTabViewModel().Groups.Select(g => g.Name));
            }
        }

        [Fact]
        public void Tab_WithoutViewPermission_StaysEmpty()
        {
            // With ViewGroups=0 a saved group exists, but the tab reports no permission, stays in
            // zero state and leaves Groups null rather than empty.
            using (Host("AdminUser=1", "ViewGroups=0"))
            {
                Saved<CustomerGroupModel>("Retail", GroupModel.QBDomainType.CUSTOMER);
                CustomerTabViewModel customers = new CustomerTabViewModel();
                Assert.False(customers.IsPermittedToViewCustomerGroups);
                Assert.True(customers.IsZeroState);
                Assert.Null(customers.Groups);
            }
        }

        [Fact]
        public void RowActions_EditAndDeleteReachTheirHandlers()
        {
            using (Host("AdminUser=1"))
            {
                CustomerGroupViewModel row = new CustomerGroupViewModel(Saved<CustomerGroupModel>("Retail", GroupModel.QBDomainType.CUSTOMER));
                string seen = "";
                row.CustomerGroupEdited += (s, e) => seen += "edit " + e.CustomerGroupViewModel.Name + ";";
                row.CustomerGroupDeleted += (s, e) => seen += "delete " + e.CustomerGroupViewModel.Name + ";";
                // Setting the index raises the Edited or Deleted event before the combo's reset
                // throws, so catching the exception lets both actions run in turn.
                foreach (var action in new[] { CustomerGroupViewModel.ActionTypeEnum.Edit, CustomerGroupViewModel.ActionTypeEnum.Delete })
                {
                    // the combo's reset afterwards goes through Dispatcher.BeginInvoke, which Mono does not implement
                    try { row.SelectedActionIndex = (int)action; } catch (System.NotImplementedException) { }
                }
                Assert.Equal("edit Retail;delete Retail;", seen);
            }
        }

        [Fact]
        public void RoleDashboard_SavesTheRolesActions_AndAGroupInUseIsNotDeleted()
        {
            using (Host("AdminUser=1"))
            {
                CustomerGroupModel retail = Saved<CustomerGroupModel>("Retail", GroupModel.QBDomainType.CUSTOMER);
                Saved<CustomerGroupModel>("Wholesale", GroupModel.QBDomainType.CUSTOMER);

                // The dashboard for role "Sales", id 7, lists both customer groups with OK and
                // Cancel commands.
                CustomerGroupDashboardViewModel dashboard = new CustomerGroupDashboardViewModel("Sales", 7);
                Assert.Equal(2, dashboard.CustomerGroups.Count);
                Assert.Equal(new[] { "OK", "Cancel" }, dashboard.PanelCommands.Select(c => c.Name));
                // Chooses modify on Retail and turns off customer creation. CmdOk then saves these
                // rights and raises Finished with true.
                dashboard.CustomerGroups.Single(g => g.Name == "Retail").SelectModify.Execute(null);
                dashboard.IsAllowToCreateCustomer = false;
                dashboard.AllowToCreateCustomer.Execute(null);
                bool finished = false;
                dashboard.Finished += (s, e) => finished = e.Result;
                dashboard.CmdOk.Execute(null);
                Assert.True(finished);

                // A new dashboard reads the rights back from storage. Retail shows view and
                // modify, though only modify was chosen, and no delete; Wholesale has no view.
                CustomerGroupDashboardViewModel again = new CustomerGroupDashboardViewModel("Sales", 7);
                CustomerGroupViewModel row = again.CustomerGroups.Single(g => g.Name == "Retail");
                Assert.True(row.IsView && row.IsModify && !row.IsDelete);
                Assert.False(again.CustomerGroups.Single(g => g.Name == "Wholesale").IsView);
                Assert.False(again.IsAllowToCreateCustomer);
                // another role has nothing yet
                Assert.False(new CustomerGroupDashboardViewModel("Office", 8).CustomerGroups.Any(g => g.IsView));

                // Retail is now used by the Sales role's rights, so the delete is refused with
                // Used_By_DLP_Error and the group stays.
                Assert.Equal(StatusCode.Used_By_DLP_Error, GroupsDataProvider.DeleteGroupById(retail.Id));
                Assert.NotNull(GroupsDataProvider.GetCustomerGroupWithRules(retail.Id));
            }
        }

        [Fact]
        public void EmployeeRoleDashboard_ReadsEachRightFromItsBit()
        {
            using (Host("AdminUser=1"))
            {
                Saved<EmployeeGroupModel>("Field staff", GroupModel.QBDomainType.EMPLOYEE);
                EmployeeGroupDashboardViewModel dashboard = new EmployeeGroupDashboardViewModel("Payroll", 3);
                // Only delete and view payroll info are chosen before OK saves the Payroll role's
                // rights.
                dashboard.EmployeeGroups[0].SelectDelete.Execute(null);
                dashboard.EmployeeGroups[0].SelectViewPayrollInfo.Execute(null);
                dashboard.PanelCommands.Single(c => c.Name == "OK").Execute(null);

                EmployeeGroupViewModel row = new EmployeeGroupDashboardViewModel("Payroll", 3).EmployeeGroups[0];
                // ActionType is a bit mask. Three bits are set, adding to 41, and view reads true
                // although it was never chosen; the modify and print bits are clear.
                Assert.Equal(1 + 8 + 32, row.ActionType);
                Assert.True(row.IsView && row.IsDelete && row.IsViewPayrollInfo);
                Assert.False(row.IsModify || row.IsPrint);
            }
        }

        [Fact]
        public void CreateGroup_NameRulesPreviewSave_ThenEditAndDelete()
        {
            using (Host("AdminUser=1"))
            {
                Saved<CustomerGroupModel>("Retail", GroupModel.QBDomainType.CUSTOMER);

                CustomerGroupModel group = new CustomerGroupModel { GroupEntityType = GroupModel.QBDomainType.CUSTOMER };
                // " retail " clashes with the saved "Retail", so the name check ignores
                // surrounding spaces and case. Validate returns an empty string when the name is
                // valid and writes the name to the model.
                GroupDetailViewModel details = new GroupDetailViewModel(group) { Name = " retail " };
                Assert.Equal(StringResource.GroupNameExist, details.Validate());
                details.Name = "Small retail";
                Assert.Equal(string.Empty, details.Validate());
                Assert.Equal("Small retail", group.Name);

                group.GroupType = GroupModel.Types.DYNAMIC;
                group.Rules.Add(Rule(101, "Equals", "1"));
                // 101 Equals "1" matches Acme Retail and Corner Shop. Adding 104 Between 100 and
                // 500 keeps only Acme's 250.5, dropping Corner's 0. In a dynamic preview every
                // match is selected.
                Assert.Equal(new[] { "Acme Retail*", "Corner Shop*" }, Preview(group));
                group.Rules.Add(Rule(104, "Between", "100", "500"));
                Assert.Equal(new[] { "Acme Retail*" }, Preview(group));

                int id = -1;
                Assert.True(GroupsDataProvider.SaveGroupToDB(group, ref id));
                GroupModel stored = GroupsDataProvider.GetCustomerGroupWithRules(id);
                Assert.Equal("Small retail", stored.Name);
                // The rules are stored and returned in the order they were added.
                Assert.Equal(new[] { 101.0, 104.0 }, stored.Rules.Select(r => r.Attribute));

                // edit: a static group of chosen records lists every customer, its own ones selected
                stored.SetEditableStatus(true);
                stored.GroupEntityType = GroupModel.QBDomainType.CUSTOMER;
                stored.GroupType = GroupModel.Types.STATIC;
                stored.Rules.Clear();
                stored.Rules.Add(Rule(30000, "In", "2", "3"));
                Assert.Equal(new[] { "Acme Retail", "Bolt Wholesale*", "Corner Shop*" }, Preview(stored));
                GroupDetailViewModel edit = new GroupDetailViewModel(stored);
                // Validation passes here because the name matches the group being edited.
                Assert.Equal(string.Empty, edit.Validate());
                stored.Name = "Picked";
                // The update saves both the new name and the single rule's values.
                Assert.True(GroupsDataProvider.UpdateGroupToDB(stored));
                Assert.Equal("Picked", GroupsDataProvider.GetCustomerGroupWithRules(id).Name);
                Assert.Equal(new[] { "2", "3" }, GroupsDataProvider.GetCustomerGroupWithRules(id).Rules.Single().Values);

                // The first delete succeeds and the lookup then returns null. A second delete of
                // the same id returns Failed, and Retail is left in place.
                Assert.Equal(StatusCode.Succeeded, GroupsDataProvider.DeleteGroupById(id));
                Assert.Null(GroupsDataProvider.GetCustomerGroupWithRules(id));
                Assert.Equal(StatusCode.Failed, GroupsDataProvider.DeleteGroupById(id));
                Assert.Equal(new[] { "Retail" }, new CustomerTabViewModel().Groups.Select(g => g.Name));
            }
        }
    }
}
