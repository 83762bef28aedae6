using System;
using System.Collections.Generic;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
namespace DLP.UI.DataAccess
{
	/// <summary>
	/// The values a field can take (for the field rules of the create-group wizard), as the host
	/// lists them for the group's entity type; JSON of the same shape as the field list.
	/// </summary>
	public class ValuesDataProvider
	{
		public static List<Field> GetValuesForField(GroupModel.QBDomainType groupEntityType, double fieldId)
		{
			try
			{
				IDLPBridge bridge = new DLPBridge();
				string json = null;
				if (groupEntityType == GroupModel.QBDomainType.CUSTOMER)
					json = bridge.GetCustomerValueList(fieldId);
				else if (groupEntityType == GroupModel.QBDomainType.VENDOR)
					json = bridge.GetVendorValueList(fieldId);
				else if (groupEntityType == GroupModel.QBDomainType.EMPLOYEE)
					json = bridge.GetEmployeeValueList(fieldId);
				FieldCollection values = JsonConvert.DeserializeObject<FieldCollection>(json ?? "{}");
				if (values != null)
				{
					return values.FieldList;
				}
			}
			catch (Exception ex)
			{
				TraceMessage.Error("DLP : Error parsing json in ValuesDataProvider::GetValuesForField" + ex.Message);
			}
			return new List<Field>();
		}
	}
}
