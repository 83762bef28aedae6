/*
 * Collects a customer's name, email, phone and case identifier, checks them, and hands them to the
 * wizard's controller for upload. The first- and last-name boxes show grey "First" and "Last"
 * placeholders. TextChanged keeps a static flag for each box saying whether real text is present,
 * and the key, mouse and touch handlers read that flag to clear the placeholder before input or
 * restore it when the box is left empty. The Send handler runs the validator, which stops at the
 * first bad field, shows a message and selects that field's text. Only when every check passes is
 * a CustomerData built from the trimmed values and sent to the controller.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using Color = System.Windows.Media.Color;
using Brush = System.Windows.Media.Brush;
using String = System.String;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Brushes = System.Windows.Media.Brushes;
using System.Windows;
using Utilities;
using System.Windows.Navigation;

namespace QBFD
{
    public partial class CustomerInfo : System.Windows.Navigation.PageFunction<WizardResult>
    {
        /// <summary>
        /// Static, so the flag is shared by every CustomerInfo instance and keeps its value between
        /// pages; it is true only while the box holds text other than its placeholder.
        /// </summary>
        private static bool FirstNameEntered;
        private static bool LastNameEntered;

        public MainFileDrWnd NavObj { get; set; }

        /// <summary>
        /// The WizardData becomes the DataContext, which the button handlers cast back to reach the
        /// controller.
        /// </summary>
        public CustomerInfo(ref WizardData data)
        {
            this.InitializeComponent();
            this.DataContext = data;

        }


        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Ends this page function with Finished, so the calling page gets its Return callback.
            this.OnReturn(new ReturnEventArgs<WizardResult>(WizardResult.Finished));
        }

        /// <summary>
        /// Checks fields in a fixed order and reports only the first failure; a placeholder counts
        /// as empty, and the phone check looks only at trimmed length, so "555 123 4567" (12
        /// characters) fails while any 10 characters pass.
        /// </summary>
        private bool ValidateCustomerInfo()
        {

            bool validInfo = true;

            if (FirstName.Text.Trim().CompareTo("") == 0 || FirstName.Text.Equals("First"))
            {
                validInfo = false;
                CustInfoErrMsg.Content = "Please enter your first name.";
                // Selecting the whole text lets the user's next keystroke replace it.
                FirstName.Select(0, FirstName.Text.Length);

            }
            else if (LastName.Text.Trim().CompareTo("") == 0 || LastName.Text.Equals("Last"))
            {
                validInfo = false;
                CustInfoErrMsg.Content = "Please enter your last name.";
                LastName.Select(0, LastName.Text.Length);

            }
            else if (EmailID.Text.Trim().CompareTo("") == 0)
            {
                validInfo = false;
                CustInfoErrMsg.Content = "Please enter your email address.";
                EmailID.Select(0, EmailID.Text.Length);

            }
            else if (!Utilities.Util.IsValidEmailAddress(EmailID.Text.Trim()))
            {
                validInfo = false;
                CustInfoErrMsg.Content = "Email address entered is not in a valid format.";
                EmailID.Select(0, EmailID.Text.Length);

            }
            else if (PhoneNumber.Text.Trim().Length != 10)
            {
                validInfo = false;
                CustInfoErrMsg.Content = "Please enter your 10 digit phone number.";
                PhoneNumber.Select(0, PhoneNumber.Text.Length);

            }

            return validInfo;

        }
        private void SendFileBtn_Click(object sender, RoutedEventArgs e)
        {

            WizardData data = (WizardData)this.DataContext;

            // The && short-circuits, so validation and its error messages run only while the
            // controller is on the customer-information screen.
            if (data.m_controller.CurrentScreen == Screen.CustomerInformation && this.ValidateCustomerInfo())
            {
                Utilities.CustomerData custData = new Utilities.CustomerData();
                custData.FirstName = this.FirstName.Text.Trim();
                custData.LastName = this.LastName.Text.Trim();
                custData.PhoneNumber = this.PhoneNumber.Text.Trim();
                custData.EmailID = this.EmailID.Text.Trim();
                // The case ID is not validated and may be empty.
                custData.CaseID = this.CaseID.Text.Trim();
                data.m_controller.NotifyUserAction(UserAction.UploadCustInfo, custData);
            }
        }


        /// <summary>
        /// Touch counterpart of MouseLeave: puts the placeholder back when no name was entered.
        /// </summary>
        private void FirstName_Leave(object sender, TouchEventArgs e)
        {
            if (!FirstNameEntered)
            {
                FirstName.Text = "First";
                FirstName.Foreground = System.Windows.SystemColors.ControlBrush;
            }
        }

        private void LastName_Leave(object sender, TouchEventArgs e)
        {
            if (!LastNameEntered)
            {
                LastName.Text = "Last";
                LastName.Foreground = System.Windows.SystemColors.ControlDarkBrush;
            }
        }


        /// <summary>
        /// When the box is emptied, say by deleting its last letter, the flag is false, so the
        /// placeholder is written and then, since it matches "First", cleared at once; the box ends
        /// empty in the normal text colour.
        /// </summary>
        private void FirstName_KeyUp(object sender, KeyEventArgs e)
        {
            if (!FirstNameEntered)
            {
                FirstName.Text = "First";
                FirstName.Foreground = System.Windows.SystemColors.ControlDarkBrush;

            }
            if (FirstName.Text == "First")
            {
                FirstName.Clear();
                FirstName.Foreground = System.Windows.SystemColors.WindowTextBrush;
            }
        }


        /// <summary>
        /// Runs before the key's character is inserted, so clearing here keeps the typed letter
        /// from being appended to "First".
        /// </summary>
        private void FirstName_KeyDown(object sender, KeyEventArgs e)
        {
            if (!FirstNameEntered || FirstName.Text == "First")
            {
                FirstName.Clear();
                FirstName.Foreground = System.Windows.SystemColors.WindowTextBrush;

            }
        }

        private void FirstName_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!FirstNameEntered)
            {
                FirstName.Text = "First";
                FirstName.Foreground = System.Windows.SystemColors.ControlDarkBrush;

            }
        }

        /// <summary>
        /// Writing the placeholder from the other handlers also raises this event, which keeps the
        /// flag false in that case.
        /// </summary>
        private void FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (FirstName.Text.Length == 0 || FirstName.Text == "First")
            {
                FirstNameEntered = false;
            }

            else
            {
                FirstNameEntered = true;
            }
        }

        private void LastName_KeyUp(object sender, KeyEventArgs e)
        {
            if (!LastNameEntered)
            {
                LastName.Text = "Last";
                LastName.Foreground = System.Windows.SystemColors.ControlDarkBrush;

            }
            if (LastName.Text == "Last")
            {
                LastName.Clear();
                LastName.Foreground = System.Windows.SystemColors.WindowTextBrush;
            }
        }


        private void LastName_KeyDown(object sender, KeyEventArgs e)
        {
            if (!LastNameEntered || LastName.Text == "Last")
            {
                LastName.Clear();
                LastName.Foreground = System.Windows.SystemColors.WindowTextBrush;

            }
        }

        private void LastName_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!LastNameEntered)
            {
                LastName.Text = "Last";
                LastName.Foreground = System.Windows.SystemColors.ControlDarkBrush;

            }
        }

        private void LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (LastName.Text.Length == 0 || LastName.Text == "Last")
            {
                LastNameEntered = false;
            }

            else
            {
                LastNameEntered = true;
            }
        }

        /// <summary>
        /// Clicking into a box that shows its placeholder empties it and switches to the normal
        /// text brush.
        /// </summary>
        private void LastName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!LastNameEntered || LastName.Text == "Last")
            {
                LastName.Clear();
                LastName.Foreground = System.Windows.SystemColors.WindowTextBrush;

            }
        }

        private void FirstName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!FirstNameEntered || FirstName.Text == "First")
            {
                FirstName.Clear();
                FirstName.Foreground = System.Windows.SystemColors.WindowTextBrush;

            }
        }

        /// <summary>
        /// Marking the input handled cancels all of it if any character is not a digit, so input
        /// "12a" is rejected entirely, not just the "a".
        /// </summary>
        private void UnitID_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string strInput = e.Text;

            for (int i = 0; i < strInput.Length; i++)
            {
                if (!char.IsDigit(strInput[i]))
                {
                    e.Handled = true;
                    return;
                }
            }

        }

    }

}
