using System;
using System.Collections.Generic;

namespace DLP.UI.Model
{
    /// <summary>
    /// The groups of one entity type (customer, vendor or employee) that a dashboard or tab lists;
    /// GroupAdded and GroupRemoved tell the lists when the wizard adds or a row deletes a group.
    /// </summary>
    public interface IGroupCollectionModel
    {
        IEnumerable<GroupModel> Groups { get; }

        event EventHandler<GroupCollectionEventArgs> GroupAdded;

        event EventHandler<GroupCollectionEventArgs> GroupRemoved;

        void Add(GroupModel model);

        void Remove(GroupModel model);
    }
}
