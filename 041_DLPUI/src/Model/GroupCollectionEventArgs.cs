/*
 * Event data carrying the group that was added to or removed from a group collection; the group is
 * fixed when the args are built.
 */
using System;

namespace DLP.UI.Model
{
	public class GroupCollectionEventArgs : EventArgs
    {
        public GroupModel Group { get; private set; }

        public GroupCollectionEventArgs(GroupModel group)
        {
            this.Group = group;
        }
    }
}
