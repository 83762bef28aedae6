/*
 * Holds one customer type, a record number and a name, as deserialized from the bridge's customer
 * type JSON.
 */
namespace DLP.UI.Model.Attributes
{
	public class CustomerType
	{
		private int recnum;
		private string name;
		public int RecNum
		{
			get
			{
				return this.recnum;
			}
			set
			{
				this.recnum = value;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
	}
}
