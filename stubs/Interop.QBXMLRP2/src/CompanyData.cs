// Stand-in for the company data the host keeps in a company file, as far as the qbXML requests of the callers reach
// it: data extension definitions (DataExtDefAdd, DataExtDefQuery), data extension values (DataExtAdd, DataExtMod,
// and for the Company object CompanyQuery with OwnerID) and the company itself (CompanyQuery: its stored CompanyInfo,
// named by the company file where that holds no CompanyName). They are kept in "<company file>.qbxmlrp.xml", read for
// every request, so every processor and every process on the same file sees the same data. Responses are plain qbXML:
// one ...Rs per request, carrying its requestID, statusCode, statusSeverity and statusMessage ("Status OK" on success).
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace Interop.QBXMLRP2
{
    internal partial class CompanyData
    {
        private readonly string companyFile;
        private readonly string storeFile;
        private readonly XElement store;
        private bool changed;

        public CompanyData(string companyFile)
        {
            this.companyFile = companyFile;
            storeFile = companyFile + ".qbxmlrp.xml";
            store = File.Exists(storeFile) ? XElement.Load(storeFile) : new XElement("CompanyData");
        }

        public string ProcessRequest(string request)
        {
            XElement msgsRq;
            try
            {
                msgsRq = XElement.Parse(request).Element("QBXMLMsgsRq");
            }
            catch (XmlException ex)
            {
                throw new COMException("The request is not well-formed qbXML: " + ex.Message, RequestProcessor2.E_FAIL);
            }
            if (msgsRq == null)
            {
                throw new COMException("The request holds no QBXMLMsgsRq", RequestProcessor2.E_FAIL);
            }

            var msgsRs = new XElement("QBXMLMsgsRs");
            foreach (XElement rq in msgsRq.Elements())
            {
                XElement rs = Answer(rq);
                rs.SetAttributeValue("requestID", (string)rq.Attribute("requestID"));
                msgsRs.Add(rs);
                if ((string)rs.Attribute("statusSeverity") == "Error" && (string)msgsRq.Attribute("onError") != "continueOnError")
                {
                    break;
                }
            }
            if (changed)
            {
                store.Save(storeFile);
            }
            return "<?xml version=\"1.0\" ?>\n" + new XElement("QBXML", msgsRs);
        }

        private XElement Answer(XElement rq)
        {
            switch (rq.Name.LocalName)
            {
                case "DataExtDefAddRq": return DataExtDefAdd(rq.Element("DataExtDefAdd"));
                case "DataExtDefQueryRq": return DataExtDefQuery(rq);
                case "DataExtAddRq": return DataExtAdd(rq.Element("DataExtAdd"));
                case "DataExtModRq": return DataExtMod(rq.Element("DataExtMod"));
                case "CompanyQueryRq": return CompanyQuery(rq);
                default:
                    XElement rs = QueryLists(rq);
                    if (rs != null)
                    {
                        return rs;
                    }
                    string name = rq.Name.LocalName;
                    // Any request not handled above or by QueryLists gets an error here, where the
                    // real host would carry it out. For example, a request named FooRq is answered
                    // with FooRs, status 3 and severity Error, so without continueOnError the
                    // requests after it in the message are not answered.
                    return Rs(name.EndsWith("Rq") ? name.Substring(0, name.Length - 2) + "Rs" : name + "Rs", 3, $"The request {name} is not supported");
            }
        }

        private XElement DataExtDefAdd(XElement add)
        {
            if (Definition(add) != null)
            {
                return Rs("DataExtDefAddRs", 3100, $"The name \"{(string)add.Element("DataExtName")}\" is already in use");
            }
            var def = new XElement("DataExtDefRet", add.Elements());
            Save(def);
            return Rs("DataExtDefAddRs", 0, "Status OK", def);
        }

        private XElement DataExtDefQuery(XElement rq)
        {
            var owners = rq.Elements("OwnerID").Select(o => o.Value).ToList();
            var defs = store.Elements("DataExtDefRet").Where(d => owners.Count == 0 || owners.Contains((string)d.Element("OwnerID"))).ToList();
            return defs.Count == 0 ? Rs("DataExtDefQueryRs", 1, "A query request did not find a matching object")
                                   : Rs("DataExtDefQueryRs", 0, "Status OK", defs);
        }

        private XElement DataExtAdd(XElement add)
        {
            if (Definition(add) == null)
            {
                return Rs("DataExtAddRs", 3120, $"The data extension \"{(string)add.Element("DataExtName")}\" is not defined");
            }
            if (Record(add) != null)
            {
                return Rs("DataExtAddRs", 3100, $"The data extension \"{(string)add.Element("DataExtName")}\" already has a value");
            }
            var record = new XElement("DataExt", add.Elements());
            Save(record);
            return Rs("DataExtAddRs", 0, "Status OK", Ret(record));
        }

        private XElement DataExtMod(XElement mod)
        {
            XElement record = Record(mod);
            if (record == null)
            {
                return Rs("DataExtModRs", 3120, $"The data extension \"{(string)mod.Element("DataExtName")}\" has no value to modify");
            }
            record.SetElementValue("DataExtValue", (string)mod.Element("DataExtValue"));
            changed = true;
            return Rs("DataExtModRs", 0, "Status OK", Ret(record));
        }

        private XElement CompanyQuery(XElement rq)
        {
            var owners = rq.Elements("OwnerID").Select(o => o.Value).ToList();
            // the company's other fields (FirstMonthFiscalYear, LegalCompanyName ...) are the stored CompanyInfo ones
            var company = new XElement("CompanyRet", new XElement("CompanyName", (string)store.Elements("CompanyInfo").Elements("CompanyName").FirstOrDefault() ?? Path.GetFileNameWithoutExtension(companyFile)),
                store.Elements("CompanyInfo").Elements().Where(e => e.Name != "CompanyName"),
                store.Elements("DataExt").Where(r => (string)r.Element("OtherDataExtType") == "Company" && owners.Contains((string)r.Element("OwnerID"))).Select(Ret));
            return Rs("CompanyQueryRs", 0, "Status OK", company);
        }

        private XElement Definition(XElement e)
        {
            return store.Elements("DataExtDefRet").FirstOrDefault(d => (string)d.Element("OwnerID") == (string)e.Element("OwnerID")
                                                                    && (string)d.Element("DataExtName") == (string)e.Element("DataExtName"));
        }

        // A value is the one of its owner, name and object: every element of the add or mod but the value itself.
        private XElement Record(XElement e)
        {
            return store.Elements("DataExt").FirstOrDefault(r => Key(r) == Key(e));
        }

        private static string Key(XElement e)
        {
            return string.Concat(e.Elements().Where(x => x.Name != "DataExtValue").Select(x => x.ToString(SaveOptions.DisableFormatting)));
        }

        private XElement Ret(XElement record)
        {
            return new XElement("DataExtRet", record.Element("OwnerID"), record.Element("DataExtName"),
                Definition(record)?.Element("DataExtType"), record.Element("DataExtValue"));
        }

        private void Save(XElement e)
        {
            store.Add(e);
            changed = true;
        }

        private static XElement Rs(string name, int code, string message, params object[] content)
        {
            // This stub only ever gives severity Info (codes 0 and 1) or Error (any other code).
            // qbXML also defines the severity Warn, which this stub never produces.
            return new XElement(name, new XAttribute("statusCode", code), new XAttribute("statusSeverity", code <= 1 ? "Info" : "Error"),
                new XAttribute("statusMessage", message), content);
        }
    }
}
