/*
 * Opens the customer and vendor group create and edit windows and relays group model events to the
 * launcher's caller. All four Launch methods share one static bridge and build a
 * CreateGroupViewModel around either a loaded group (edit) or an empty collection plus a blank
 * group (create), then show it through ManagedCommon's native dialog factory. Edits are reported
 * when the group raises RefreshGroupItemsEvent and creations when the collection raises
 * GroupAdded; each is passed on as a GroupInfoEventArgs event. Each Launch method catches every
 * exception, traces it and returns false, and otherwise returns true.
 */
using System;
using DLP.UI.DataAccess;
using DLP.UI.Dialogs;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using DLP.UI.Resources;
using DLP.UI.View.CreateGroup;
using DLP.UI.ViewModel;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;

namespace DLP.UI.Launcher
{
    /// <summary>
    /// This class acts as the interface with the DLP native DLP to launch the DLP UI windows; customer/vendor group creation and edit
    /// </summary>
    public class DLPGroupUILauncher
    {
        // Create an intance of the Native Bridge to acccess the DLP Native Interface
        private static IDLPBridge bridge = new DLPBridge();

        /// <summary>
        ///  Launch customer group edit window
        /// </summary>
        /// <param name="groupId"> group id to be edited</param>
        /// <returns>Status of lauching group editing window</returns>
        public bool LaunchCustomerGroupEditWindow(int groupId)
        {
            // Only the catch block sets this to false, so true also covers the user declining or
            // lacking permission.
            bool success = true;

            try
            {
                // Queried before the role checks, so this bridge call runs even for users who end
                // up with no permission.
                bool isUsedByDLP = bridge.IsGroupUsedByDLP(groupId);

                // The dialog chosen below depends on admin status, edit permission and whether DLP
                // uses the group.
                IDialog<System.Windows.MessageBoxResult> confirmationNotification;
                // Check whether the user is admin or not
                if (bridge.IsAdminUser())
                {
                    // Admins always get a Yes/No warning; only the message text depends on DLP
                    // use.
                    if (isUsedByDLP)
                    {
                        confirmationNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.EditGroupUsedByDLPAdminMessage, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
                    }
                    else
                    {
                        confirmationNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.EditGroupPopUpMessage, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
                    }
                }
                else if (bridge.HasPermissionToEditGroups(1))
                {
                    // Check whether the user has shared dialog permission for the company
                    if (isUsedByDLP)
                    {
                        // OK is the only button here, so Show cannot return Yes and the editor is
                        // not opened for a group DLP uses.
                        confirmationNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.EditGroupUsedByDLPNonAdminMessage, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        confirmationNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.EditGroupPopUpMessage, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Information);
                    }
                }
                else
                {
                    // Without admin rights or edit permission the dialog also offers only OK, so
                    // the editor never opens.
                    confirmationNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.EditCustomerGroupNotEnoughPermission, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }

                // Only a Yes answer opens the editor; for example, an admin editing a group DLP
                // does not use sees Yes/No, and No returns true with nothing opened.
                if (confirmationNotification.Show().Equals(System.Windows.MessageBoxResult.Yes))
                {
                    // If this returns null, reading Rules throws, the catch traces it and the
                    // method returns false.
                    GroupModel Group = GroupsDataProvider.GetCustomerGroupWithRules(groupId);

                    // If Rules is null, update it to an empty list
                    if (Group.Rules == null)
                    {
                        // Replaces a null rule list with an empty one so later code receives a
                        // list.
                        Group.Rules = new System.Collections.Generic.List<Rule>();
                    }

                    // Set group editable status
                    Group.SetEditableStatus(true);

                    // The entity type is set to CUSTOMER here whatever the loaded group held.
                    Group.GroupEntityType = GroupModel.QBDomainType.CUSTOMER;

                    // Links the group's refresh event to CustomerGroupEdited through
                    // OnCustomerGroupEdit.
                    Group.RefreshGroupItemsEvent += this.OnCustomerGroupEdit;

                    // Create native dialog
                    Container<bool> container = new Container<bool>(new CreateGroupView(), new CreateGroupViewModel(Group), StringResource.EditCustomerGroupHeading);
                    ManagedCommon.Dialogs.DialogFactory dialogFactory = new ManagedCommon.Dialogs.DialogFactory();
                    // The container pairs CreateGroupView with the view model and heading built
                    // above.
                    dialogFactory.CreateNativeModelDialog<bool>(container).Show();


                }
            }
            catch (Exception ex)
            {
                success = false;
                TraceMessage.Error("DLP:Error in launching customer group edit window  " + ex.ToString());

            }
            return success;
        }

