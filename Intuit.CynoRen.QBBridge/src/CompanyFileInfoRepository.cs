/*
 * Stores company-file registration records keyed by path with case ignored, behind a lock on the
 * dictionary itself, so registrations and lookups from different threads never run at the same
 * time.
 */
using System;
using System.Collections.Generic;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.QBBridge
{
    /// <summary>
    /// Keeps the registered company files of this process, by path.
    /// </summary>
    internal class CompanyFileInfoRepository : ICompanyFileInfoRepository
    {
        private readonly Dictionary<string, CompanyFileRegistrationInfo> companyFiles =
            new Dictionary<string, CompanyFileRegistrationInfo>(StringComparer.OrdinalIgnoreCase);

        public void AddCompanyFileInfo(CompanyFileRegistrationInfo companyFileInfo)
        {
            lock (companyFiles)
            {
                // Indexer assignment rather than Add: registering "C:\A.QBW" after "c:\a.qbw"
                // replaces the record instead of throwing, while a null path throws.
                companyFiles[companyFileInfo.PathToCompanyFile] = companyFileInfo;
            }
        }

        public CompanyFileRegistrationInfo GetCompanyFileInfo(string pathToCompanyFile)
        {
            lock (companyFiles)
            {
                CompanyFileRegistrationInfo info;
                // On a miss TryGetValue leaves info null, which is what the caller gets.
                companyFiles.TryGetValue(pathToCompanyFile, out info);
                return info;
            }
        }
    }
}
