/*
 * Holds the customer groups visible to one role, along with that role's id and create flag read
 * from JSON, and exposes them through IGroupCollectionModel. The list is never created here:
 * SetGroupsFields must supply it before Groups, Add or Remove is used, because all three work on
 * that one list and Add and Remove throw on a null list. Add and Remove change the list first and
 * then raise GroupAdded or GroupRemoved, so handlers see the updated contents.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.Utils.Tracing;


namespace DLP.UI.Model
{
    public class CustomerGroupCollectionModel : IGroupCollectionModel
    {
        private IList<CustomerGroupModel> groupsField;
        [JsonProperty("RoleId")]
        public int RoleId {
            get; set;
        }
        [JsonProperty("CreateBit")]
        public bool CustomerCreateBit { get; set; }
        
        /// <summary>
        /// Keeps a reference to the caller's list, not a copy, so changes made through Add and
        /// Remove are visible to anyone else holding that list.
        /// </summary>
        public void SetGroupsFields(IList<CustomerGroupModel> gorupField)
        {
            this.groupsField = gorupField;
        }

        /// <summary>
        /// Returns null until SetGroupsFields has been called.
        /// </summary>
        public IEnumerable<GroupModel> Groups
        {
            get { return groupsField; }
        }

        public CustomerGroupCollectionModel()
        {

        }
        
        public event EventHandler<GroupCollectionEventArgs> GroupAdded;
        public event EventHandler<GroupCollectionEventArgs> GroupRemoved;

        /// <summary>
        /// A model that is not a CustomerGroupModel becomes null through the as cast, and that null
        /// is what goes into the list's Add, while the event still receives the original model.
        /// </summary>
        public void Add(GroupModel model)
        {
            this.groupsField.Add(model as CustomerGroupModel);
            OnCustomerGroupAdded(model);
        }

        public void Remove(GroupModel model)
        {
            TraceMessage.Info("DLP: Entered CustomerGroupCollectionModel::Remove");
            // GroupRemoved below fires whether or not the list held the model, since the result of
            // Remove is not checked; the exit trace then logs the count that remains.
            this.groupsField.Remove(model as CustomerGroupModel);
            OnCustomerGroupRemoved(model);
            TraceMessage.Info("DLP: Exiting CustomerGroupCollectionMode::Remove with groups count " + groupsField.Count);
        }

        protected void OnCustomerGroupAdded(GroupModel customerGroup)
        {
            if (this.GroupAdded != null)
            {
                this.GroupAdded(this, new GroupCollectionEventArgs(customerGroup));
            }
        }

        protected void OnCustomerGroupRemoved(GroupModel customerGroup)
        {
            if (this.GroupRemoved != null)
            {
                this.GroupRemoved(this, new GroupCollectionEventArgs(customerGroup));
            }
        }
    }
}
