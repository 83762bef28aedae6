/*
 * Formats the DefConsolidateEmailSubject resource string with the company name as argument 0.
 */
using System;
using QBMoneyBar.Model;
using QBMoneyBar.Resources;

namespace QBMoneyBar.Items
{
    sealed class EmailSubject : EmailSubjectBase
    {
        public EmailSubject(EmailCModelXml model)
        {
            CompanyName = model.CompanyNameForEmail;
        }

        /// <summary>
        /// Static, so all instances share the name last assigned by any constructor, and Subject
        /// reads that shared value.
        /// </summary>
        private static string CompanyName { get; set; }


        public string Subject
        {
            get
            {
                return String.Format(StringResources.ResourceManager.GetString("DefConsolidateEmailSubject"), CompanyName);
            }
        }
    }
}
