/*
 * Employee counterpart of the customer group collection: it holds one role's employee groups, the
 * role id and create flag, and raises GroupAdded or GroupRemoved after each change to the list.
 * The list comes from SetGroupsFields, which must run before Groups, Add or Remove is used, since
 * the field starts null. Every change goes to the caller's own list object. The nested enum names
 * the rights a role can hold on a group.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.Utils.Tracing;


namespace DLP.UI.Model
{
    public class EmployeeGroupCollectionModel : IGroupCollectionModel
    {
        /// <summary>
        /// A role's rights on an employee group, by bit position plus one in ActionType (View is bit 0).
        /// </summary>
        public enum EmployeeActionTypeEnum
        {
            /// <summary>
            /// No member has the value 2, so Modify is not the next number after View.
            /// </summary>
            View = 1,
            Modify = 3,
            Delete = 4,
            Print = 5,
            ViewPayrollInfo = 6
        }

        private IList<EmployeeGroupModel> groupsField;
        [JsonProperty("RoleId")]
        public int RoleId
        {
            get; set;
        }
        [JsonProperty("CreateBit")]
        public bool EmployeeCreateBit { get; set; }
        
        /// <summary>
        /// Stores a reference to the passed list, so Add and Remove later change that same list
        /// object.
        /// </summary>
        public void SetGroupsFields(IList<EmployeeGroupModel> gorupField)
        {
            this.groupsField = gorupField;
        }

        /// <summary>
        /// Null until SetGroupsFields runs.
        /// </summary>
        public IEnumerable<GroupModel> Groups
        {
            get { return groupsField; }
        }

        public EmployeeGroupCollectionModel()
        {

        }
        
        public event EventHandler<GroupCollectionEventArgs> GroupAdded;
        public event EventHandler<GroupCollectionEventArgs> GroupRemoved;

        /// <summary>
        /// A model of another GroupModel subclass becomes null through the as cast, so null is
        /// added to the list while the event still receives the original model.
        /// </summary>
        public void Add(GroupModel model)
        {
            this.groupsField.Add(model as EmployeeGroupModel);
            OnEmployeeGroupAdded(model);
        }

        public void Remove(GroupModel model)
        {
            TraceMessage.Info("DLP: Entered EmployeeGroupCollectionModel::Remove");
            // GroupRemoved fires even when the model was not in the list, because the result of
            // Remove is ignored.
            this.groupsField.Remove(model as EmployeeGroupModel);
            OnEmployeeGroupRemoved(model);
            TraceMessage.Info("DLP: Exiting EmployeeGroupCollectionModel::Remove with groups count " + groupsField.Count);
        }

        protected void OnEmployeeGroupAdded(GroupModel employeeGroup)
        {
            if (this.GroupAdded != null)
            {
                this.GroupAdded(this, new GroupCollectionEventArgs(employeeGroup));
            }
        }

        protected void OnEmployeeGroupRemoved(GroupModel employeeGroup)
        {
            if (this.GroupRemoved != null)
            {
                this.GroupRemoved(this, new GroupCollectionEventArgs(employeeGroup));
            }
        }
    }
}
