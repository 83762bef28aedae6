/* Stands in for RealmMgmt.DLL, the host's realm management: whether the embedded Chromium browser is
   on comes from the CEFEnabled setting. */
#include "hostsettings.h"

int CheckIfCEFEnabled(void) { return host_setting_int("CEFEnabled", 0) != 0; }
