/*
 * Base for view models here: a help-id hook with a fallback value.
 */
using System.Windows;

namespace PaymentCenter.ViewModel
{
	public class QBBaseViewModel : BaseItem
	{
		private const string kNoHapId = @"HAP_NO_HAP_ID";

		#region Main Methods

		public virtual string getHapID()
		{
            return kNoHapId;
		}

		#endregion
	}
}
