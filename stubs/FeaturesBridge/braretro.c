/* Stands in for the FeaturesBridge.DLL exports that 050's BrareTro.ProxyToQB calls (payments and the
   chip card reader): answers from $QBHOST_INI ([Host] PaymentsTicket, section [SBSSettings]); what the
   host would store or log is written to HostCalls.log (and the no-fallback AIDs to [Host] of the file). */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* A service setting of the host's SBS settings (URLs, the reader's vendor token). */
char* GetSBSSettingsParameterFor(const char* key)
{
    char value[4096];
    if (!ini_read(getenv("QBHOST_INI"), "SBSSettings", key, value, sizeof value)) value[0] = 0;
    return host_strdup(value);
}

/* The host keeps the applications whose cards may not fall back to the stripe with the company. */
int SetEMVNoFallbackAIDs(const char* aids)
{
    char line[4200];
    snprintf(line, sizeof line, "FeaturesBridge SetEMVNoFallbackAIDs %s", aids ? aids : "");
    host_log_call(line);
    return ini_write(getenv("QBHOST_INI"), "Host", "EMVNoFallbackAIDs", aids);
}

/* The host's payments sign-in: signed in when its ticket is there. */
int SignInToPayments(void)
{
    host_log_call("FeaturesBridge SignInToPayments");
    return host_setting("PaymentsTicket", "")[0] != 0;
}

void LogErrorMessage(const char* message)
{
    char line[4200];
    snprintf(line, sizeof line, "FeaturesBridge LogErrorMessage %s", message ? message : "");
    host_log_call(line);
}
