// Stand-in for the data behind the EIS account and commerce services: what EISServiceStandIn answers from, read from
// an XML file (see stubs/README.md).
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using EISIntegration.AccountInterfaceServiceRef;
using EISIntegration.CommerceInterfaceServiceRef;

namespace EISServices
{
    public class EISServiceData
    {
        [XmlElement("Account")]
        public List<AccountEntry> Accounts { get; set; } = new List<AccountEntry>();

        [XmlElement("BillingProfiles")]
        public List<BillingProfileEntry> BillingProfiles { get; set; } = new List<BillingProfileEntry>();

        [XmlElement("Item")]
        public List<ItemEntry> Items { get; set; } = new List<ItemEntry>();

        public static EISServiceData Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (EISServiceData)new XmlSerializer(typeof(EISServiceData)).Deserialize(stream);
            }
        }
    }

    /// <summary>A customer account, the users (space separated) who see it, and the company (licence, realm) it pays for.</summary>
    public class AccountEntry
    {
        [XmlAttribute("users")]
        public string Users { get; set; }
        [XmlAttribute("licenseNumber")]
        public string LicenseNumber { get; set; }
        [XmlAttribute("realmId")]
        public string RealmId { get; set; }
        public CustomerAccount CustomerAccount { get; set; }
    }

    /// <summary>The billing profiles of one product account.</summary>
    public class BillingProfileEntry
    {
        [XmlAttribute("productAccount")]
        public string ProductAccount { get; set; }
        [XmlElement("BillingProfile")]
        public List<BillingProfile> Profiles { get; set; } = new List<BillingProfile>();
    }

    /// <summary>Price list: unit price and unit discount, tax rate and type.</summary>
    public class ItemEntry
    {
        [XmlAttribute("code")]
        public string Code { get; set; }
        [XmlAttribute("price")]
        public decimal Price { get; set; }
        [XmlAttribute("discount")]
        public decimal Discount { get; set; }
        [XmlAttribute("taxRate")]
        public decimal TaxRate { get; set; }
        [XmlAttribute("taxType")]
        public string TaxType { get; set; }
    }
}
