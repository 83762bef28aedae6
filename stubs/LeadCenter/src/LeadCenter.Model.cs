// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The converted lead is data the host reads through the bridge; the repository
// keeps the open company's leads, converted leads and customer contacts in memory (the lead store is not here).
using System;
using System.Collections.Generic;
using LeadCenter.Interfaces;
using LeadCenter.ViewModel;

namespace LeadCenter.Model
{
    /// <summary>A lead being converted to a customer: the fields the host copies into the new customer.</summary>
    public class ConvertedLeadModel
    {
        public int LeadId { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string AltPhone { get; set; }
        public string Fax { get; set; }
        public string HomeFax { get; set; }
        public string Email { get; set; }
        public string MiddleName { get; set; }
        public string Salutation { get; set; }
        public string LastName { get; set; }
        public string Contact { get; set; }
        public string AltContact { get; set; }
        public string Mobile { get; set; }
        public string Website { get; set; }
        public string TwitterID { get; set; }
        public string FaceBook { get; set; }
        public string LinkedIn { get; set; }
        public string SkypeID { get; set; }
        public string CCEmail { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public string Other3 { get; set; }
        public string AddrLine1 { get; set; }
        public string AddrLine2 { get; set; }
        public string AddrLine3 { get; set; }
        public string AddrLine4 { get; set; }
        public string AddrLine5 { get; set; }
        public string City { get; set; }
        public List<string> Notes { get; } = new List<string>();
    }

    /// <summary>The open company file's lead data.</summary>
    public class LeadRepository
    {
        private static readonly LeadRepository instance = new LeadRepository();

        public static LeadRepository Instance
        {
            get { return instance; }
        }

        public bool IsCoFileOpen { get; private set; }

        /// <summary>The company's leads.</summary>
        public List<LeadItem> Leads { get; } = new List<LeadItem>();

        /// <summary>Converted leads: customer record number to the lead id it came from.</summary>
        public Dictionary<int, int> ConvertedLeads { get; } = new Dictionary<int, int>();

        /// <summary>The additional contacts of each customer, by customer record number.</summary>
        public Dictionary<int, List<string>> CustomerContacts { get; } = new Dictionary<int, List<string>>();

        public void CoFileOpened()
        {
            IsCoFileOpen = true;
        }

        /// <summary>The company file closed: its lead data goes with it.</summary>
        public static void CoFileClosed()
        {
            instance.IsCoFileOpen = false;
            instance.Leads.Clear();
            instance.ConvertedLeads.Clear();
            instance.CustomerContacts.Clear();
        }
    }

    /// <summary>The lead requests the host makes, on the repository's data.</summary>
    public class LeadRequest : ILeadRequest
    {
        private readonly LeadRepository repository;

        public LeadRequest(LeadRepository repository)
        {
            this.repository = repository;
        }

        public bool RefreshMoreContacts(int recNum, ref object statusData)
        {
            List<string> contacts;
            repository.CustomerContacts.TryGetValue(recNum, out contacts);
            statusData = contacts;
            return repository.IsCoFileOpen;
        }

        public void AddContact(string firstName, string lastName, int recNum, bool primaryContact)
        {
            List<string> contacts;
            if (!repository.CustomerContacts.TryGetValue(recNum, out contacts))
            {
                contacts = new List<string>();
                repository.CustomerContacts[recNum] = contacts;
            }
            string name = (firstName + " " + lastName).Trim();
            // The primary contact comes first.
            if (primaryContact)
            {
                contacts.Insert(0, name);
            }
            else
            {
                contacts.Add(name);
            }
        }

        public void DeleteCustomerContact(int recNum, string selectedContact)
        {
            List<string> contacts;
            if (repository.CustomerContacts.TryGetValue(recNum, out contacts))
            {
                contacts.Remove(selectedContact);
            }
        }

        /// <summary>The customer goes back to being a lead: its conversion is forgotten.</summary>
        public void UnConvertLead(int recNum)
        {
            repository.ConvertedLeads.Remove(recNum);
        }

        public int GetNumberOfLeads()
        {
            return repository.Leads.Count;
        }

        /// <summary>True when every converted customer points at a lead the company has.</summary>
        public bool VerifyLeadData()
        {
            foreach (int leadId in repository.ConvertedLeads.Values)
            {
                if (!repository.Leads.Exists(l => l.LeadId == leadId))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Drops the conversions whose lead is gone.</summary>
        public bool RebuildLeadData()
        {
            var stale = new List<int>();
            foreach (KeyValuePair<int, int> pair in repository.ConvertedLeads)
            {
                if (!repository.Leads.Exists(l => l.LeadId == pair.Value))
                {
                    stale.Add(pair.Key);
                }
            }
            foreach (int customerRecNum in stale)
            {
                repository.ConvertedLeads.Remove(customerRecNum);
            }
            return true;
        }

        /// <summary>The id of the lead the customer was converted from, 0 when it was not converted from a lead.</summary>
        public int GetConvertedCustomerLeadID(int customerRecNum)
        {
            int leadId;
            return repository.ConvertedLeads.TryGetValue(customerRecNum, out leadId) ? leadId : 0;
        }
    }

    public static class LeadCenterFactory
    {
        private static readonly ILeadRequest leadRequest = new LeadRequest(LeadRepository.Instance);

        public static ILeadRequest GetLeadRequest()
        {
            return leadRequest;
        }
    }
}
