/*
 * Code-behind for a modal expired-session alert whose constructor shows the dialog and blocks
 * until it closes. Callers read ExpiredSessionAlertSelection afterwards. It starts as eContinue
 * and is replaced only when a button option raises OnOptionSelected, so closing the window any
 * other way keeps eContinue.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Controls;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
	public partial class ExpiredSessionAlertMessageDialog : CenteredWindow
	{
		#region Fields

		bool _InOpenReturn = false;

		#region "Constructor"

		public ExpiredSessionAlertMessageDialog(IntPtr parent = default, bool inOpenReturn = false)
		{
			// Stored before Initialize is called, because Initialize reads it to pick the message
			// text.
			_InOpenReturn = inOpenReturn;
			Initialize(parent);
			this.ShowDialog();
		}

		#endregion

		#endregion

		#region "Public Properties"
		public ConnectedServicesDialogButtonOptions ExpiredSessionAlertSelection { get; set; }

		#endregion

		#region "Event Handlers"

		private void ButtonOption_OnOptionSelected(SelectedButtonOptions selectedbuttonoption)
		{
			ExpiredSessionAlertSelection = selectedbuttonoption.SelectedButtonOptions_To_ConnectedServicesDialogButtonOptions();
			Close();
		}

		#endregion

		#region "Private Methods"

		private void Initialize(IntPtr parent)
		{
			InitializeComponent();
			this.ParentHwnd = parent;
			this.ExpiredSessionAlertSelection = ConnectedServicesDialogButtonOptions.eContinue;
			if (_InOpenReturn)
			{
				// Only the open-return case replaces the text. Otherwise the content defined in
				// the XAML stays.
				this.AlertMessageContentTextBlock.Text = @"Choose “Sign in” to continue or “Exit ProSeries” to close ProSeries.  If you choose to exit, you will be prompted to save your return; however any other unsaved changes will not be saved.";
			}
		}
		#endregion
	}
}
