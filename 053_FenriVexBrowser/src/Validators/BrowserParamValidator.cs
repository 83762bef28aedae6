/*
 * Builds the rule list for browser launch parameters. Window type and auth type must each be one
 * of a fixed set of values, the URL must be present, and for modal windows any height or width
 * given must be a positive integer. ExpandoValidator runs the list and throws on the first rule
 * that fails.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Security.AccessControl;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser.Validators
{
    class BrowserParamValidator : ExpandoValidator
    {
        private Utils.WINDOW_TYPE _windowType;
        public BrowserParamValidator(WINDOW_TYPE windowType)
        {
            _windowType = windowType;
        }

        public override List<IValidationRule> GetValidationRules()
        {
            List<IValidationRule> rules = new List<IValidationRule>();
            // Matching ignores case, so "modal" passes. An absent WINDOWTYPE is read as "" and
            // fails because "" is not in the list.
            List<string> windowtypes = new List<string>(new string[] { "MDI", "MODAL", "CALLOUT" });
            rules.Add(new MandatoryParamValidationRule(QBBrowserParam.WINDOWTYPE, windowtypes));

            rules.Add(new MandatoryParamValidationRule(QBBrowserParam.URL, false));

            List<string> authType = new List<string>(new string[] { "OII", "QBDT_OII", "PAYMENTS_OII", "NONE" });
            rules.Add(new MandatoryParamValidationRule(QBBrowserParam.AUTHTYPE, authType));

            Func<int, int, bool> lambdaComparator = (n1, n2) => n1 > n2;
            // Size limits apply only to MODAL windows; height and width are not checked for MDI or
            // CALLOUT.
            if (_windowType == WINDOW_TYPE.MODAL)
            {
                rules.Add( new ComparisionalParamValidator(QBBrowserParam.HEIGHT, "0", lambdaComparator));
                rules.Add(new ComparisionalParamValidator(QBBrowserParam.WIDTH, "0", lambdaComparator));
            }


            return rules;
        }
    }

    class ComparisionalParamValidator : IValidationRule
    {
        private string _paramKey;
        private string _value;
        private Func<int, int, bool> _lambda;

        public ComparisionalParamValidator(string paramKey, string value, Func<int, int, bool> lambda)
        {
            _paramKey = paramKey;
            _value = value;
            _lambda = lambda;
        }
        public bool Validate(ExpandoObject obj)
        {
            try
            {
                string s = Utils.ExpandoHelper.getValueFromExpandoObj(obj, _paramKey);

                // A missing size is accepted; only a supplied value is compared.
                if (string.IsNullOrEmpty(s))
                {
                    return true;
                }

                // Compares the parameter with _value through the lambda. HEIGHT "300" gives 300 >
                // 0, which is true, while "0" gives false. "abc" throws FormatException and fails
                // through the catch.
                return _lambda.Invoke(Convert.ToInt32(s), Convert.ToInt32(_value));
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public string getErrorDescription()
        {
            return "Validation failed for " + (_paramKey ?? string.Empty);
        }
    }
}
