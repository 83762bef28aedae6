/* Stands in for FeaturesBridge.DLL, the native host's bridge to its managed parts: the functions that
   answer host values (data folder, company, version, user, preferences). Each answer comes from [Host]
   in $QBHOST_INI (keys in stubs/README.md) or from the files it names. Strings go back malloc'd: the
   marshaller frees them. */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

char* GetQBDataFolder(void) { return host_strdup(host_setting("DataFolder", "")); }
int GetQBMajorVersion(void) { return host_setting_int("MajorVersion", 0); }
char* GetReleaseString(void) { return host_strdup(host_setting("ReleaseString", "")); }
char* GetActiveSku(void) { return host_strdup(host_setting("ActiveSku", "")); }
char* GetRealmId(void) { return host_strdup(host_setting("RealmId", "")); }
int IsAdminUser(void) { return host_setting_int("AdminUser", 0) != 0; }
char* GetCompanyNameForEmail(void) { return host_strdup(host_setting("CompanyName", "")); }
int GetAccNumInAccNamePref(void) { return host_setting_int("AccNumInAccName", 0) != 0; }
int IsSampleCoFile(void) { return host_setting_int("SampleCompany", 0) != 0; }
int GetLocale(void) { return host_setting_int("Locale", 0); }
char* GetDBConnectionString(void) { return host_strdup(host_setting("DBConnectionString", "")); }
void* GetQBMainWindow(void) { return (void*)(long)host_setting_int("MainWindow", 0); }
char* DebugGetMemorizedReportsToFail(void) { return host_strdup(host_setting("MemorizedReportsToFail", "")); }

int IsUserPartOfRealm(int* realmExecStatus)
{
    *realmExecStatus = 0;
    return host_setting_int("UserPartOfRealm", 0) != 0;
}

/* The company GUID goes back through the pointer; the caller hands it to DeleteString. */
void GetCompanyGuid(char** companyGuid) { *companyGuid = host_strdup(host_setting("CompanyGuid", "")); }
int DeleteString(char* s) { free(s); return 1; }

void GetQBVersionInfo(char* qbVersion, int bufferSize)
{
    if (bufferSize > 0) snprintf(qbVersion, bufferSize, "%s", host_setting("Version", ""));
}

/* SampleFileDate=yyyy-mm-dd: the date the sample company is set to. */
static char* sample_date_part(int index)
{
    int part[3] = { 0, 0, 0 };
    char text[16];
    sscanf(host_setting("SampleFileDate", ""), "%d-%d-%d", &part[0], &part[1], &part[2]);
    snprintf(text, sizeof text, "%d", part[index]);
    return host_strdup(text);
}
char* GetSampleFileDateYear(void) { return sample_date_part(0); }
char* GetSampleFileDateMonth(void) { return sample_date_part(1); }
char* GetSampleFileDateDay(void) { return sample_date_part(2); }

/* ACE variables, the message DB and the service settings: sections [ACE], [MsgDB], [SBSSettings] of $QBHOST_INI. */
static char* section_value(const char* section, const char* key)
{
    char value[4096];
    if (!ini_read(getenv("QBHOST_INI"), section, key, value, sizeof value)) value[0] = 0;
    return host_strdup(value);
}
char* GetACEVariableValue(const char* aceVariable) { return section_value("ACE", aceVariable); }
char* GetMessgeDataFromMsgDB(const char* contextName) { return section_value("MsgDB", contextName); }
char* LookupSBSSettingsFor(const char* key) { return section_value("SBSSettings", key); }

/* The host's own INI in its data folder: DataIni, else <DataFolder>/QBW.INI. */
int GetQBDataPrivateProfileInt(const char* keySection, const char* keyName)
{
    char path[4200], value[64];
    const char* ini = host_setting("DataIni", NULL);
    if (!ini) snprintf(path, sizeof path, "%s/QBW.INI", host_setting("DataFolder", "."));
    else snprintf(path, sizeof path, "%s", ini);
    return ini_read(host_path(path), keySection, keyName, value, sizeof value) ? atoi(value) : 0;
}

/* Dashboard alerts: shown unless AlertsVisible=0. */
int GetAlertVisibilityInDashboard(void* alertName) { return host_setting_int("AlertsVisible", 1) != 0; }
