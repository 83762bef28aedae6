/* Stands in for advapi32.dll's registry functions (RegOpenKeyExA, RegCreateKeyExA, RegQueryValueExA,
   RegSetValueExA, RegCloseKey), the ANSI forms 048 and 056 import with 32-bit handles. The registry is an
   INI file: [Host] RegistryFile of QBHOST_INI, else <DataFolder>/Registry.ini. A key is a section named by
   its root and path ("HKEY_LOCAL_MACHINE\SOFTWARE\..."); its values are the section's lines: "dword:<n>" is
   a REG_DWORD, anything else a REG_SZ. */
#include "hostsettings.h"
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define REG_SZ 1
#define REG_DWORD 4
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define MAX_KEYS 256

static char* open_keys[MAX_KEYS];

static const char* registry_file(char* buf, size_t n)
{
    const char* f = host_setting("RegistryFile", "");
    if (*f) snprintf(buf, n, "%s", f);
    else snprintf(buf, n, "%s/Registry.ini", host_setting("DataFolder", "."));
    return host_path(buf);
}

static const char* root_name(uint32_t h)
{
    switch (h) {
    case 0x80000000u: return "HKEY_CLASSES_ROOT";
    case 0x80000001u: return "HKEY_CURRENT_USER";
    case 0x80000002u: return "HKEY_LOCAL_MACHINE";
    case 0x80000003u: return "HKEY_USERS";
    }
    return NULL;
}

/* The full path of a root or open key handle, or NULL. */
static const char* key_path(uint32_t h)
{
    if (root_name(h)) return root_name(h);
    if (h >= 1 && h <= MAX_KEYS) return open_keys[h - 1];
    return NULL;
}

static int section_exists(const char* section)
{
    char file[4200], line[4300];
    FILE* f = fopen(registry_file(file, sizeof file), "r");
    int found = 0;
    size_t n = strlen(section);
    if (!f) return 0;
    while (!found && fgets(line, sizeof line, f)) {
        char* p = line;
        while (isspace((unsigned char)*p)) p++;
        if (*p == '[' && strncasecmp(p + 1, section, n) == 0 && p[1 + n] == ']') found = 1;
    }
    fclose(f);
    return found;
}

static int open_key(uint32_t hKey, const char* subKey, int mustExist, int32_t* result)
{
    const char* base = key_path(hKey);
    char path[4200];
    int i;
    if (!base) return ERROR_INVALID_HANDLE;
    if (subKey && *subKey) snprintf(path, sizeof path, "%s\\%s", base, subKey);
    else snprintf(path, sizeof path, "%s", base);
    if (mustExist && !section_exists(path)) return ERROR_FILE_NOT_FOUND;
    for (i = 0; i < MAX_KEYS; i++) {
        if (!open_keys[i]) {
            open_keys[i] = strdup(path);
            if (result) *result = i + 1;
            return 0;
        }
    }
    return ERROR_INVALID_HANDLE;
}

int32_t RegOpenKeyExA(uint32_t hKey, const char* subKey, int32_t options, int32_t sam, int32_t* result)
{
    return open_key(hKey, subKey, 1, result);
}

int32_t RegCreateKeyExA(uint32_t hKey, const char* subKey, int32_t reserved, const char* cls, int32_t options,
                        int32_t sam, int32_t security, int32_t* result, int32_t* disposition)
{
    int created = 0, rc;
    const char* base = key_path(hKey);
    char path[4200], file[4200];
    if (!base) return ERROR_INVALID_HANDLE;
    snprintf(path, sizeof path, "%s\\%s", base, subKey ? subKey : "");
    if (!section_exists(path)) {
        /* A key with no values yet: the section holds one empty default value. */
        ini_write(registry_file(file, sizeof file), path, "@", "");
        created = 1;
    }
    rc = open_key(hKey, subKey, 0, result);
    if (rc == 0 && disposition) *disposition = created ? 1 : 2;
    return rc;
}

int32_t RegCloseKey(uint32_t hKey)
{
    if (hKey >= 1 && hKey <= MAX_KEYS && open_keys[hKey - 1]) {
        free(open_keys[hKey - 1]);
        open_keys[hKey - 1] = NULL;
        return 0;
    }
    return root_name(hKey) ? 0 : ERROR_INVALID_HANDLE;
}

/* data may come as a 32-bit zero from the callers' "int lpData" form: such a pointer is taken as NULL. */
int32_t RegQueryValueExA(uint32_t hKey, const char* name, int32_t reserved, int32_t* type, void* data, int32_t* cbData)
{
    const char* path = key_path(hKey);
    char file[4200], value[4096];
    int32_t t, size;
    uint32_t dword = 0;
    if (!path) return ERROR_INVALID_HANDLE;
    if (!ini_read(registry_file(file, sizeof file), path, name && *name ? name : "@", value, sizeof value))
        return ERROR_FILE_NOT_FOUND;
    if (strncasecmp(value, "dword:", 6) == 0) {
        t = REG_DWORD; size = 4; dword = (uint32_t)strtoul(value + 6, NULL, 0);
    } else {
        t = REG_SZ; size = (int32_t)strlen(value) + 1;
    }
    if (type) *type = t;
    if ((uint32_t)(uintptr_t)data == 0) {
        if (cbData) *cbData = size;
        return 0;
    }
    if (!cbData || *cbData < size) {
        if (cbData) *cbData = size;
        return ERROR_MORE_DATA;
    }
    if (t == REG_DWORD) memcpy(data, &dword, 4);
    else memcpy(data, value, size);
    *cbData = size;
    return 0;
}

int32_t RegSetValueExA(uint32_t hKey, const char* name, int32_t reserved, int32_t type, const void* data, int32_t cbData)
{
    const char* path = key_path(hKey);
    char file[4200], value[4096];
    if (!path) return ERROR_INVALID_HANDLE;
    if (type == REG_DWORD) {
        uint32_t d = 0;
        memcpy(&d, data, 4);
        snprintf(value, sizeof value, "dword:%u", d);
    } else {
        int n = cbData < (int32_t)sizeof value ? cbData : (int32_t)sizeof value - 1;
        if (n < 0) n = 0;
        memcpy(value, data, n);
        value[n] = 0;
    }
    return ini_write(registry_file(file, sizeof file), path, name && *name ? name : "@", value) ? 0 : 5;
}
