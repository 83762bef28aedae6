/* Stands in for the FeaturesBridge.DLL exports that take 050's SPA eligibility and migration answers
   (BrareTro's *TaskNativeMainThreadCommunicator) on to the host's main thread: each answer is written to
   HostCalls.log, its fields separated by '|'. */
#include "hostsettings.h"
#include <stdio.h>

typedef struct { const char* status; const char* ipnlogin; const char* qbms; const char* ipn; } SPAEligibilityStatus;
typedef struct { const char* realmId; const char* emailAddress; const char* status; const char* orderId; const char* merchantAccountNumber; } SPAMigrationStatus;

#define S(x) ((x) ? (x) : "")

void OnSPAEligibilityStatus(const SPAEligibilityStatus* s)
{
    char line[4200];
    snprintf(line, sizeof line, "FeaturesBridge OnSPAEligibilityStatus %s|%s|%s|%s", S(s->status), S(s->ipnlogin), S(s->qbms), S(s->ipn));
    host_log_call(line);
}

void OnSPAMigrationStatus(const SPAMigrationStatus* s)
{
    char line[4200];
    snprintf(line, sizeof line, "FeaturesBridge OnSPAMigrationStatus %s|%s|%s|%s|%s", S(s->realmId), S(s->emailAddress), S(s->status),
             S(s->orderId), S(s->merchantAccountNumber));
    host_log_call(line);
}