        /// <summary>
        /// The sender must be a CustomerGroupModel; any other type makes the cast throw inside the
        /// event raise.
        /// </summary>
        private void OnCustomerGroupEdit(object sender, EventArgs e)
        {
            CustomerGroupModel customerGroup = (CustomerGroupModel)sender;
            this.OnCustomerGroupEdited(customerGroup.Id, customerGroup.Name);
        }

        public event EventHandler<GroupInfoEventArgs> CustomerGroupEdited;
        /// <summary>
        /// Raises nothing when no handler is attached; otherwise passes the group's id and name.
        /// </summary>
        protected void OnCustomerGroupEdited(int groupId, string groupName)
        {
            if (this.CustomerGroupEdited != null)
            {
                this.CustomerGroupEdited(this, new GroupInfoEventArgs(groupId, groupName));
            }
        }

        /// <summary>
        /// Launch customer group create window
        /// </summary>
        /// <returns>Status of lauching group creation window</returns>
        public bool LaunchCustomerGroupCreateWindow()
        {
            bool success = true;

            try
            {
                // When the user lacks create permission, an OK-only message is shown and the
                // method returns true, so true means no exception, not that a window opened.
                if (!bridge.HasPermissionToCreateGroup(1))
                {
                    IDialog<System.Windows.MessageBoxResult> errorNotification = new MessageDialog(StringResource.CustomerGroupMessageHeader, StringResource.CreateCustomerGroupNotEnoughPermission, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    errorNotification.Show();
                    return success;
                }
                // Create customer group model instance
                CustomerGroupCollectionModel customerGroupCollection = new CustomerGroupCollectionModel();
                // Starts with an empty list so Add has a list to store a group created in the
                // window, which raises GroupAdded.
                customerGroupCollection.SetGroupsFields(new System.Collections.Generic.List<CustomerGroupModel>());
                // GroupAdded from the collection becomes CustomerGroupCreated through
                // OnNewCustomerGroup.
                customerGroupCollection.GroupAdded += this.OnNewCustomerGroup;

                // Create dispoable customer group instances with default variables
                // create a customer group instance to be displayed on creating new group
                CustomerGroupModel customerGroup = new CustomerGroupModel();
                // The blank group shown in the create window is typed as a customer group.
                customerGroup.GroupEntityType = GroupModel.QBDomainType.CUSTOMER;

                // Create native dialog
                Container<bool> container = new Container<bool>(new CreateGroupView(), new CreateGroupViewModel(customerGroupCollection, customerGroup), StringResource.CreateCustomerGroupHeading);
                ManagedCommon.Dialogs.DialogFactory dialogFactory = new ManagedCommon.Dialogs.DialogFactory();
                dialogFactory.CreateNativeModelDialog<bool>(container).Show();
            }
            catch (Exception ex)
            {
                success = false;
                TraceMessage.Error("DLP:Error in launching customer group create window " + ex.ToString());
            }
            return success;
        }

        /// <summary>
        /// Relays the id and name of the group carried in the collection event.
        /// </summary>
        private void OnNewCustomerGroup(object sender, GroupCollectionEventArgs e)
        {
            this.OnCustomerGroupCreated(e.Group.Id, e.Group.Name);
        }

        public event EventHandler<GroupInfoEventArgs> CustomerGroupCreated;
        protected void OnCustomerGroupCreated(int groupId, string groupName)
        {
            if (this.CustomerGroupCreated != null)
            {
                this.CustomerGroupCreated(this, new GroupInfoEventArgs(groupId, groupName));
            }
        }
        /// <summary>
        ///  Launch vendor group edit window
        /// </summary>
        /// <param name="groupId"> group id to be edited</param>
        /// <returns>Status of lauching group editing window</returns>
        public bool LaunchVendorGroupEditWindow(int groupId)
        {
            bool success = true;

            try
            {
                // Unlike the customer edit path, no admin or permission check and no confirmation
                // dialog run before the vendor editor opens.
                GroupModel Group = GroupsDataProvider.GetVendorGroupWithRules(groupId);

                // if Rules is null, update it to an empty list
                if (Group.Rules == null)
                {
                    Group.Rules = new System.Collections.Generic.List<Rule>();
                }

                // Set group editable status
                Group.SetEditableStatus(true);

                // The entity type is set to VENDOR whatever the loaded group held.
                Group.GroupEntityType = GroupModel.QBDomainType.VENDOR;

                // Links the group's refresh event to VendorGroupEdited through OnVendorGroupEdit.
                Group.RefreshGroupItemsEvent += this.OnVendorGroupEdit;

                // Create native dialog
                Container<bool> container = new Container<bool>(new CreateGroupView(), new CreateGroupViewModel(Group), StringResource.EditVendorGroupHeading);
                ManagedCommon.Dialogs.DialogFactory dialogFactory = new ManagedCommon.Dialogs.DialogFactory();
                dialogFactory.CreateNativeModelDialog<bool>(container).Show();
            }
            catch (Exception ex)
            {
                success = false;
                TraceMessage.Error("DLP:Error in launching vendor group edit window " + ex.ToString());
            }
            return success;
        }

        private void OnVendorGroupEdit(object sender, EventArgs e)
        {
            // The sender must be a VendorGroupModel or the cast throws.
            VendorGroupModel bankFeedGroup = (VendorGroupModel)sender;
            this.OnVendorGroupEdited(bankFeedGroup.Id, bankFeedGroup.Name);
        }

        public event EventHandler<GroupInfoEventArgs> VendorGroupEdited;
        protected void OnVendorGroupEdited(int groupId, string groupName)
        {
            if (this.VendorGroupEdited != null)
            {
                this.VendorGroupEdited(this, new GroupInfoEventArgs(groupId, groupName));
            }
        }


        /// <summary>
        /// Launch vendor group create window
        /// </summary>
        /// <returns>Status of lauching group creation window</returns>
        public bool LaunchVendorGroupCreateWindow()
        {
            bool success = true;

            try
            {
                // Create vendor group collection instance
                VendorGroupCollectionModel vendorGroupCollection = new VendorGroupCollectionModel();
                // Starts with an empty vendor list so groups added in the window are stored and
                // raise GroupAdded.
                vendorGroupCollection.SetGroupsFields(new System.Collections.Generic.List<VendorGroupModel>());
                // GroupAdded becomes VendorGroupCreated through OnNewVendorGroup.
                vendorGroupCollection.GroupAdded += this.OnNewVendorGroup;

                // Create dispoable customer group instances with default variables
                // create a customer group instance to be displayed on creating new group
                CustomerGroupModel customerGroup = new CustomerGroupModel();
                // The blank group handed to the view model is a CustomerGroupModel whose entity
                // type is set to VENDOR.
                customerGroup.GroupEntityType = GroupModel.QBDomainType.VENDOR;

                // Create native dialog
                Container<bool> container = new Container<bool>(new CreateGroupView(), new CreateGroupViewModel(vendorGroupCollection, customerGroup), StringResource.CreateVendorGroupHeading);
                ManagedCommon.Dialogs.DialogFactory dialogFactory = new ManagedCommon.Dialogs.DialogFactory();
                dialogFactory.CreateNativeModelDialog<bool>(container).Show();
            }
            catch (Exception ex)
            {
                success = false;
                TraceMessage.Error("DLP:Error in launching vendor group create window " + ex.ToString());
            }
            return success;
        }

        /// <summary>
        /// Relays the id and name of the group carried in the collection event.
        /// </summary>
        private void OnNewVendorGroup(object sender, GroupCollectionEventArgs e)
        {
            this.OnVendorGroupCreated(e.Group.Id, e.Group.Name);
        }

        public event EventHandler<GroupInfoEventArgs> VendorGroupCreated;
        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void OnVendorGroupCreated(int groupId, string groupName)
        {
            if (this.VendorGroupCreated != null)
            {
                this.VendorGroupCreated(this, new GroupInfoEventArgs(groupId, groupName));
            }
        }
    }
}
