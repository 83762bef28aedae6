/* Stands in for FeaturesBridge.DLL: the functions that act on the host's own windows, state and usage
   tracking. The host is not here, so each call is recorded in HostCalls.log (LogFolder setting) and
   answers success; the help "HapId" messages are registered window-message ids. */
#include "hostsettings.h"
#include <stdio.h>

static void record(const char* name, const char* detail)
{
    char line[8192];
    snprintf(line, sizeof line, "FeaturesBridge %s %s", name, detail ? detail : "");
    host_log_call(line);
}

void CloseQBForm(void) { record("CloseQBForm", NULL); }
void ReleaseLock(void) { record("ReleaseLock", NULL); }
void SaveRPTState(void) { record("SaveRPTState", NULL); }
void SaveLeadRPTState(void) { record("SaveLeadRPTState", NULL); }
void SaveToDoRPTState(void) { record("SaveToDoRPTState", NULL); }
void SaveQBCalendarState(short viewPreference, short panelPreference)
{
    char detail[64];
    snprintf(detail, sizeof detail, "%d %d", viewPreference, panelPreference);
    record("SaveQBCalendarState", detail);
}
int AttachDialogClosedCleanUp(void) { record("AttachDialogClosedCleanUp", NULL); return 1; }
int DocFormClosedCleanUp(void) { record("DocFormClosedCleanUp", NULL); return 1; }
int MiniDocCenterClosedCleanUp(void) { record("MiniDocCenterClosedCleanUp", NULL); return 1; }

int GetWindowsHapIdMessage(void) { return host_message_id("HapIdMessage"); }
int GetDocWindowsHapIdMessage(void) { return host_message_id("DocHapIdMessage"); }
int GetLeadWindowsHapIdMessage(void) { return host_message_id("LeadHapIdMessage"); }
int GetCalendarWindowsHapIdMessage(void) { return host_message_id("CalendarHapIdMessage"); }
int GetToDoWindowsHapIdMessage(void) { return host_message_id("ToDoHapIdMessage"); }
int GetPaafWindowHapIdMessage(void) { return host_message_id("PaafHapIdMessage"); }
int Get1099WindowsHapIdMsg(void) { return host_message_id("1099HapIdMessage"); }

/* A host command (menu command name): recorded; answers the CommandResult setting (default 0). */
int StartWorksExecuteQBCommand(const char* cmd)
{
    record("StartWorksExecuteQBCommand", cmd);
    return host_setting_int("CommandResult", 0);
}

int ShowDLPOTMMsg(short msgID)
{
    char detail[16];
    snprintf(detail, sizeof detail, "%d", msgID);
    record("ShowDLPOTMMsg", detail);
    return 1;
}

/* Sync manager notices shown in the host. */
typedef struct { const char* message; const char* toolUrl; const char* toolText; int linkAction; int showIcon; } SMConflictResolutionInfo;
void SMPerformConflictDataResolution(SMConflictResolutionInfo* info)
{
    char detail[8192];
    snprintf(detail, sizeof detail, "%s | %s | %s | %d %d", info->message ? info->message : "", info->toolUrl ? info->toolUrl : "",
             info->toolText ? info->toolText : "", info->linkAction, info->showIcon);
    record("SMPerformConflictDataResolution", detail);
}
unsigned short SMRefreshMyAppsSection(void) { record("SMRefreshMyAppsSection", NULL); return 0; }

/* Transaction left pane: the selected transaction and key presses go to the host's form. */
void setData(long long id)
{
    char detail[32];
    snprintf(detail, sizeof detail, "%lld", id);
    record("setData", detail);
}
void setKeyDown(short wParam, long long lParam)
{
    char detail[64];
    snprintf(detail, sizeof detail, "%d %lld", wParam, lParam);
    record("setKeyDown", detail);
}

/* Usage tracking. */
void TrackAppShellV2Browser(const char* message) { record("TrackAppShellV2Browser", message); }
void TrackDLPGroupRoleEvents(const char* log) { record("TrackDLPGroupRoleEvents", log); }
void TrackEISLayerUsage(const char* eventData) { record("TrackEISLayerUsage", eventData); }
void TrackFormObjEvent(unsigned long long code)
{
    char detail[32];
    snprintf(detail, sizeof detail, "%llu", code);
    record("TrackFormObjEvent", detail);
}
void TrackHomebase(int trkId, const char* eventString)
{
    char detail[8192];
    snprintf(detail, sizeof detail, "%d %s", trkId, eventString ? eventString : "");
    record("TrackHomebase", detail);
}
