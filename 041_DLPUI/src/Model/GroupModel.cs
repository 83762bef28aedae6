/*
 * Abstract base for groups: its public properties map to JSON keys for id, name, description,
 * dates, counts, type, rights, entity kind, rules and members. Edit state is kept in private
 * fields and is read and written only through Get/Set method pairs. RefreshGroupItems lets callers
 * raise RefreshGroupItemsEvent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace DLP.UI.Model
{
    public abstract class GroupModel
    {
        /// <summary>
        /// These private fields carry no JsonProperty, so Json.NET leaves them out of the group's
        /// JSON.
        /// </summary>
        private bool IsGroupEditing;
        private String EditedGroupName;
        private String EditedGroupDesciption;

        [JsonProperty("GroupID")]
        public int Id { get; set; }

        [JsonProperty("GroupName")]
        public string Name { get; set; }

        [JsonProperty("GroupDescription")]
        public String Description { get; set; }

        [JsonProperty("CreatedOn")]
        public string CreatedOn { get; set; }

        [JsonProperty("SortByCreatedOn")]
        public long SortByCreatedOn { get; set; }

        [JsonProperty("numberofcustomers")]
        public int NoOfEntity { get; set; }

        [JsonProperty("GroupType")]
        public Types GroupType { get; set; }

        [JsonProperty("ActionType")]
        public int ActionType { get; set; }
        
        /// <summary>
        /// DLPBridge.GetGroups sends these values, 1 to 3, to the native side as plain ints.
        /// </summary>
        [JsonProperty("GroupEntityType")]
        public QBDomainType GroupEntityType { get; set; }

        [JsonProperty("Rules")]
        public List<Rule> Rules { get; set; }

        /// <summary>
        /// Stays null until assigned; the constructor creates only Rules.
        /// </summary>
        [JsonProperty("Customers")]
        public List<Entity> Entities { get; set; }

        public bool GetEditableStatus()
        {
            return this.IsGroupEditing;
        }

        public void SetEditableStatus(bool editStatus)
        {
            this.IsGroupEditing = editStatus;
        }

        /// <summary>
        /// The edited name and description are held apart from Name and Description, so setting
        /// them leaves the serialized properties untouched.
        /// </summary>
        public String GetEditedGroupName()
        {
            return EditedGroupName;
        }

        public void SetEditedGroupName(String editedGroupName)
        {
            this.EditedGroupName = editedGroupName;
        }

        public String GetEditedGroupDescription()
        {
            return EditedGroupDesciption;
        }
        
        public void SetEditedGroupDescription(String editedGroupDesciption)
        {
            this.EditedGroupDesciption = editedGroupDesciption;
        }

        public bool GroupIdExists(string id)
        {
            return false;
        }

        public bool GroupNameExists(string name)
        {
            return false;
        }

        public bool GroupExists(GroupModel group)
        {
            return false;
        }
        
        public event EventHandler RefreshGroupItemsEvent;
        /// <summary>
        /// Raises RefreshGroupItemsEvent with this group as sender and empty args; nothing happens
        /// when there are no subscribers.
        /// </summary>
        protected void OnGroupEdit()
        {
            if (RefreshGroupItemsEvent != null)
            {
                RefreshGroupItemsEvent(this, EventArgs.Empty);
            }
        }
        
        public void RefreshGroupItems()
        {
            OnGroupEdit();
        }

        public GroupModel()
        {
            this.IsGroupEditing = false;
            this.Rules = new List<Rule>();
        }
        public enum QBDomainType
        {
            CUSTOMER = 1,
            VENDOR = 2,
            EMPLOYEE = 3
        }

        public enum Types
        {
            STATIC,
            DYNAMIC,
            UNKNOWN
        }
    }
}
