// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.Utils): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The company-data cloud update has no service here; the IPP login reset drops the
// credentials IPPOperationMgr holds for that user.
using System;
using System.Threading.Tasks;
using SetUp.IPPAPIs;

namespace SetUp.Utils
{
    public static class ESIUtility
    {
        /// <summary>
        /// Sends the company's data to the cloud for the realm. No cloud service is here: the update is not made and
        /// the task answers false. The callback, when given, hears the same answer.
        /// </summary>
        public static Task<bool> UpdateCompanyDataToCloudAsync(bool isFromSetup, Action<bool> onCompleted, string realmId, string source)
        {
            onCompleted?.Invoke(false);
            return Task.FromResult(false);
        }
    }

    public static class PredictTokenExpiry
    {
        /// <summary>Forgets the IPP login of this user, so the next IPP call signs in again.</summary>
        public static void ResetIPPLogin(string emailId)
        {
            IPPOperationMgr.IPPinstance.ResetLogin(emailId);
        }
    }
}
