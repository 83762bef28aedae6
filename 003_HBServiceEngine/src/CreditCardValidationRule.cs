/*
 * A WPF validation rule whose Validate reports every value as valid with no error content; the
 * ErrorMessage property only stores a string.
 */
using System.Windows.Controls;
using System.Globalization;
namespace HBServiceEngine
{
    public class CreditCardValidationRule : ValidationRule
    {
        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;

            }
            set
            {
                _errorMessage = value;
            }
        }
        /// <summary>
        /// Whatever value or culture is passed, the result is valid, so any binding using this rule
        /// never fails here.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }
}
