/*
 * Checks configuration values by type. The one rule requires LogLevel to be present and
 * convertible to an int, and the inherited Validate throws when it is not.
 */
using FenriVex.Browser.Exceptions;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace FenriVex.Browser.Validators
{
    class ConfigValidator : ExpandoValidator
    {
        private class TypeCheckingRule<T> : IValidationRule 
        {
            private string _value;

            public TypeCheckingRule(string value)
            {
                _value = value;
            }
            public string getErrorDescription()
            {
                return "Validation failed for " + (_value ?? String.Empty);
            }

            public bool Validate(ExpandoObject obj)
            {
                //Get Param Value
                StringComparison comparer = StringComparison.OrdinalIgnoreCase;
                // Looks the key up ignoring case, so "loglevel" also matches. A missing key or a
                // null value becomes "".
                string s = (obj.FirstOrDefault((x) => string.Equals(x.Key, _value, comparer)).Value as object)?.ToString() ?? "";

                if (!string.IsNullOrEmpty(s))
                {
                    try
                    {
                        // Convert.ChangeType either returns a boxed T or throws. So "3" passes,
                        // while "3.5" or "high" throws FormatException and is reported as a
                        // failure.
                        var type = Convert.ChangeType(s, typeof(T)).GetType();
                        if (type == typeof(T))
                        {
                            return true;
                        }
                        return false;
                    }
                    catch(Exception ex)
                    {
                        return false;
                    }
                }
                else
                {
                    // Unlike MandatoryParamValidationRule, an empty or missing value always fails
                    // here.
                    return false;
                }
            }
        }

        public override List<IValidationRule> GetValidationRules()
        {
            List<IValidationRule> rules = new List<IValidationRule>()
            {
                new TypeCheckingRule<int>("LogLevel"),
            };

            return rules;
        }
    }
}
