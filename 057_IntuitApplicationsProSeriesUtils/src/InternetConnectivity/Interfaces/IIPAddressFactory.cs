namespace Intuit.Applications.ProSeries.Utils.InternetConnectivity.Interfaces
{
    /// <summary>
    /// Interface for class that gets the current public IpV4 address.
    /// </summary>
    public interface IIPAddressFactory
    {
        #region API
        /// <summary>
        /// Gets the public IpV4 address of the requestor.
        /// </summary>
        /// <returns>
        /// The public IP of the client.
        /// </returns>
        string GetIPv4Address();
        #endregion API
    }
}
