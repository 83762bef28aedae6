/*
 * Fetches the customer type list from the native bridge as JSON and deserializes it into
 * CustomerType objects.
 */
using System;
using System.Collections.Generic;
using DLP.UI.Model;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
namespace DLP.UI.DataAccess
{
	public class CustomerTypeDataProvider
	{
		public static List<Model.Attributes.CustomerType> GetCustomerTypes()
		{
			Model.Attributes.CustomerTypeCollection customerTypeCollection = new Model.Attributes.CustomerTypeCollection();
			try
			{
				string json = ((NativeBridge.IDLPBridge)new NativeBridge.DLPBridge()).GetCustomerTypeList();
				// A null bridge result becomes "{}", which yields the collection's default empty
				// list.
				customerTypeCollection = JsonConvert.DeserializeObject<Model.Attributes.CustomerTypeCollection>(json ?? "{}");
				return customerTypeCollection.CustomerTypes;
			}
			catch (Exception ex)
			{
				TraceMessage.Error("DLP : Error parsing json in SalesRepDataProvider::GetSalesReps" + ex.Message);
				// Any failure returns null rather than an empty list, so callers must check for
				// null.
				return null;
			}
		}
	}
}
