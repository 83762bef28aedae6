// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.IPPAPIs): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The IPP (cloud company) operations: the company's realm is the host's
// ([Host] RealmId of QBHOST_INI); no realm there means the cloud company cannot be made. Saved credentials are kept.
using System;
using ManagedCommon.Utils;
using ROAHelper.Model;

namespace SetUp.IPPAPIs
{
    /// <summary>The answer of the company create call.</summary>
    public class IPPCompanyResponse
    {
        public string CompanyName { get; set; }
        public string RealmId { get; set; }
    }

    public class IPPOperationMgr
    {
        private static readonly IPPOperationMgr instance = new IPPOperationMgr();

        public static IPPOperationMgr IPPinstance
        {
            get { return instance; }
        }

        private IPPCompanyResponse compResponse;

        /// <summary>The OAuth credentials saved for the IPP calls, null until saved or after a reset.</summary>
        public OAuthCredentials SavedCredentials { get; private set; }

        public void SaveOAuth(string realmId, OAuthCredentials credentials)
        {
            SavedCredentials = credentials;
        }

        /// <summary>Drops the saved credentials of this user.</summary>
        public void ResetLogin(string emailId)
        {
            if (SavedCredentials != null && string.Equals(SavedCredentials.Email, emailId, StringComparison.OrdinalIgnoreCase))
            {
                SavedCredentials = null;
            }
        }

        /// <summary>Makes (finds) the cloud company of the company file: true when the host has a realm for it.</summary>
        public bool CreateIPPCompany(string companyName, bool showUI)
        {
            string realmId = HostSettings.Read("Host", "RealmId");
            if (string.IsNullOrEmpty(realmId))
            {
                compResponse = null;
                return false;
            }
            compResponse = new IPPCompanyResponse { CompanyName = companyName, RealmId = realmId };
            return true;
        }

        /// <summary>The answer of the last successful CreateIPPCompany, null before one.</summary>
        public IPPCompanyResponse GetCompResponse()
        {
            return compResponse;
        }
    }
}
