namespace Intuit.CynoRen.SyncManagerProxy.ProxyService
{
    /// <summary>
    /// Interface to encapsulate the state of a FenriVex Instance.
    /// </summary>
    internal interface IQBInstanceState
    {
        /// <summary>
        /// Gets the path to the company file that the QBInstance currently has open.
        /// </summary>
        /// <returns>QBInstance's current CompanyFile's Path.</returns>
        string GetPathCompanyFileOpen();
    }
}
