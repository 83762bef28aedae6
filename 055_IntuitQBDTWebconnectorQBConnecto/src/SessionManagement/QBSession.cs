using Intuit.QBDT.Webconnector.Logger;
using Interop.QBXMLRP2;
using System;

namespace Intuit.QBDT.Webconnector.QBConnector.SessionManagement
{
	/// <summary>
	/// Session abstraction: BeginSession must be called before ProcessRequest, which needs an open
	/// ticket.
	/// </summary>
	public interface ISession : IDisposable
    {
        void BeginSession(QBConnectionData data);
        string ProcessRequest(string inXML);
        void EndSession();
        string GetCurrentCompanyFileName();
        string OwnerId { get; }
        string AppName { get; }
    }
    public class QBSession : ISession
    {
        protected string ticket;
        protected RequestProcessor2 rp;

        private bool disposed;

        public string OwnerId { get; private set; }
        public string AppName { get; private set; }

        public QBSession()
        {
        }

        /// <summary>
        /// The finalizer tries to end the session if Dispose was never called; Dispose suppresses
        /// this.
        /// </summary>
        ~QBSession()
        {
            EndSession();
        }

        public virtual void BeginSession(QBConnectionData data)
        {
            AppName = data.AppName;
            OwnerId = data.OwnerId;

            rp = new RequestProcessor2();
            rp.OpenConnection(data.AppId, data.AppName);
            // Unlike the proxy, this cast is not checked, so a null result throws here.
            AuthPreferences prefs = rp.AuthPreferences as AuthPreferences;
            prefs.PutPersonalDataPref(data.PersonalDataPrefType);
            prefs.PutUnattendedModePref(data.UnattendeModePrefType);
            prefs.PutAuthFlags((int)data.AuthFlags);

            // The ticket is stored only on success; if BeginSession throws, ticket stays null and
            // ProcessRequest will refuse.
            ticket = rp.BeginSession(data.CompanyFilepath, data.FileMode);
        }

        public virtual string ProcessRequest(string inXML)
        {
            //Process a request if we have a ticket.
            if (ticket != null)
            {
                return rp.ProcessRequest(ticket, inXML);
            }
            else
            {
                throw new Exception("No Open Session");
            }
        }

        public virtual void EndSession()
        {
            if (ticket != null)
            {
                try
                {
                    // The ticket is cleared only after EndSession succeeds, so a failed end leaves
                    // it set for a retry by the finalizer.
                    rp.EndSession(ticket);
                    ticket = null;
                    rp.CloseConnection();
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed so that finalizer and disposal paths never
                    // throw.
                    Log.Error("Exception occured:", ex);
                }
            }
        }

        public virtual string GetCurrentCompanyFileName()
        {
            string sFile = "";
            if (ticket != null)
            {
                sFile = rp.GetCurrentCompanyFileName(ticket);
            }

            return sFile;
        }

        #region IDisposable interface members
        /// <summary>
        /// Implementation of IDisposable Interface 
        /// </summary>
        public void Dispose()
        {
            // Dispose of the contained COM objects
            Dispose(true);

            // This object cleans itself up so the garbage collector
            // doesn't need to call the finalizer. Therefore Suppress
            // Finalization.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Dispose of all the unmanaged resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Dispose of all of the unmanaged resources that
                // contain the session
                if (disposing)
                {
                    // Ends any open session and closes the connection, then drops references.
                    EndSession();
                    rp = null;
                    ticket = null;
                }
                // note disposing has been done.
                disposed = true;
            }
        }
        #endregion IDisposable interface members
    }
}
