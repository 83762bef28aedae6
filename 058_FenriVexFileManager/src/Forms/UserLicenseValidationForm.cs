/*
 * Collects a license number, first and last name, email with confirmation, ZIP code and a
 * three-part phone number, and checks the account when OK is clicked. ButtonOk_Click trims the
 * fields and passes them to IsValidUserDetail, which runs each format check and marks every
 * failing field through the error provider. Only when all checks pass does it join the phone parts
 * and call QBAccessController.IsValidAccount. Success sets DialogResult to OK; failure shows a
 * DisplayError dialog and leaves this form open. Any text change in any box clears every error
 * mark at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QfmController;
using QfmCommon.Utilities;
using System.Linq;
using FenriVexFileManager.Properties;
using System.Net.Mail;

namespace FenriVexFileManager.Forms
{
    public partial class UserLicenseValidationForm : Form
    {
        public UserLicenseValidationForm()
        {
            // Builds the controls and wires the TextChanged and Click handlers below; it must run
            // before any handler reads the text boxes.
            InitializeComponent();
        }

        /// <summary>
        /// Validate license number. This is not validating the actual number. Just validating the format of number. 
        /// </summary>
        /// <param name="licenseNumber">License number as string</param>
        /// <returns>True if license is in valid format</returns>
        private bool IsValidLicenseFormat(string licenseNumber)
        {
            bool licenseValidFormat = false;

            // An empty string fails here, so an all-blank license is rejected before the character
            // tests.
            if (licenseNumber.Length > 0)
            {
                // license number made of digits only
                if (licenseNumber.All(char.IsDigit))
                {
                    // char.IsDigit also accepts non-ASCII decimal digits, while the branch below
                    // allows only ASCII '0' to '9' plus '-'. For example, "123-456" fails this
                    // test but passes the next one.
                    licenseValidFormat = true;
                }
                // license number made of digits separated by dashes
                else if (licenseNumber.All(c => (c >= '0' && c <= '9') || c=='-'))
                {
                    licenseValidFormat = true;
                }
            }

            return licenseValidFormat;
        }

        /// <summary>
        /// Validates email address format
        /// </summary>
        /// <param name="emailId">Email Id as string</param>
        /// <returns>True if email is valid format</returns>
        private bool IsValidEmailFormat(string emailId)
        {
            if (emailId.Length == 0)
            {
                return false;
            }

            // IndexOf returns -1 when there is no '@' and 0 when the string starts with one, and
            // both are rejected before parsing.
            if (emailId.IndexOf("@") <= 0)
            {
                return false;
            }

            try
            {
                MailAddress emailAddress = new MailAddress(emailId);
                return emailAddress.Address == emailId;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Validates ZIP code format
        /// </summary>
        /// <param name="zipCode">ZIP code</param>
        /// <returns>True is ZIP is valid format</returns>
        private bool IsValidZipCode(string zipCode)
        {
            if (zipCode.Length == 0)
            {
                return false;
            }

            // Only exactly five digits pass: "12345" is accepted, while "1234" and "12345-6789"
            // are rejected.
            if ((zipCode.Length == 5) && zipCode.All(char.IsDigit))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates phone numbers. Segments 1 and 2 must have 3 digits, segment 3 must have 4 digits.
        /// </summary>
        /// <param name="phonePart1">Phone number first 3 digits</param>
        /// <param name="phonePart2">Phone number second 3 digits</param>
        /// <param name="phonePart3">Phone number third 4 digits</param>
        /// <returns>True if all three segments are valid</returns>
        private bool IsValidPhoneNumber(string phonePart1, string phonePart2, string phonePart3)
        {
            if (phonePart1.Length == 0 || phonePart2.Length == 0 || phonePart3.Length == 0)
            {
                return false;
            }

            // Each part must have exactly the stated length and hold only digits. For example,
            // "555", "123" and "4567" pass, while "55", "123" and "4567" fail on the first part's
            // length.
            if (phonePart1.Length == 3 && phonePart2.Length == 3 && phonePart3.Length == 4 && phonePart1.All(char.IsDigit) && phonePart2.All(char.IsDigit) && phonePart3.All(char.IsDigit))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates user input. Checks all input parameters
        /// </summary>
        private bool IsValidUserDetail(
                                string firstName, 
                                string lastName, 
                                string license, 
                                string emailId, 
                                string confirmEmailId, 
                                string zipCode, 
                                string phonenumber1, 
                                string phonenumber2, 
                                string phonenumber3)
        {
            // No check returns early. Every field is tested so that all bad fields get flagged in
            // one pass, and the result is false if any check failed.
            bool validInput = true;

            // Validations
            if (firstName.Length == 0) 
            {
                UserAccountValidationErrorProvider.SetError(FirstNameTextBox, MessageResource.InvalidFirstName);
                validInput = false;
            }

            if (lastName.Length == 0)
            {
                UserAccountValidationErrorProvider.SetError(LastNameTextBox, MessageResource.InvalidLastName);
                validInput = false;
            }

            if (!IsValidLicenseFormat(license))
            {
                UserAccountValidationErrorProvider.SetError(LicenseTextBox, MessageResource.InvalidLicense);
                validInput = false;
            }

            if (!IsValidEmailFormat(emailId))
            {
                UserAccountValidationErrorProvider.SetError(EmailTextBox, MessageResource.InvalidEmailID);
                validInput = false;
            }

            if (emailId != confirmEmailId)
            {
                UserAccountValidationErrorProvider.SetError(ConfirmEmailTextBox, MessageResource.EmailIDNotMatching);
                validInput = false;
            }

            if (!IsValidZipCode(zipCode))
            {
                UserAccountValidationErrorProvider.SetError(ZipCodeTextBox, MessageResource.InvalidZipCode);
                validInput = false;
            }

            if (!IsValidPhoneNumber(phonenumber1, phonenumber2, phonenumber3))
            {
                // The error for any bad phone part is attached to PhoneTextBox3 only.
                UserAccountValidationErrorProvider.SetError(PhoneTextBox3, MessageResource.InvalidPhoneNumber);
                validInput = false;
            }

            return validInput;
        }

        /// <summary>
        /// This handler does nothing. Closing comes from the designer, which sets this button's
        /// DialogResult to Cancel and makes it the form's CancelButton.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called when OK button clicked. Validates all the inputs first and then calls back end API to validate the account.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Each field is trimmed, so surrounding spaces don't fail the length and format
            // checks.
            string licenseNumber = !string.IsNullOrEmpty(LicenseTextBox.Text) ? LicenseTextBox.Text.Trim() : string.Empty;
            string firstName = !string.IsNullOrEmpty(FirstNameTextBox.Text) ? FirstNameTextBox.Text.Trim() : string.Empty;
            string lastName = !string.IsNullOrEmpty(LastNameTextBox.Text) ? LastNameTextBox.Text.Trim() : string.Empty;
            string email = !string.IsNullOrEmpty(EmailTextBox.Text) ? EmailTextBox.Text.Trim() : string.Empty;
            string confirmEmail = !string.IsNullOrEmpty(ConfirmEmailTextBox.Text) ? ConfirmEmailTextBox.Text.Trim() : string.Empty;
            string zipCode = !string.IsNullOrEmpty(ZipCodeTextBox.Text) ? ZipCodeTextBox.Text.Trim() : string.Empty;
            string phoneNumber = string.Empty;

            // Check user input
            if (IsValidUserDetail(firstName, lastName, licenseNumber, email, confirmEmail, zipCode, PhoneTextBox1.Text.ToString(), PhoneTextBox2.Text.ToString(), PhoneTextBox3.Text.ToString()))
            {
                // After validation the parts are exactly 3, 3 and 4 digits. For example, "555",
                // "123" and "4567" give "5551234567".
                phoneNumber = PhoneTextBox1.Text.ToString() + PhoneTextBox2.Text.ToString() + PhoneTextBox3.Text.ToString();

                if (QfmController.QBAccessController.IsValidAccount(firstName, lastName, email, zipCode, phoneNumber, licenseNumber))
                {
                    // When the form is shown modally, setting DialogResult closes it and returns
                    // OK to the caller.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // DialogResult is not set, so this form stays open after the error dialog
                    // closes and the user can correct the entries.
                    DisplayError displayError = new DisplayError();
                    displayError.ShowDialog();
                }
            }

            return;
        }

        private void LicenseTextBox_TextChanged(object sender, EventArgs e)
        {
            // Clear removes the error marks from all controls, not just this box, so editing any
            // field wipes every marker until the next OK click.
            UserAccountValidationErrorProvider.Clear();
        }

        private void FirstNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void LastNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void EmailTextBox_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void ConfirmEmailTextBox_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void ZipCodeTextBox_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void PhoneTextBox3_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void PhoneTextBox2_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }

        private void PhoneTextBox1_TextChanged(object sender, EventArgs e)
        {
            UserAccountValidationErrorProvider.Clear();
        }
    }
}
