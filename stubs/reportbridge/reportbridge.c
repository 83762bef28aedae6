/* Stands in for reportbridge.dll, the host's bridge to its report windows: the help "HapId" message is
   a registered window-message id; saving the report window's state is recorded in HostCalls.log. */
#include "hostsettings.h"

int GetWindowsHapIdMessage(void) { return host_message_id("ReportHapIdMessage"); }
void SaveRPTState(void) { host_log_call("reportbridge SaveRPTState"); }
