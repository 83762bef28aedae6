/*
 * Shows an error in a modal window. Each constructor fills the subject and message text blocks,
 * either with plain text or with a mix of text and hyperlinks, optionally sets an owner, and then
 * calls ShowDialog. Constructing the window therefore blocks until OK or the window frame closes
 * it. Clicking a hyperlink hands its URI to Process.Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// Interaction logic for ErrorMessageDialog.xaml
    /// </summary>
    public partial class ErrorMessageDialog : Window
    {
        /// <summary>
        /// InitializeComponent must run first so the named text blocks exist. A zero handle, the
        /// default for the IntPtr parameters, leaves the window without an owner.
        /// </summary>
        private void InitializeErrorMessageDialog(IntPtr parent)
        {
            InitializeComponent();
            if (parent != (IntPtr)0)
            {
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this) { Owner = parent };
            }
        }

        public ErrorMessageDialog(string errorMessage, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateErrorMessage(errorMessage);
            ShowDialog();
        }

        /// <summary>
        /// Overload for callers that own the dialog through a WPF Window rather than a native
        /// handle.
        /// </summary>
        public ErrorMessageDialog(string errorMessage, Window owner)
        {
            InitializeComponent();
            Owner = owner;
            GenerateErrorMessage(errorMessage);
            ShowDialog();
        }

        public ErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateTitleErrorMessage(errorTitleMessage);
            GenerateErrorMessage(errorMessage);
            ShowDialog();
        }

        public ErrorMessageDialog(List<HyperlinkedText> errorMessageParts, IntPtr parent = new IntPtr())
        {
            InitializeErrorMessageDialog(parent);
            GenerateErrorMessageWithHyperlinks(errorMessageParts);
            ShowDialog();
        }

        /// <summary>
        /// Adds inlines in list order. A part with a Link becomes a clickable Hyperlink around its
        /// Text, and any other part is added as plain text. new Uri throws UriFormatException for a
        /// relative or malformed Link, and that exception leaves the constructor before the dialog
        /// is shown.
        /// </summary>
        private void GenerateErrorMessageWithHyperlinks(List<HyperlinkedText> errorMessageParts)
        {
            foreach (var textPart in errorMessageParts)
            {
                // Check whether there are any hyperlinks
                if (textPart.Link != null)
                {
                    Hyperlink newLink = new Hyperlink
                    {
                        NavigateUri = new Uri(textPart.Link)
                    };

                    newLink.Inlines.Add(textPart.Text);

                    newLink.RequestNavigate += Hyperlink_RequestNavigate;

                    ErrorMessageTextBlock.Inlines.Add(newLink);
                }
                else
                {
                    ErrorMessageTextBlock.Inlines.Add(textPart.Text);
                }
            }
        }

        // Navigate to given link
        private static void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // URIs that are null or blank are ignored; any other URI string goes to Process.Start.
            if (e != null && e.Uri != null && !String.IsNullOrWhiteSpace(e.Uri.ToString()))
            {
                Process.Start(e.Uri.ToString());
            }
        }

        private void GenerateTitleErrorMessage(string errorTitleMessage)
        {
            ErrorMessageSubjectTB.Text = errorTitleMessage;
        }

        private void GenerateErrorMessage(string errorMessage)
        {
            ErrorMessageTextBlock.Text = errorMessage;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
