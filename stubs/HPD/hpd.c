/* Stands in for HPD.dll, the host's home-page data library that the Insights tab (052) loads at run time
   to drill down into a report: each call is recorded in HostCalls.log (the host would open the report);
   GetData hands back the widget's preferences as its data (UTF-16, freed by the caller's marshaller),
   empty when none were set. */
#include "hostsettings.h"
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char prefs[4096];

int SetPreferences(int widgetId, const char* strPrefs, int needsDataRefresh)
{
    char line[4300];
    snprintf(prefs, sizeof prefs, "%s", strPrefs ? strPrefs : "");
    snprintf(line, sizeof line, "HPD SetPreferences %d %s %d", widgetId, prefs, needsDataRefresh);
    host_log_call(line);
    return 0;
}

int GetData(int widgetId, uint16_t** strData)
{
    char line[64];
    size_t n = strlen(prefs), i;
    uint16_t* text = malloc((n + 1) * 2);
    for (i = 0; i <= n; i++) text[i] = (unsigned char)prefs[i];
    strData[0] = text;
    snprintf(line, sizeof line, "HPD GetData %d", widgetId);
    host_log_call(line);
    return 0;
}

int ExecuteCommand(int widgetId, int linkId, const char* strCmd)
{
    char line[4300];
    snprintf(line, sizeof line, "HPD ExecuteCommand %d %d %s", widgetId, linkId, strCmd ? strCmd : "");
    host_log_call(line);
    return 0;
}

int CleanupWidget(int widgetId)
{
    char line[64];
    prefs[0] = 0;
    snprintf(line, sizeof line, "HPD CleanupWidget %d", widgetId);
    host_log_call(line);
    return 0;
}

void ReleaseController(void)
{
    host_log_call("HPD ReleaseController");
}
