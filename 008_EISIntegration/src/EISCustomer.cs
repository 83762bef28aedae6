/*
 * Plain data classes for a customer account. A customer holds business info, a primary contact and
 * a list of billing profiles, and the business info holds three addresses. Every nested object and
 * the list are created along with their owner and have no setter, so callers fill them in place
 * rather than replacing them, and never find them null.
 */
using System.Collections.Generic;

namespace EISIntegration
{
    /// <summary>
    /// Customer account data handed to the presentation layer: business info, primary contact and billing profiles
    /// </summary>
    public class EISCustomer
    {
        public EISBusinessInfo BusinessInfo { get; } = new EISBusinessInfo();

        /// <summary>
        /// The account's primary contact
        /// </summary>
        public EISContactInfo CustAccount { get; } = new EISContactInfo();

        /// <summary>
        /// Starts empty; billing profiles are added to this one list, which cannot be swapped for
        /// another.
        /// </summary>
        public List<EISCustBillingProfile> BillingProfileList { get; } = new List<EISCustBillingProfile>();
    }

    /// <summary>
    /// Business account information (Bill-To, Ship-To and primary address)
    /// </summary>
    public class EISBusinessInfo
    {
        public string CAN { get; set; }
        public string CACI { get; set; }
        public string BusinessName { get; set; }
        public string MainPhoneNumber { get; set; }
        public string MainFaxNumber { get; set; }
        public EISAddress BillingAddress { get; } = new EISAddress();
        public EISAddress ShippingAddress { get; } = new EISAddress();
        public EISAddress PrimaryAddress { get; } = new EISAddress();
    }

    /// <summary>
    /// One shape for the billing, shipping and primary addresses of EISBusinessInfo and for a
    /// billing profile's address.
    /// </summary>
    public class EISAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string StateOrProvince { get; set; }
    }

    /// <summary>
    /// Customer account contact
    /// </summary>
    public class EISContactInfo
    {
        public string CACI { get; set; }
        public bool Primary { get; set; }
        public string[] Roles { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string HomeNumber { get; set; }
        public string WorkNumber { get; set; }
        public string AlternateNumber { get; set; }
        public string FaxNumber { get; set; }
        public string MobileNumber { get; set; }
        public string PrimaryEmailAddress { get; set; }
        public string SecondaryEmailAddress { get; set; }
        /// <summary>
        /// Only this flag is kept; the contact's status value itself has no field in this class.
        /// </summary>
        public bool StatusSpecified { get; set; }
    }
}
