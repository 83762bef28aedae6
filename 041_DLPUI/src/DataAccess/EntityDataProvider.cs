/*
 * Sends a serialized group to the native bridge and deserializes the returned JSON into an
 * EntityCollection of filtered customers.
 */
using System;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using DLP.UI.Model;

namespace DLP.UI.DataAccess
{
	public class EntityDataProvider
	{
		public static EntityCollection GetFilteredListOfCustomers(GroupModel Group)
		{
			EntityCollection entityCollection = new EntityCollection();
			try
			{
				NativeBridge.IDLPBridge bridge = new NativeBridge.DLPBridge();
				string json = null;
				// The flag is true only for an editable group whose GroupType is 0; an editable
				// group with GroupType 1 sends false.
				if (Group.GetEditableStatus() && Group.GroupType == 0)
					json = bridge.GetFilteredEntityList(JsonConvert.SerializeObject(Group), (int)Group.GroupEntityType, true);
				else
					json = bridge.GetFilteredEntityList(JsonConvert.SerializeObject(Group),(int)Group.GroupEntityType, false);
				entityCollection = JsonConvert.DeserializeObject<EntityCollection>(json ?? "{}");
			}
			catch (Exception ex)
			{
				TraceMessage.Error("DLP: Error parsing filtered customer json" + ex.Message);
			}
			// On any exception, including a null Group, the empty collection created above is
			// returned.
			return entityCollection;
		}
	}
}
