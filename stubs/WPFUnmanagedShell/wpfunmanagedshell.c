/* Stands in for the host's native WPFUnmanagedShell, the modal dialog frame that the native half of
   Intuit.QBWindows keeps for a WPFShell: showing the frame modally and cancelling (closing) it act on the
   host's own windows, so both are recorded in HostCalls.log with the shell they were called on. */
#include "hostsettings.h"
#include <stdio.h>

static void shell_call(const char* what, const void* shell)
{
    char line[128];
    snprintf(line, sizeof line, "WPFUnmanagedShell %s %p", what, shell);
    host_log_call(line);
}

void WPFUnmanagedShell_ShowModelDialog(void* shell) { shell_call("ShowModelDialog", shell); }
void WPFUnmanagedShell_Cancel(void* shell) { shell_call("Cancel", shell); }
