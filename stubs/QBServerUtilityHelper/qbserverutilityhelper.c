/* Stands in for QBServerUtilityHelper.Dll, the database server manager's helper: the host's release
   number comes from the ReleaseNumber setting. */
#include "hostsettings.h"

void GetQBReleaseNumber(int* qbReleaseNumber) { *qbReleaseNumber = host_setting_int("ReleaseNumber", 0); }
