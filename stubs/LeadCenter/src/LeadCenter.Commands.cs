// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The convert-to-customer command's arguments: the lead, and what the host answers.
using System;
using LeadCenter.Model;

namespace LeadCenter.Commands
{
    public class ConvertCustomerCommandEventArgs : EventArgs
    {
        public ConvertCustomerCommandEventArgs(ConvertedLeadModel convertedLead)
        {
            ConvertedLead = convertedLead;
        }

        /// <summary>The lead the host makes a customer of.</summary>
        public ConvertedLeadModel ConvertedLead { get; }

        /// <summary>Set by the host: the new customer's record number.</summary>
        public int CustomerRecNum { get; set; }

        /// <summary>Set by the host: 0 when the customer was made, else why not.</summary>
        public int ErrorType { get; set; }

        /// <summary>Set by the host: the detail of the error (e.g. the name that is taken).</summary>
        public string ErrorParam { get; set; }
    }
}
