/*
 * Keeps a list of vendor groups and raises GroupAdded or GroupRemoved after each Add or Remove.
 * SetGroupsFields must be called first, since until then the list is null and Add and Remove
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;

namespace DLP.UI.Model
{
    public class VendorGroupCollectionModel : IGroupCollectionModel
    {
        private IList<VendorGroupModel> groupsField;

        [JsonProperty("RoleId")]
        public int RoleId { get; set; }

        /// <summary>
        /// Serialized under the JSON name CreateBit, not the property name.
        /// </summary>
        [JsonProperty("CreateBit")]
        public bool VendorCreateBit { get; set; }
        public void SetGroupsFields(IList<VendorGroupModel> gorupField)
        {
            this.groupsField = gorupField;
        }

        /// <summary>
        /// Exposes the stored list itself as GroupModel items, so changes made through Add and
        /// Remove show here.
        /// </summary>
        public IEnumerable<GroupModel> Groups
        {
            get { return this.groupsField; }
        }

        public event EventHandler<GroupCollectionEventArgs> GroupAdded;
        public event EventHandler<GroupCollectionEventArgs> GroupRemoved;

        public void Add(GroupModel model)
        {
            // The as cast stores null for a model that is not a VendorGroupModel, while the event
            // still carries the original model.
            this.groupsField.Add(model as VendorGroupModel);
            this.OnVendorGroupAdded(model);
        }

        public void Remove(GroupModel model)
        {
            TraceMessage.Info("DLP: Entered VendorGroupCollectionModel::Remove");
            this.groupsField.Remove(model as VendorGroupModel);
            // The event is raised whether or not the list held the model.
            this.OnVendorGroupRemoved(model);
            TraceMessage.Info("DLP: Exiting VendorGroupCollectionModel::Remove with groups count " + this.groupsField.Count);
        }

        protected void OnVendorGroupAdded(GroupModel vendorGroup)
        {
            if (this.GroupAdded != null)
            {
                this.GroupAdded(this, new GroupCollectionEventArgs(vendorGroup));
            }
        }

        protected void OnVendorGroupRemoved(GroupModel vendorGroup)
        {
            if (this.GroupRemoved != null)
            {
                this.GroupRemoved(this, new GroupCollectionEventArgs(vendorGroup));
            }
        }
    }
}
