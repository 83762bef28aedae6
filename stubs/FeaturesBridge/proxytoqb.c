/* Stands in for FeaturesBridge.DLL as called by ManagedCommon.Utils.ProxyToQb (the managed side of the
   native desktop host): host values come from [Host] in $QBHOST_INI, configuration flags from any section
   of that file; commands and forms of the host, which is not here, are recorded in HostCalls.log.
   Keys read: LicenseNumber, CompanyEmail, MultiUser, FiscalYearStartMonth (1-12), Country, SalesOrders,
   TimeTracking, Estimates, EmailMaxFileSize, <Panel>PanelVisible, <Form>Result; section
   [HomebaseServiceInfo] holds one line per service context. */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static void record(const char* name, const char* detail)
{
    char line[8192];
    snprintf(line, sizeof line, "FeaturesBridge %s %s", name, detail ? detail : "");
    host_log_call(line);
}

static int is_true(const char* v)
{
    return v && (strcmp(v, "1") == 0 || strcasecmp(v, "true") == 0 || strcasecmp(v, "yes") == 0);
}

char* GetLicenseNumber(void) { return host_strdup(host_setting("LicenseNumber", "")); }
char* GetCompanyEmailID(void) { return host_strdup(host_setting("CompanyEmail", "")); }
int IsMultiUserMode(void) { return host_setting_int("MultiUser", 0) != 0; }
int GetFiscalBegin(void) { return host_setting_int("FiscalYearStartMonth", 1); }
int IsCountryUK(void) { return strcasecmp(host_setting("Country", ""), "UK") == 0; }
int IsSalesOrderEnabled(void) { return host_setting_int("SalesOrders", 0) != 0; }
int IsTimeTrackingEnabled(void) { return host_setting_int("TimeTracking", 0) != 0; }
int IsEstimatingEnabled(void) { return host_setting_int("Estimates", 0) != 0; }
int GetEmailMaxFileSize(void) { return host_setting_int("EmailMaxFileSize", 0); }

int ReadConfigFlag(const char* section, const char* key)
{
    char value[256];
    return ini_read(getenv("QBHOST_INI"), section, key, value, sizeof value) && is_true(value);
}

/* Panel state: the setting gives the start value, a Set call changes it for the rest of the run. */
static struct { char name[32]; int visible; } panels[8];
static int panel_count;

static int* panel_state(const char* panel)
{
    char key[64];
    int i;
    for (i = 0; i < panel_count; i++)
        if (strcmp(panels[i].name, panel) == 0) return &panels[i].visible;
    if (panel_count == (int)(sizeof panels / sizeof panels[0])) return NULL;
    snprintf(panels[panel_count].name, sizeof panels[0].name, "%s", panel);
    snprintf(key, sizeof key, "%sPanelVisible", panel);
    panels[panel_count].visible = host_setting_int(key, 1) != 0;
    return &panels[panel_count++].visible;
}

int GetMoneyBarPanelVisibility(const char* panel)
{
    int* state = panel_state(panel);
    return state ? *state : 1;
}

void SetMoneyBarPanelVisibility(const char* panel, int visible)
{
    int* state = panel_state(panel);
    char detail[64];
    if (state) *state = visible != 0;
    snprintf(detail, sizeof detail, "%s %d", panel, visible);
    record("SetMoneyBarPanelVisibility", detail);
}

int GetHomebaseServiceInfo(const char* context, char* output, int* outputAllocatedMem)
{
    char value[4096];
    int len;
    if (!ini_read(getenv("QBHOST_INI"), "HomebaseServiceInfo", context, value, sizeof value)) return 0;
    len = (int)strlen(value);
    if (len >= *outputAllocatedMem) {
        *outputAllocatedMem = len + 1;
        return 0;
    }
    memcpy(output, value, len + 1);
    return 1;
}

void ExecQBCommand(const char* command) { record("ExecQBCommand", command); }
void OnExecuteQBCommandQBMoneyBar(const char* command) { record("OnExecuteQBCommandQBMoneyBar", command); }
void AcceptQBMoneyBarEmailCSubscriptions(void) { record("AcceptQBMoneyBarEmailCSubscriptions", NULL); }
void SubscribeToQBMoneyBarRepositoryEvents(void) { record("SubscribeToQBMoneyBarRepositoryEvents", NULL); }

void ProcessQBCommand(const char* command, int isUrl)
{
    record(isUrl ? "ProcessQBCommand url" : "ProcessQBCommand", command);
}

void OnExecuteAppCommandMoneybarBar(const char* command, const char* type, int id)
{
    char detail[1024];
    snprintf(detail, sizeof detail, "%s %s %d", command, type ? type : "", id);
    record("OnExecuteAppCommandMoneybarBar", detail);
}

int MoneyBarTransactionCommand(const char* command, int id, const char* detail)
{
    char line[2048];
    snprintf(line, sizeof line, "%d %s", id, detail ? detail : "");
    record(command, line);
    return 1;
}

void BatchPrintTransaction(const char* ids, short kind)
{
    char detail[8000];
    snprintf(detail, sizeof detail, "%d %s", kind, ids ? ids : "");
    record("BatchPrintTransaction", detail);
}

int MailMessageTransaction(int add, int group, int id, const char* type)
{
    char detail[512];
    snprintf(detail, sizeof detail, "%d %d %s", group, id, type ? type : "");
    record(add ? "AddTransactionToMailMessage" : "RemoveTransactionFromMailMessage", detail);
    return 1;
}

/* The host would fill lock status and attachment names; with no host nothing is locked or attached,
   so the marshalled structures are left as the caller made them. */
void GetEmailInfoFrom(void* collection) { record("GetEmailInfoFrom", NULL); }

void AffectTransactions(void* transactions, int select)
{
    record("AffectTransactions", select ? "select" : "release");
}

int LaunchQBForm(const char* form, void* parent, int height, int width, const char* url, int showPreROA,
                 int isMandatory, const char* loanType)
{
    char detail[4096], key[64];
    snprintf(detail, sizeof detail, "%dx%d %s %d %d %s", width, height, url ? url : "", showPreROA, isMandatory,
             loanType ? loanType : "");
    record(form, detail);
    snprintf(key, sizeof key, "%sResult", form);
    return host_setting_int(key, 0);
}
