/* Stands in for urlmon.dll's ObtainUserAgentString (Windows system library): the user agent string of the
   host's browser component, from the UserAgent setting (default a Windows desktop agent). The string is
   copied into the caller's buffer up to its size; -1 when it does not fit whole. */
#include "hostsettings.h"
#include <string.h>

int ObtainUserAgentString(unsigned int option, char* buffer, unsigned int* size)
{
    const char* ua = host_setting("UserAgent", "Mozilla/5.0 (Windows NT 10.0; Win64; x64)");
    size_t len = strlen(ua);
    (void)option;
    if (!buffer || !size || *size == 0) return -1;
    if (len + 1 > *size) {
        memcpy(buffer, ua, *size - 1);
        buffer[*size - 1] = 0;
        return -1;
    }
    memcpy(buffer, ua, len + 1);
    *size = (unsigned int)(len + 1);
    return 0;
}
