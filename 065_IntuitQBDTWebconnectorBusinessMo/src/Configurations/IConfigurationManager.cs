/*
 * Holds the connector's settings: the app token, the offering id, identity-service mode and
 * environment, and a set of realm groups. A realm is added with a company file path and a slot,
 * then enabled, looked up or updated by group id. Each realm also keeps a list of QBAppData
 * entries, which are added, read and removed by realm id and app id.
 */
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public interface IConfigurationManager
    {
        string AppToken { get; set; }
        string OfferingId { get; set; }
        bool IUSVerboseMode { get; set; }
        string IUSIdentityEnvironment { get; set; }
        void AddRealm(string realmId, string companyFilepath, string slot);
        bool IsRealmEnabled(string groupid);
        void UpdateRealm(string groupid, string idSlot, bool update);

        // App Data related changes
        void AddQBAppData(string realmId, QBAppData data);
        List<QBAppData> GetQBAppData(string realmId);
        QBAppData GetQBAppData(string realmId, string appId);
        bool RemoveQBAppData(string realmId, string appId);

        List<RealmGroup> GetRealms();

        List<RealmGroup> EnabledRealms();

        RealmGroup GetRealm(string groupId);

        string GetIntuitIdentity(string groupid);

        bool AreAppsConfigured();

        string GetMachineIdentifier();
    }
}
