/*
 * Base for rule-based checks of an ExpandoObject: subclasses supply the rules, and Validate
 * applies them in order.
 */
using System.Collections.Generic;
using System.Dynamic;
using FenriVex.Browser.Exceptions;

namespace FenriVex.Browser.Validators
{
    public abstract class ExpandoValidator
    {
        private List<IValidationRule> _rules;
      
        public abstract List<IValidationRule> GetValidationRules();

        /// <summary>
        /// Rebuilds the rule list on each call and stops at the first failing rule by throwing
        /// PARAM_VALIDATION_FAILED with that rule's description. So whenever it returns, it returns
        /// true.
        /// </summary>
        public bool Validate(ExpandoObject obj)
        {
            bool isValidated = true;
            IEnumerable<IValidationRule> rules = GetValidationRules();
            foreach (IValidationRule rule in rules)
            {
                isValidated = rule.Validate(obj);
                if (!isValidated)
                {
                    throw new QBBrowserException(QBBrowserException.QBBrowserErrors.PARAM_VALIDATION_FAILED, rule.getErrorDescription());
                }
            }
           
            return isValidated;
        }
    }
}
