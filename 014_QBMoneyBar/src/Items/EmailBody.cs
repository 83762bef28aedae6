/*
 * Builds the default consolidated email body by formatting the DefConsolidateEmailBody resource
 * string with the customer name, company name and company website as arguments 0, 1 and 2. The
 * constructor copies these values once, and Body formats them again on each read.
 */
using System;
using QBMoneyBar.Model;
using QBMoneyBar.Resources;

namespace QBMoneyBar.Items
{
    sealed class EmailBody : EmailBodyBase
    {
        public EmailBody(EmailCModelXml model, string customerName)
        {
            CustomerName = customerName;
            CompanyName = model.CompanyNameForEmail;
            CompanyWebsite = model.CompanyWebsite;
        }

        public string Body
        {
            get
            {
                return String.Format(StringResources.ResourceManager.GetString("DefConsolidateEmailBody"), CustomerName, CompanyName, CompanyWebsite);
            }
        }

        private string CompanyName { get; set; }

        private string CompanyWebsite { get; set; }

        private string CustomerName { get; set; }
    }
}
