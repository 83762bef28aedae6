/* Stands in for QBDomain.DLL, the host's domain layer: turning on the Insights tab of the host's home
   page is recorded in HostCalls.log; printing an XPS document to PDF needs the host's printing and is
   recorded and answers failure (no PDF is written). */
#include "hostsettings.h"
#include <stdio.h>

void EnableInsightsTab(void) { host_log_call("QBDomain EnableInsightsTab"); }

int SaveXPSAsPDF(const char* xpsFileName, const char* pdfFileName)
{
    char line[8400];
    snprintf(line, sizeof line, "QBDomain SaveXPSAsPDF %s %s", xpsFileName, pdfFileName);
    host_log_call(line);
    return 0;
}
