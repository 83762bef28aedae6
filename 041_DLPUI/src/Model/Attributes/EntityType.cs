/*
 * Holds one entity type entry: a record number, a string value and a selection flag that defaults
 * to false.
 */
namespace DLP.UI.Model.Attributes
{
	public class EntityType
	{
		private int recNum;
		private string value;
		private bool isSelected;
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
		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				this.isSelected = value;
			}
		}
	}
}
