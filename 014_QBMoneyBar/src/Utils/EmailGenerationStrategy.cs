namespace QBMoneyBar.Utils
{
    using QBMoneyBar.Items;
    using QBMoneyBar.Model;

    abstract class XMLGeneratorForCustomerEmailBase
    {
        /// <summary>
        /// This returns null when the customer's group has no transactions to send, and throws when
        /// no group exists for the record number. Callers must handle both.
        /// </summary>
        public string Process(int customerRecordNumber)
        {
            EmailGroup customerGroup = GetCustomerGroup(customerRecordNumber);
            if (customerGroup != null)
            {
                string xmlPayload = null;
                // XML is generated only for a group with at least one transaction marked to send.
                if (TransactionsToSend(customerGroup))
                {
                    xmlPayload = GenerateXML(customerGroup);
                }
                return xmlPayload;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("customerRecordNumber in QBMoneyBarEmailCViewModel::XmlForTransactionsToBeEmailed");
            }
        }

        protected abstract EmailGroup GetCustomerGroup(int customerRecordNumber);

        protected abstract bool TransactionsToSend(EmailGroup emailGroup);

        protected abstract string GenerateXML(EmailGroup emailGroup);
    }

    /// <summary>
    /// A class that facilitates generation of XML for each Customer to 
    /// be sent to QB for sending out consolidated email.
    /// </summary>
    class XMLGeneratorForCustomerEmail : XMLGeneratorForCustomerEmailBase
    {
        // Ctor
        public XMLGeneratorForCustomerEmail(EmailCModelXml model)
        {
            this.Model = model;
        }

        /// <summary>
        /// Generates Email Group for a particular Customer.
        /// </summary>
        /// <param name="CustomerRecordNumber">Customer recod no of the customer to be retrieved in the form.</param>
        /// <returns>A-Email group Item.</returns>
        protected override EmailGroup GetCustomerGroup(int customerRecordNumber)
        {
            return Model.GetEmailGroupForCustomer(customerRecordNumber);
        }

        protected override bool TransactionsToSend(EmailGroup emailGroup)
        {
            // Any non-zero count qualifies the group for sending.
            return emailGroup.TransactionsToSend != 0;
        }

        protected override string GenerateXML(EmailGroup emailGroup)
        {
            // Create XMLCreator Helper to actually create the XML that is to be passed.
            XMLCreator xmlCreator = new XMLCreator();

            // Create Common Xml Nodes .
            xmlCreator.CreateEmailInformationNode(
                                        xmlCreator.CreateCustomerNode(@"QBEmailInfoCollection"), emailGroup);

            return xmlCreator.ToString();
        }

        private EmailCModelXml Model { get; set; }
    }

}
