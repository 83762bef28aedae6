// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.Interfaces): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The lead requests the bridge makes (implemented by LeadCenter.Model.LeadRequest).
using System;

namespace LeadCenter.Interfaces
{
    public interface ILeadRequest
    {
        bool RefreshMoreContacts(int recNum, ref object statusData);

        void AddContact(string firstName, string lastName, int recNum, bool primaryContact);

        void DeleteCustomerContact(int recNum, string selectedContact);

        void UnConvertLead(int recNum);

        int GetNumberOfLeads();

        bool VerifyLeadData();

        bool RebuildLeadData();

        int GetConvertedCustomerLeadID(int customerRecNum);
    }
}
