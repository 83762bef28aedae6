/*
 * Code-behind for a modal alert window that shows a heading and a message and closes on its OK
 * button. Each constructor fills both text blocks, sets the owner (by native handle or by WPF
 * window) and calls ShowDialog. Constructing the object therefore blocks the caller until the user
 * dismisses it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Interop;

namespace Intuit.Applications.ProSeries.Utils.UI
{
	public partial class AlertMessageDialog : Window
	{
		#region "Constructors"

		public AlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent = default)
		{
			InitializeComponent();

			UpdateView(alertMessageHeading, alertMessageContent);

			// A zero handle, the default, leaves the window unowned. A nonzero handle becomes the
			// Win32 owner through WindowInteropHelper.
			if (parent != (IntPtr) 0)
            {
				var windowInterop = new WindowInteropHelper(this);
				windowInterop.Owner = parent;
			}			
			this.ShowDialog();
		}

		public AlertMessageDialog(string alertMessageHeading, string alertMessageContent, Window owner)
		{
			InitializeComponent();

			UpdateView(alertMessageHeading, alertMessageContent);
			this.Owner = owner;
			
			this.ShowDialog();			
		}
		#endregion

		#region "Private Methods"
		private void UpdateView(string alertMessageHeading, string alertMessageContent)
		{
			this.AlertMessageHeadingTextBlock.Text = alertMessageHeading;
			this.AlertMessageContentTextBlock.Text = alertMessageContent;
		}

		#endregion

		#region "Event Handlers"
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
