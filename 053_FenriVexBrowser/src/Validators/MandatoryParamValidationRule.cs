/*
 * Checks one parameter, found by key ignoring case, in one of three modes chosen by the
 * constructor: required to be non-empty, equal to a single value, or one of a list of values.
 * Comparisons ignore case.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using FenriVex.Browser.Exceptions;

namespace FenriVex.Browser.Validators
{
    class MandatoryParamValidationRule : IValidationRule
    {
        private string _paramKey;
        private string _value = null;
        private List<string> _values = null;
        /// <summary>
        /// Only the (key, canEmpty) constructor can set this to false. The value and list forms
        /// keep true and rely on the comparison to reject an empty string.
        /// </summary>
        private bool _canEmpty = true;

        public MandatoryParamValidationRule(string paramKey, bool canEmpty)
        {
            _paramKey = paramKey;
            _canEmpty = canEmpty;
        }

        public MandatoryParamValidationRule(string paramKey, string value)
        {
            _paramKey = paramKey;
            _value = value;
        }

        public MandatoryParamValidationRule(string paramKey, List<string> values)
        {
            _paramKey = paramKey;
            _values = values;
        }

        bool IValidationRule.Validate(ExpandoObject obj)
        {
            StringComparison comparer = StringComparison.OrdinalIgnoreCase;
            string s = (obj.FirstOrDefault((x) => string.Equals(x.Key, _paramKey, comparer)).Value as object)?.ToString() ?? "";

            // With canEmpty false and no value or list, any non-empty string passes, as for URL.
            if (string.IsNullOrEmpty(s) && !_canEmpty)
            {
                return false;
            }

            if (_value != null)
            {
                if (string.Equals(_value, s, StringComparison.OrdinalIgnoreCase))
                { 
                    return true;
                }

                return false;
            }

            // For the values {"MDI","MODAL","CALLOUT"}, "Callout" passes, while "" or "POPUP"
            // fails.
            if (_values != null)
            {
                if( _values.Contains(s, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
                return false;
            }
           
            return true;
        }

        public string getErrorDescription()
        {
            return "Validation failed for " + (_paramKey ?? String.Empty);
        }
    }
}
