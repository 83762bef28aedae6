/* Stands in for Prefs.dll, the host's user preferences: the sync manager's users of the company file.
   A new user gets a fresh name and a random password, handed back in the caller's struct; the user
   list is section [SMUsers] of the preferences file (PrefsFile, default <DataFolder>/HostPrefs.ini),
   which keeps the names only. The host exports these under decorated C++ names, which an ELF library
   cannot carry (the linker reads "@@" as a symbol version): the caller's assembly maps them with a
   dllentry in its .dll.config (see stubs/README.md). */
#include "hostsettings.h"
#include <stdio.h>
#include <string.h>

typedef struct {
    int CredentialProviderVersion;
    int LengthUsername;
    int LengthPassword;
    char ExtraData[32];
    unsigned char Username[256];
    unsigned char Password[256];
} SMNewUserInfo;

static const char* prefs_file(void)
{
    static __thread char path[4200];
    const char* file = host_setting("PrefsFile", NULL);
    if (file) snprintf(path, sizeof path, "%s", file);
    else snprintf(path, sizeof path, "%s/HostPrefs.ini", host_setting("DataFolder", "."));
    return host_path(path);
}

unsigned short PrefUserAddSMUser(SMNewUserInfo* info)
{
    static const char chars[] = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
    unsigned char random[16];
    char name[64], value[8];
    int n, i;
    FILE* f = fopen("/dev/urandom", "rb");
    if (!f || fread(random, 1, sizeof random, f) != sizeof random) { if (f) fclose(f); return 0; }
    fclose(f);
    for (n = 1; ini_read(prefs_file(), "SMUsers", (snprintf(name, sizeof name, "SyncManager%d", n), name), value, sizeof value); n++) {}
    if (!ini_write(prefs_file(), "SMUsers", name, "1")) return 0;
    memset(info, 0, sizeof *info);
    info->CredentialProviderVersion = 1;
    info->LengthUsername = (int)strlen(name);
    memcpy(info->Username, name, strlen(name));
    info->LengthPassword = sizeof random;
    for (i = 0; i < (int)sizeof random; i++) info->Password[i] = chars[random[i] % (sizeof chars - 1)];
    return 1;
}

unsigned short DeleteSMUsers(void)
{
    return ini_write(prefs_file(), "SMUsers", NULL, NULL);
}
