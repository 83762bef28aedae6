/*
 * Keeps the machine's QBConfiguration in memory and persists it as one serialized string under the
 * "QBConfiguration" key of the injected storage. The constructor loads that string, or creates and
 * saves a fresh configuration when it is missing or empty. Realm entries hold a protected identity
 * slot and an enabled flag, and per-realm file entries hold app lists keyed by AppId. Each public
 * method that changes data edits the in-memory object and then stores the whole serialization
 * while holding rwlock. Most reads go through ReadSafely, which takes the same lock.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// Holds the whole configuration in memory and rewrites the full file on every change. Writers
    /// and readers take rwlock.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        public IStorage<String> Storage { get; private set; }
        public QBConfiguration Configuration { get; private set; }

        /// <summary>
        /// These four values are not part of the stored configuration. They live only in memory,
        /// are set by callers and are read by the OAuth2 provider.
        /// </summary>
        public string AppToken { get; set; }
        public string OfferingId { get; set; }
        public bool IUSVerboseMode { get; set; }
        public string IUSIdentityEnvironment { get; set; }

        public ConfigurationManager(IFileStorage storage)
        {
            Storage = storage;
            // Field initializers such as rwlock run before this body. Initialize can throw on a
            // corrupt stored configuration, which makes construction fail.
            Initialize();
        }

        /// <summary>
        /// Used both by the lock statements and by Monitor.Enter in AquireReadLock, so readers and
        /// writers exclude one another.
        /// </summary>
        private Object rwlock = new Object();

        #region IConfigurationManager

        public void AddRealm(string realmId, string companyFilepath, string idSlot)
        {
            lock (rwlock)
            {
                // Ids are matched with ordinal, case-sensitive string equality; an existing id is
                // updated, so this method never adds a duplicate.
                var group = Configuration.RealmGroups.Where(d => d.Id == realmId).FirstOrDefault();

                if(group == null)
                {
                    group = new RealmGroup();
                    group.Id = realmId;
                    group.CompanyFilepath = companyFilepath;
                    // The slot is kept protected. GetIntuitIdentity returns it still protected,
                    // and OAuth2Provider calls Unprotect on it.
                    group.IdSlot = DataProtection.Protect(idSlot);
                    // Adding an existing realm again also re-enables it if it had been disabled.
                    group.Enabled = 1;
                    Configuration.RealmGroups.Add(group);
                }
                else
                {
                    group.CompanyFilepath = companyFilepath;
                    group.Enabled = 1;
                    group.IdSlot = DataProtection.Protect(idSlot);
                }
                // The in-memory change is already made before this call, so it remains even if
                // Store throws.
                Storage.Store("QBConfiguration", Configuration.Serialize());
                Log.Debug("Saving realm data to config store");
            }
        }

        public string GetIntuitIdentity(string groupid)
        {
            return ReadSafely(() =>
           {
               var realm = Configuration.RealmGroups.Where(d => d.Id == groupid).FirstOrDefault();

               // An empty slot is treated the same as a missing realm.
               if (realm == null || realm.IdSlot.Length == 0)
               {
                   throw new ConfigurationMissingException($"No configuration found for the realm id: {groupid}");
               }
               return realm.IdSlot;
           });
        }

        public bool IsRealmEnabled(string groupid)
        {
            return ReadSafely(() =>
            {
                var realm = Configuration.RealmGroups.Where(d => d.Id == groupid)?.FirstOrDefault();
                // Only Enabled == 1 counts as enabled; 0 or any other stored number means
                // disabled.
                return realm != null && realm.Enabled == 1;
            });
        }


        public void UpdateRealm(string groupid, string idSlot, bool update)
        {
            lock (rwlock)
            {
                var realm = Configuration.RealmGroups.Where(d => d.Id == groupid).FirstOrDefault();
                if (realm == null)
                {
                    throw new ConfigurationMissingException($"No configuration found for the realm id: {groupid}");
                }
                // true stores 1 and false stores 0; the slot is replaced in both cases.
                realm.Enabled = update ? 1 : 0;
                realm.IdSlot = DataProtection.Protect(idSlot);
                Storage.Store("QBConfiguration", Configuration.Serialize());
                Log.Debug($"Saved data to config store for RealmGroup: {groupid}");
           }
        }

        /// <summary>
        /// Returns the stored RealmGroup object itself, not a copy, or null for an unknown id.
        /// </summary>
        public RealmGroup GetRealm(string groupId)
        {
            return ReadSafely(() =>
            {
                var realm = Configuration.RealmGroups.Where(d => d.Id == groupId);
                if (realm == null)
                    return null;
                return realm.FirstOrDefault();
            });
        }

        public List<RealmGroup> GetRealms()
        {
            // Returns the stored list itself, so changes the caller makes to it change the
            // configuration directly.
            return Configuration.RealmGroups;
        }

        public List<RealmGroup> EnabledRealms()
        {
            return ReadSafely<List<RealmGroup>>(() =>
           {
               // Where never returns null, so the result is a new list, empty when no realm is
               // enabled.
               var realm = Configuration.RealmGroups.Where(d => d.Enabled == 1);
               if (realm == null)
                   return null;

               return realm.ToList();
           });
        }

        public void AddQBAppData(string realmId, QBAppData data)
        {
            lock (rwlock)
            {
                // A file entry is created for the realm id even when no RealmGroup with that id
                // exists.
                var instance = Configuration.QBFilesConfiguration.Where(d => d.RealmId == realmId)?.FirstOrDefault();

                if (instance == null)
                {
                    instance = new QBFileInstanceConfiguration();
                    instance.RealmId = realmId;
                    Configuration.QBFilesConfiguration.Add(instance);
                }

                var app = instance.QBAppGroup.Where(d => d.AppId == data.AppId).FirstOrDefault();
                if (app != null)
                {
                    // An app with the same AppId is updated in place; otherwise the caller's own
                    // object is stored and later changes to it show up in the configuration.
                    app.Update(data);
                }
                else
                {
                    instance.QBAppGroup.Add(data);
                }
                Storage.Store("QBConfiguration", Configuration.Serialize());
                Log.Debug("Saving App data to config store");
            }
        }

        /// <summary>
        /// Returns null for an unknown realm, otherwise a copy of that realm's app list taken under
        /// rwlock, so a caller walking it is not disturbed by apps added or removed meanwhile.
        /// </summary>
        public List<QBAppData> GetQBAppData(string realmId)
        {
            return ReadSafely<List<QBAppData>>(() =>
           {
               var instance = Configuration.QBFilesConfiguration.Where(d => d.RealmId == realmId)?.FirstOrDefault();

               if (instance == null)
                   return null;

               return instance.QBAppGroup.ToList();
           });
        }

        /// <summary>
        /// Returns the stored QBAppData object, not a copy; a missing realm or app is logged as a
        /// warning and gives null.
        /// </summary>
        public QBAppData GetQBAppData(string realmId, string appId)
        {
            return ReadSafely(() =>
           {
               var instance = Configuration.QBFilesConfiguration.Where(d => d.RealmId == realmId)?.FirstOrDefault();

               if (instance == null)
               {
                   Log.Warning($"No configuration found for the realm id: {realmId}");
                   return null;
               }
               var app = instance.QBAppGroup.Where(d => d.AppId == appId)?.FirstOrDefault();
               if (app == null)
               {
                   Log.Warning($"No configuration found for the app id: {appId}");
                   return null;
               }
               return app;
           });

        }

        /// <summary>
        /// Runs under the read lock even though it removes an entry and writes the file.
        /// </summary>
        public bool RemoveQBAppData(string realmId, string appId)
        {
            // Throws for an unknown realm or app and returns true otherwise. ReadSafely's finally
            // releases the lock before an exception leaves.
            return ReadSafely(() =>
           {
               var instance = Configuration.QBFilesConfiguration.Where(d => d.RealmId == realmId)?.FirstOrDefault();

               if (instance == null)
               {
                   throw new ConfigurationMissingException($"No configuration found for the realm id: {realmId}");
               }

               var app = instance.QBAppGroup.Where(d => d.AppId == appId)?.FirstOrDefault();
               if (app == null)
               {
                   throw new ConfigurationMissingException($"No configuration found for the app id: {appId}");
               }

               instance.QBAppGroup.Remove(app);
               Storage.Store("QBConfiguration", Configuration.Serialize());
               Log.Debug("Saving config store");

               return true;
           });
        }

        private bool AreAppsConfigured(string realmId)
        {
            // A realm counts as configured when its file entry holds at least one app with a
            // non-empty OwnerId. Apps with OwnerId "" or null alone give false.
            var instance = Configuration.QBFilesConfiguration.Where(d => d.RealmId == realmId
            && d.QBAppGroup.Where(e => !string.IsNullOrEmpty(e.OwnerId)).Count() > 0)?.FirstOrDefault();

            if (instance == null)
                return false;

            return true;
        }

        /// <summary>
        /// Calls EnabledRealms from inside ReadSafely; this works because the thread already
        /// holding rwlock may enter it again.
        /// </summary>
        public bool AreAppsConfigured()
        {
            return ReadSafely(() =>
           {
               var realms = EnabledRealms();
               // With no enabled realms the answer is false without checking any file entries.
               if (realms.Count == 0)
                   return false;

               foreach (var realm in realms)
               {
                   if (AreAppsConfigured(realm.Id))
                       return true;
               }
               return false;
           });
        }

        public string GetMachineIdentifier()
        {
            // The identifier is generated when a fresh configuration is created and then
            // persisted, so it stays the same across loads.
            return ReadSafely(() => Configuration.MachineIdentifier);
        }

        #endregion IConfigurationManager

        /// <summary>
        /// A null action returns default(TResult). The finally block releases the lock even when
        /// the action throws.
        /// </summary>
        private TResult ReadSafely<TResult>(Func<TResult> action)
        {
            AquireReadLock();
            try
            {
                return action == null ? default(TResult) : action();
            }
            finally
            {
                RelaseReadLock();
            }
        }

        /// <summary>
        /// A reader holds rwlock on its own thread: a reader blocks while a writer holds it, and
        /// writers wait until the reader has left. (Monitor.Exit must run on the thread that
        /// entered, so readers cannot share one entry among threads.)
        /// </summary>
        private void AquireReadLock()
        {
            System.Threading.Monitor.Enter(rwlock);
        }

        private void RelaseReadLock()
        {
            System.Threading.Monitor.Exit(rwlock);
        }

        private void Initialize()
        {
            var serializedData = Storage.Get("QBConfiguration");
            // Saving the fresh configuration at once persists its newly generated
            // MachineIdentifier.
            if (string.IsNullOrEmpty(serializedData))
            {
                Configuration = new QBConfiguration();
                Storage.Store("QBConfiguration", Configuration.Serialize());
                LogTrackingHelper.AddTracking("Creating new QBConfiguration File.", "FileCreate");
            }
            else
            {
                // Invalid JSON makes Deserialize throw; there is no fallback to a fresh
                // configuration.
                Configuration = serializedData.Deserialize();
            }
        }
    }
}
