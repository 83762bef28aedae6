/*
 * Code-behind for a dialog that collects a bank account's routing number, account number and bank
 * name. Typing into the two number boxes is filtered to single digits up to a fixed length. When
 * the view model's add command runs, it raises ValidateECheck, and this window answers with a
 * check of the three text boxes. When the view model then raises NewECheckAdded, the window sets
 * DialogResult to true and closes. Escape closes the window without setting DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HBServiceEngine
{
    /// <summary>
    /// Interaction logic for NewBankAccount.xaml
    /// </summary>
    public partial class NewBankAccount : Window
    {
        /// <summary>
        /// The view model must be the same instance whose AddNewECheckCommand is bound in the XAML,
        /// because the window's validation and close logic run only through its events.
        /// </summary>
        public NewBankAccount(NewBankAccountViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            txtRoutingNumber.PreviewTextInput += new TextCompositionEventHandler(txtRoutingNumber_PreviewTextInput);
            txtAccountNumber.PreviewTextInput += new TextCompositionEventHandler(txtAccountNumber_PreviewTextInput);
            viewModel.ValidateECheck += new EventHandler<ECheckEventArgs>(viewModel_ValidateECheck);
            viewModel.NewECheckAdded += new EventHandler<ECheckEventArgs>(viewModel_NewECheckAdded);
        }

        void viewModel_NewECheckAdded(object sender, ECheckEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        void viewModel_ValidateECheck(object sender, ECheckEventArgs e)
        {
            e.ValidationStatus = IsValid(this);
        }

        /// <summary>
        /// The boxes are checked in a fixed order (routing, account, bank name), and the check
        /// stops at the first failure, so only that one box is marked and focused.
        /// </summary>
        private bool IsValid(DependencyObject node)
        {
            Boolean isValid;
            isValid= TextBoxEmptyValidation(this.txtRoutingNumber, "Routing number cannot be empty");
            if (!isValid)
            {
                return isValid;
            }

            isValid= TextBoxEmptyValidation(this.txtAccountNumber, "Account number cannot be empty");
            if (!isValid)
            {
                return isValid;
            }

            isValid= TextBoxEmptyValidation(this.txtBankName, "Bank name cannot be empty");
            if (!isValid)
            {
                return isValid;
            }
            return true;
        }

        /// <summary>
        /// Input is refused once the box already holds 12 characters; otherwise only a single digit
        /// per event passes. For example, with 11 digits one more digit is accepted, then every
        /// later keystroke is refused, even one that would replace selected text.
        /// </summary>
        void txtAccountNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (txtAccountNumber.Text.Length >= 12)
            {
                e.Handled = true;
            }
            else if (e.Text.Length == 1 && Char.IsNumber(e.Text[0]))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true; 
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// The same filter as the account number box, but capped at 9 characters: with "12345678"
        /// one more digit is accepted, giving nine, and all further input is refused.
        /// </summary>
        void txtRoutingNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (txtRoutingNumber.Text.Length >= 9)
            {
                e.Handled = true;
            }
            else if (e.Text.Length == 1 && Char.IsNumber(e.Text[0]))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true; 
            }
            base.OnPreviewTextInput(e);

        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

        /// <summary>
        /// Returns false and focuses the box if it already has a validation error or if its text is
        /// empty; otherwise it returns true.
        /// </summary>
        private bool TextBoxEmptyValidation(TextBox tb, string errMsg)
        {
            // An existing error from the binding's own rules wins, so the emptiness check and its
            // message are skipped for that box.
            if (Validation.GetHasError(tb)!=true)
            {

            }
            else
            {
                Keyboard.Focus(tb);
                return false;
            }
            

            if (string.IsNullOrEmpty(tb.Text))
            {
                // The Text property must be data-bound; the binding expression is what MarkInvalid
                // attaches the error to, so the message shows through the normal validation
                // template.
                var bindingExpression = tb.GetBindingExpression(TextBox.TextProperty);
                var error = new ValidationError(new StringRangeValidationRule(), bindingExpression) { ErrorContent = errMsg };
                Validation.MarkInvalid(bindingExpression, error);
                Keyboard.Focus(tb);
                return false;

            }
            return true;
        }
      
    }
}
