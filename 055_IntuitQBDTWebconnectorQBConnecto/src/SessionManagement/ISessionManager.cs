using Intuit.QBDT.Webconnector.BusinessModel.Core;

namespace Intuit.QBDT.Webconnector.QBConnector.SessionManagement
{
    /// <summary>
    /// Contract for sessions between web applications and the desktop accounting program; each
    /// session id passed to the other members comes from a session returned by NewSession.
    /// </summary>
    public interface ISessionManager
    {
        SessionPerApp NewSession(QBConnectionData data);
        /// <summary>
        /// Forwards the XML request within the given session and returns the response XML.
        /// </summary>
        string ProcessRequest(string sessid, string inXML);
        void EndSession(string sessid);
        SessionPerApp GetSession(string sessid);
        string GetCurrentCompanyFileName(string sessid);

        /// <summary>
        /// Validate the Session ID.
        /// </summary>
        /// <param name="sessid">Session Id</param>
        bool IsValidSessionID(string sessid);

        /// <summary>
        /// Will Invalidate the iterator ID
        /// </summary>
        bool InvalidateIterator(string sessid, string iteratorID);

        /// <summary>
        /// Test whether the given Iterator ID is invalid
        /// </summary>
        bool IsIteratorIDInvalid(string sessid, string iteratorID);

    }
}
