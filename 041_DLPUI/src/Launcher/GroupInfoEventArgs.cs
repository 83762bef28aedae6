/*
 * Carries the id and name of a created or edited group to subscribers of the launcher's group
 * events.
 */
using System;

namespace DLP.UI.Launcher
{
    public class GroupInfoEventArgs : EventArgs
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }

        public GroupInfoEventArgs(int groupId, string groupName)
        {
            this.GroupId = groupId;
            this.GroupName = groupName;
        }
    }
}
