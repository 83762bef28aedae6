/*
 * Holds the identifying values (GUID, realm ID, version, license number) that are read when an
 * upload is built. The parameterless constructor starts every value as an empty string. Three
 * Update methods let EventUploaderContext change the GUID, license number and version in place
 * after registration. The realm ID can only be set through the constructor.
 */
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    public class CFMetadataProvider : ICFMetadataProvider
    {
        public string CompanyGUID { get; private set; }
        public string CompanyRealmID { get; private set; }
        public string QBVersion { get; private set; }
        public string LicenseNumber { get; private set; }

        public CFMetadataProvider(string companyGUID, string companyRealmId, string qbVersion, string licenseNumber)
        {
            CompanyGUID = companyGUID;
            CompanyRealmID = companyRealmId;
            QBVersion = qbVersion;
            LicenseNumber = licenseNumber;
        }

        public CFMetadataProvider()
        {
            CompanyGUID = string.Empty;
            CompanyRealmID = string.Empty;
            QBVersion = string.Empty;
            LicenseNumber = string.Empty;
        }

        public void UpdateCompanyGUID(string companyFileGUID)
        {
            this.CompanyGUID = companyFileGUID;
        }

        public void UpdateLicenseNumber(string licenseNumber)
        {
            this.LicenseNumber = licenseNumber;
        }

        public void UpdateQBVersion(string qbVersion)
        {
            this.QBVersion = qbVersion;
        }
    }
}
