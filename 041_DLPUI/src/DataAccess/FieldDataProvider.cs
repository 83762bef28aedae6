/*
 * Loads the field list for a customer or vendor domain from the native bridge as JSON and keeps it
 * in the provider object; callers get an object through getInstance and then call GetFieldList.
 */
using System;
using System.Collections.Generic;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
namespace DLP.UI.DataAccess
{
	public class FieldDataProvider
	{
		private static FieldDataProvider instance;
		private List<Field> FieldList = new List<Field>();
		private FieldDataProvider()
		{
		}
		public static FieldDataProvider getInstance()
		{
			if (instance == null)
			{
				instance = new FieldDataProvider();
			}
			return new FieldDataProvider();
		}
		public List<Field> GetFieldList(GroupModel.QBDomainType groupEntityType)
		{
			try
			{
				FieldCollection fieldCollection = JsonConvert.DeserializeObject<FieldCollection>(((IDLPBridge)new DLPBridge()).GetFieldList(groupEntityType) ?? "{}");
				// FieldList is replaced only when the response holds at least one field; an empty
				// response or a parse failure returns the list this object already held, which is
				// empty for a new object.
				if (fieldCollection != null && fieldCollection.FieldList.Count > 0)
				{
					FieldList = fieldCollection.FieldList;
				}
			}
			catch (Exception ex)
			{
				TraceMessage.Error("DLP : Error parsing json in SalesRepDataProvider::GetSalesReps" + ex.Message);
			}
			return FieldList;
		}
	}
}
