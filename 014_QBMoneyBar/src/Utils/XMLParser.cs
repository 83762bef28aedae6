using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using QBMoneyBar.Items;

namespace QBMoneyBar.Utils
{
    /// <summary>Reads the host's e-mail information XML into one EmailCInfo per customer.</summary>
    internal interface IXMLParser
    {
        Collection<EmailCInfo> Parse(string xmlStream);
    }

    /// <summary>
    /// The host's XML (EmailItemsImpl): one Customer element per customer, in the order of the
    /// customer groups, each with its Name and an EmailInfo of toaddress, fromaddress (one element
    /// per address the user may send from; the first is the default), ccaddresses, bccaddresses,
    /// salutation and altaddresses. Element names are read without case.
    /// </summary>
    internal class XMLParser : IXMLParser
    {
        public Collection<EmailCInfo> Parse(string xmlStream)
        {
            var result = new Collection<EmailCInfo>();
            if (string.IsNullOrEmpty(xmlStream))
            {
                return result;
            }
            XDocument document = XDocument.Parse(xmlStream);
            foreach (XElement customer in document.Descendants().Where(e => Is(e, "Customer")))
            {
                XElement info = customer.Elements().FirstOrDefault(e => Is(e, "EmailInfo")) ?? customer;
                List<string> fromList = info.Elements().Where(e => Is(e, "fromaddress")).Select(e => e.Value).ToList();
                var emailInfo = new EmailCInfo(Value(info, "toaddress"), fromList.FirstOrDefault() ?? string.Empty, fromList,
                                               Value(info, "ccaddresses"), Value(info, "bccaddresses"), Value(info, "salutation"),
                                               Value(info, "altaddresses"));
                emailInfo.Name = Value(customer, "Name");
                result.Add(emailInfo);
            }
            return result;
        }

        private static bool Is(XElement element, string name)
        {
            return string.Equals(element.Name.LocalName, name, StringComparison.OrdinalIgnoreCase);
        }

        private static string Value(XElement parent, string name)
        {
            XElement element = parent.Elements().FirstOrDefault(e => Is(e, name));
            return element == null ? string.Empty : element.Value;
        }
    }
}
