/*
 * Code-behind for a dialog that collects a new credit card's number and cardholder name. The
 * number box accepts only digit text. When the view model's add command runs, it first raises
 * LocalValidateCreditCard, which this window answers by checking that the number and name boxes
 * have no errors and are not empty. When the view model later raises NewCreditCardAdded, the
 * window sets DialogResult to true and closes. Escape closes it without a result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HBServiceEngine
{
    /// <summary>
    /// Interaction logic for NewCreditCard.xaml
    /// </summary>
    public partial class NewCreditCard : Window
    {
        public NewCreditCard(NewCreditCardViewModel vm)
        {
            InitializeComponent();
            this.DataContext = vm;
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // These subscriptions are what make the add command work: without the local validation
            // handler the view model stops at its first check.
            vm.LocalValidateCreditCard += new EventHandler<CreditCardEventArgs>(vm_LocalValidateCreditCard);
            vm.NewCreditCardAdded += new EventHandler<CreditCardEventArgs>(vm_NewCreditCardAdded);
            txtccnumber.PreviewTextInput += new TextCompositionEventHandler(txtccnumber_PreviewTextInput);
        }

        void vm_LocalValidateCreditCard(object sender, CreditCardEventArgs e)
        {
            e.ValidationStatus=IsValid();
        }

        /// <summary>
        /// Accepts any non-empty run of digits, so pasted "4111" passes while "41-1" or a space is
        /// refused. Unlike the bank account boxes, there is no length limit.
        /// </summary>
        void txtccnumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            
            if (e.Text.Length > 0 && e.Text.All(Char.IsNumber))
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
        /// The number is checked before the name, and the check stops at the first failing box, so
        /// only that box is marked and focused.
        /// </summary>
        private bool IsValid()
        {
            Boolean isValid;
            isValid= TextBoxEmptyValidation(this.txtccnumber, "CreditCard number cannot be empty");
            if (!isValid)
            {
                return isValid;
            }

            isValid = TextBoxEmptyValidation(this.txtName, "Name cannot be empty");
            if (!isValid)
            {
                return isValid;
            }

            return true;
        }

        /// <summary>
        /// A box that already has a binding validation error fails at once with focus. Otherwise
        /// empty text gets errMsg attached to its bound Text, which must exist for MarkInvalid.
        /// </summary>
        private bool TextBoxEmptyValidation(TextBox tb, string errMsg)
        {
            if (Validation.GetHasError(tb) != true)
            {

            }
            else
            {
                Keyboard.Focus(tb);
                return false;
            }
            
            if (string.IsNullOrEmpty(tb.Text))
            {
                var bindingExpression = tb.GetBindingExpression(TextBox.TextProperty);
                var error = new ValidationError(new StringRangeValidationRule(), bindingExpression) { ErrorContent = errMsg };
                Validation.MarkInvalid(bindingExpression, error);
                Keyboard.Focus(tb);
                return false;
                
            }
            return true;
        }

        /// <summary>
        /// DialogResult is set before Close so the opener's ShowDialog returns true only on a
        /// successful add.
        /// </summary>
        void vm_NewCreditCardAdded(object sender, CreditCardEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }
    }
    
}
