namespace Intuit.CynoRen.QBBridge
{
    /// <summary>
    /// The bridge's shared objects: one logger and one company-file repository per process.
    /// </summary>
    public static class QBBridgeSharedFactory
    {
        private static readonly ILogger logger = new Logger();
        private static readonly ICompanyFileInfoRepository companyFileInfoRepository = new CompanyFileInfoRepository();

        public static ILogger GetLogger()
        {
            return logger;
        }

        public static ICompanyFileInfoRepository GetCompanyFileInfoRepository()
        {
            return companyFileInfoRepository;
        }
    }
}
