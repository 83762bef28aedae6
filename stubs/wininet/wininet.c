/* Stands in for wininet.dll's InternetGetConnectedState (Windows system library). The connection
   state comes from the ConnectionState setting (the Windows flags: 0x01 modem, 0x02 LAN, 0x04 proxy,
   0x20 offline; 0 = no connection); without it, a network interface other than loopback that is up
   counts as a LAN connection. InternetSetOption is recorded. */
#include "hostsettings.h"
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>
#include <stdio.h>

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_OFFLINE 0x20

int InternetGetConnectedState(int* lpdwFlags, int dwReserved)
{
    int flags = host_setting_int("ConnectionState", -1);
    if (flags < 0) {
        struct ifaddrs* list;
        struct ifaddrs* i;
        flags = 0;
        if (getifaddrs(&list) == 0) {
            for (i = list; i; i = i->ifa_next)
                if (i->ifa_addr && (i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK))
                    flags = INTERNET_CONNECTION_LAN;
            freeifaddrs(list);
        }
    }
    if (lpdwFlags) *lpdwFlags = flags;
    return flags != 0 && !(flags & INTERNET_CONNECTION_OFFLINE);
}

/* InternetSetOption: the browser session options (e.g. 42, end the session: drops its cookies) are recorded in HostCalls.log. */
int InternetSetOption(void* hInternet, int option, void* buffer, int length)
{
    char line[64];
    snprintf(line, sizeof line, "wininet InternetSetOption %d", option);
    host_log_call(line);
    return 1;
}
