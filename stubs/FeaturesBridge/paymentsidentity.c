/* Stands in for the FeaturesBridge.DLL exports that 050's BrareTro.ProxyToQB calls for the payments identity
   (company and user values, the payments icon, commands, tracking): values from [Host] of $QBHOST_INI
   (CompanyAuthId, CompanyFile, CompanyName, CompanyUID, CurrentUser, IPNEmail, IPPEmail, CompanyInfo, PSID,
   DDEnabled, DDActive); commands are handed on (true); what the host would show, run or track is recorded in HostCalls.log. */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void record(const char* name, const char* detail)
{
    char line[8192];
    snprintf(line, sizeof line, "FeaturesBridge %s %s", name, detail ? detail : "");
    host_log_call(line);
}

char* GetAuthId(void) { return host_strdup(host_setting("CompanyAuthId", "")); }
char* GetCompanyFileName(void) { return host_strdup(host_setting("CompanyFile", "")); }
char* GetCompanyName(void) { return host_strdup(host_setting("CompanyName", "")); }
char* GetCompanyUID(void) { return host_strdup(host_setting("CompanyUID", "")); }
char* GetCurrentUserName(void) { return host_strdup(host_setting("CurrentUser", "")); }
char* GetIPNEmail(void) { return host_strdup(host_setting("IPNEmail", "")); }
char* GetIPPEmail(void) { return host_strdup(host_setting("IPPEmail", "")); }
char* GetCompanyInfo(void) { return host_strdup(host_setting("CompanyInfo", "")); }
char* GetPSID(void) { return host_strdup(host_setting("PSID", "")); }
/* Direct deposit: set up (DDEnabled), or set up and active (DDActive). */
int CheckDDEnabled(int anyState) { return host_setting_int(anyState ? "DDEnabled" : "DDActive", 0) != 0; }

void DisplayPaymentsLoginIcon(int state, const char* email, int show)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%d %s %d", state, email ? email : "", show);
    record("DisplayPaymentsLoginIcon", detail);
}
void HidePaymentsLoginIcon(void) { record("HidePaymentsLoginIcon", ""); }
void RefreshPaymentsLoginStatus(int state, const char* email)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%d %s", state, email ? email : "");
    record("RefreshPaymentsLoginStatus", detail);
}
void SetServiceSignUpStatus(const char* key, const char* value)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%s=%s", key ? key : "", value ? value : "");
    record("SetServiceSignUpStatus", detail);
}
void SetPaymentsServiceSignupStatus(const char* value) { record("SetPaymentsServiceSignupStatus", value); }
void SetPaymentsServiceUserSPAStatus(const char* value) { record("SetPaymentsServiceUserSPAStatus", value); }
int RunQBCommand(const char* command) { record("RunQBCommand", command); return 1; }
int RunQBCommandDelayed(const char* command) { record("RunQBCommandDelayed", command); return 1; }
void TrackPaymentsEvent(const char* message) { record("TrackPaymentsEvent", message); }
void TrackOIIRealmMergeEvent(const char* message) { record("TrackOIIRealmMergeEvent", message); }
