using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.QBBridge
{
    /// <summary>
    /// The company files opened in the desktop instances of this machine, as registered for sync.
    /// </summary>
    public interface ICompanyFileInfoRepository
    {
        /// <summary>Records a company file; a file registered again replaces its earlier record.</summary>
        void AddCompanyFileInfo(CompanyFileRegistrationInfo companyFileInfo);

        /// <summary>The record of the company file at this path (case ignored), or null.</summary>
        CompanyFileRegistrationInfo GetCompanyFileInfo(string pathToCompanyFile);
    }
}
