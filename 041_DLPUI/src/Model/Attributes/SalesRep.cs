/*
 * Holds one sales rep as a record number and a name, with plain get and set properties.
 */
namespace DLP.UI.Model.Attributes
{
	public class SalesRep
	{
		private int recNum;
		private string name;
		public int RecNum
		{
			get
			{
				return this.recNum;
			}
			set
			{
				this.recNum = value;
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
