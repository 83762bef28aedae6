/*
 * Process-wide source of unique browser instance ids. It is a lazily created singleton whose id
 * strings join a running counter with a new GUID.
 */
using System;
using System.Text;

namespace FenriVex.AppShell
{
    public sealed class AppshellIdGenerator
    {
        /// <summary>
        /// volatile lets the unlocked first null check see a fully published instance.
        /// </summary>
        static volatile AppshellIdGenerator _instance;
        private static readonly object _lockObject = new object();
        private ulong _id;

        public static AppshellIdGenerator Instance 
        { 
            get
            {
                if (_instance == null)
                {
                    // Double-checked locking: the lock is taken only while no instance exists, and
                    // the second check stops two threads from both creating one.
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new AppshellIdGenerator();
                        }
                    }
                }
                return _instance;
            }

            set
            {
                // The setter can replace the shared instance, and later reads of Instance return
                // the replacement.
                _instance = value;
            }
        }

        public string getID()
        {
            StringBuilder sb = new StringBuilder("biid-appshell-");
            // The counter starts at 0 and is post-incremented, so the first id is
            // "biid-appshell-0-" followed by a GUID, the next uses 1.
            sb.Append(_id++);
            sb.Append("-");
            sb.Append(Guid.NewGuid().ToString());
            return sb.ToString();
        }
    }
}
