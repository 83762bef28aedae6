namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// Supplies company file metadata: GUID, realm ID, QB version and license number. The interface
    /// exposes no setters, and values change through the Update methods.
    /// </summary>
    public interface ICFMetadataProvider
    {
        /// <summary>
        /// Gets the company GUID.
        /// </summary>
        string CompanyGUID { get; }

        /// <summary>
        /// Gets the company realm identifier.
        /// </summary>
        string CompanyRealmID { get; }

        /// <summary>
        /// Gets the QB version.
        /// </summary>
        string QBVersion { get; }

        /// <summary>
        /// Gets the license number.
        /// </summary>
        string LicenseNumber { get; }

        /// <summary>
        /// Update the company GUID.
        /// </summary>
        void UpdateCompanyGUID(string companyFileGUID);

        /// <summary>
        /// Update the QB version.
        /// </summary>
        void UpdateQBVersion(string qbVersion);

        /// <summary>
        /// Update the license number.
        /// </summary>
        void UpdateLicenseNumber(string licenseNumber);
    }
}
