using System.Globalization;
using System.Windows.Controls;

namespace HBServiceEngine
{
    /// <summary>
    /// Text whose length lies between MinimumLength and MaximumLength is valid. The dialogs hand it
    /// to the errors they mark on empty boxes.
    /// </summary>
    public class StringRangeValidationRule : ValidationRule
    {
        public StringRangeValidationRule()
        {
            MinimumLength = 1;
            MaximumLength = int.MaxValue;
        }

        public int MinimumLength { get; set; }

        public int MaximumLength { get; set; }

        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int length = (value as string ?? string.Empty).Length;
            if (length < MinimumLength || length > MaximumLength)
            {
                return new ValidationResult(false, ErrorMessage);
            }
            return ValidationResult.ValidResult;
        }
    }
}
