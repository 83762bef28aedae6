using System.Dynamic;

namespace FenriVex.Browser.Validators
{
    /// <summary>
    /// Implementation needs to call QBWKMJSBridgeHandler.AddValidationRule to use this validator
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// Returns false when the object fails the rule, and getErrorDescription then explains why.
        /// </summary>
        bool Validate(ExpandoObject obj);
        string getErrorDescription();
    }
}
