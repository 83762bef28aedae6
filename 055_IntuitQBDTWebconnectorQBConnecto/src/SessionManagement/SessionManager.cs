/*
 * Shares one QBSession per key built from AppId and RealmId, counts how many callers hold it, and
 * routes requests, file-name lookups and iterator bookkeeping to it by that key. NewSession either
 * begins a new session with count 1 or raises the count of an existing one. EndSession lowers the
 * count and ends and removes the session only when the last holder leaves. Unknown keys give empty
 * strings, false or null rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intuit.QBDT.Webconnector.Logger;

namespace Intuit.QBDT.Webconnector.QBConnector.SessionManagement
{
    /// <summary>
    /// Pairs a shared session with its holder count and the iterator ids marked invalid on it; that
    /// list lives only as long as this entry stays in the table.
    /// </summary>
    public class SessionPerApp
    {
        public ISession Session { get; private set; }

        public int RefCount { get; private set; }

        /// <summary>
        /// Duplicates are kept, and lookups use a linear Contains.
        /// </summary>
        private List<string> InvalidIteratorIdList { get; set; } = new List<string>();

        public SessionPerApp(ISession s,
                                 int refCount)
        {
            Session =  s;
            RefCount = refCount;
        }

        public void IncrementRefCount()
        {
            RefCount++;
        }

        public void DecrementRefCount()
        {
            RefCount--;
        }

        public void InvalidateIterator(string iteratorId)
        {
            InvalidIteratorIdList.Add(iteratorId);
        }

        public bool IsIteratorIDInvalid(string iteratorId)
        {
            bool res = false;
            if (InvalidIteratorIdList.Contains(iteratorId))
            {
                res = true;
            }

            return res;
        }
    }

    public class SessionManager : ISessionManager
    {
        protected Dictionary<string, SessionPerApp> SessionTable;

        private static SessionManager sm;

        /// <summary>
        /// Creates the single instance on the first call; the constructor is protected, so other
        /// code obtains the manager here or through a subclass.
        /// </summary>
        public static ISessionManager GetSessionManager()
        {
            if (sm == null)
            {
                sm = new SessionManager();
            }
            return sm;
        }

        protected SessionManager()
        {
            SessionTable = new Dictionary<string, SessionPerApp>();
        }

        /// <summary>
        /// Example: two calls with the same AppId and RealmId return the same entry with RefCount
        /// 2. A COMException from BeginSession is rethrown with nothing stored in the table. Any
        /// other exception is logged and null is returned.
        /// </summary>
        public virtual SessionPerApp NewSession(QBConnectionData data)
        {
            SessionPerApp s = null;
            try
            {
                string key = SessionIdHelper.GetSessionId(data);

                s = GetSession(key);

                if (s == null)
                {
                    var session = new QBSession();
                    session.BeginSession(data);
                    s = new SessionPerApp(session, 1);
                    SessionTable.Add(key, s);
                    Log.Debug($"Created New Session {key}");
                }
                else
                {
                    s.IncrementRefCount();
                    Log.Debug($"Incremented Session {key} Refernce Count, Current Value : {s.RefCount}");
                }
            }
            catch (COMException)
            {
                s = null;
                throw;
            }
            catch (Exception ex)
            {
                s = null;
                Log.Error("Error while creating a session", ex);
            }

            return s;
        }

        public virtual string GetCurrentCompanyFileName(string sessid)
        {
            string qbcfilename = "";

            SessionPerApp s;
            // An unknown key returns an empty string instead of throwing.
            if(SessionTable.TryGetValue(sessid, out s))
            {
                qbcfilename = s.Session.GetCurrentCompanyFileName();
            }

            return qbcfilename;
        }

        public virtual SessionPerApp GetSession(string sessid)
        {
            SessionPerApp s = null;
            SessionTable.TryGetValue(sessid, out s);
            return s;
        }

        public virtual bool IsValidSessionID(string sessid)
        {
            return SessionTable.ContainsKey(sessid);
        }

        public virtual string ProcessRequest(string sessid, string inXML)
        {
            string s = "";
            SessionPerApp sp = null;

            // Like the file-name lookup, an unknown id yields an empty string; a known session
            // passes the XML straight to its ProcessRequest.
            if(SessionTable.TryGetValue(sessid, out sp))
            {
                s = sp.Session.ProcessRequest(inXML);
            }

            return s;
        }

        public virtual void EndSession(string sessid)
        {
            try
            {
                SessionPerApp sp = null;

                if(SessionTable.TryGetValue(sessid, out sp))
                {
                    // Continuing the NewSession example, the first EndSession drops RefCount from
                    // 2 to 1. The second ends the QBSession and removes the key, so a later
                    // NewSession begins a fresh session.
                    if(sp.RefCount == 1)
                    {
                        sp.Session.EndSession();
                        SessionTable.Remove(sessid);
                        Log.Debug($"Session {sessid} Ended");
                    }
                    else
                    {
                        sp.DecrementRefCount();
                        Log.Debug($"Decremented Session {sessid} Refernce Count, Current Value : {sp.RefCount}");
                    }
                }
            }
            catch (COMException ex)
            {
                Log.Error("Failed to End session, COMException", ex);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to End session", ex);
            }
        }

        /// <summary>
        /// Returns false, after logging, when the session id is unknown; the iterator id is then
        /// not recorded anywhere.
        /// </summary>
        public virtual bool InvalidateIterator(string sessid, string iteratorID)
        {
            bool ret = false;
            try
            {
                SessionPerApp sp = null;
                if (SessionTable.TryGetValue(sessid, out sp))
                {
                    sp.InvalidateIterator(iteratorID);
                    ret = true;
                }
                else
                {
                    Log.Error($"Session {sessid} not found when adding iteratorID {iteratorID}");
                }

            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred: ", ex);
            }

            return ret;
        }

        public virtual bool IsIteratorIDInvalid(string sessid, string iteratorID)
        {
            bool ret = false;
            try
            {
                // A null or empty iterator id is never reported invalid, even if one was recorded.
                if (!String.IsNullOrEmpty(iteratorID))
                {
                    SessionPerApp sp = null;
                    if(SessionTable.TryGetValue(sessid, out sp))
                    {
                        ret = sp.IsIteratorIDInvalid(iteratorID);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred: ", ex);
            }

            return ret;
        }
    }
}
