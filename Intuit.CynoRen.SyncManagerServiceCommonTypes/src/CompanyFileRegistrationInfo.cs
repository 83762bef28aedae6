using System.Runtime.Serialization;

namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// A company file opened in a desktop instance, as registered for sync: where it is, the product that
    /// opened it, the file's version and the proxy features (ProxyFeatures flags) that instance serves.
    /// </summary>
    [DataContract]
    public class CompanyFileRegistrationInfo
    {
        public CompanyFileRegistrationInfo(string pathToCompanyFile, string qbInstallationFolder, string stratum, string qbFlavorString,
                                           short companyFileVersion, short flavorNumber, short qbMajorVersion, short companyFileReleaseNumber)
        {
            PathToCompanyFile = pathToCompanyFile;
            QBInstallationFolder = qbInstallationFolder;
            Stratum = stratum;
            QBFlavorString = qbFlavorString;
            CompanyFileVersion = companyFileVersion;
            FlavorNumber = flavorNumber;
            QBMajorVersion = qbMajorVersion;
            CompanyFileReleaseNumber = companyFileReleaseNumber;
        }

        [DataMember]
        public string PathToCompanyFile { get; private set; }

        [DataMember]
        public string QBInstallationFolder { get; private set; }

        [DataMember]
        public string Stratum { get; private set; }

        [DataMember]
        public string QBFlavorString { get; private set; }

        [DataMember]
        public short CompanyFileVersion { get; private set; }

        [DataMember]
        public short FlavorNumber { get; private set; }

        [DataMember]
        public short QBMajorVersion { get; private set; }

        [DataMember]
        public short CompanyFileReleaseNumber { get; private set; }

        [DataMember]
        public int ProxyFeaturesImplemented { get; set; }
    }
}
