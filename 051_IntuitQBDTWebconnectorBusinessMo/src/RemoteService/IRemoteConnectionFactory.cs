using Intuit.QBDT.Webconnector.qbxml;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Builds connections from their identifier and creation data, and builds the data handler for
    /// a given connection.
    /// </summary>
    public interface IRemoteConnectionFactory
    {
        #region Public Methods

        /// <summary>
        /// Creates a new instance of an RemoteConnection based on the connection instance id passed and the related metadata
        /// </summary>
        /// <param name="id">Unique Connection Identifier</param>
        /// <param name="data">Important metadata configured at the time of Connection creation</param>
        IRemoteConnection CreateRemoteConnection(string id, RemoteConnectionData data);

        /// <summary>
        /// The returned handler is tied to the connection passed in.
        /// </summary>
        IRemoteDataHandler CreateDataHandler(IRemoteConnection connection);

        #endregion
    }
}
