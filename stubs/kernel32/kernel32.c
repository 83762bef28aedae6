/* Stands in for kernel32.dll (Windows system library), only for what jobs running here call: the INI
   profile functions read and write real INI files (ANSI/UTF-8 and UTF-16 forms), LocalFree releases
   memory handed out by the other stand-ins (crypt32), Sleep sleeps (the file-handle functions are in
   fileinfo.c). Backslashes in paths are taken as
   '/'. Mono's /etc/mono/config maps every "kernel32.dll" import (any case) to the process's own
   symbols, so this library serves the names "kernel32" and "Kernel32"; an assembly that imports
   "kernel32.dll" functions from here maps them in its .config (stubs/README.md). The memory-copy
   functions are Mono's own. */
#include "hostsettings.h"
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

long GetPrivateProfileStringA(const char* section, const char* key, const char* def, char* retVal, int size, const char* filePath)
{
    char path[4200];
    size_t n;
    if (size <= 0) return 0;
    snprintf(path, sizeof path, "%s", filePath ? filePath : "");
    if (!section || !key || !ini_read(host_path(path), section, key, retVal, size))
        snprintf(retVal, size, "%s", def ? def : "");
    n = strlen(retVal);
    return (long)n;
}

long WritePrivateProfileStringA(const char* section, const char* key, const char* val, const char* filePath)
{
    char path[4200];
    snprintf(path, sizeof path, "%s", filePath ? filePath : "");
    return ini_write(host_path(path), section, key, val);
}

long GetPrivateProfileString(const char* section, const char* key, const char* def, char* retVal, int size, const char* filePath)
{
    return GetPrivateProfileStringA(section, key, def, retVal, size, filePath);
}

long WritePrivateProfileString(const char* section, const char* key, const char* val, const char* filePath)
{
    return WritePrivateProfileStringA(section, key, val, filePath);
}

/* UTF-16 <-> UTF-8 for the W forms (malloc'd; NULL stays NULL); also used by fileinfo.c. */
__attribute__((visibility("hidden"))) char* to_utf8(const uint16_t* w)
{
    size_t n = 0, i, o = 0;
    char* s;
    if (!w) return NULL;
    while (w[n]) n++;
    s = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) s[o++] = (char)c;
        else if (c < 0x800) { s[o++] = 0xC0 | c >> 6; s[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { s[o++] = 0xE0 | c >> 12; s[o++] = 0x80 | ((c >> 6) & 0x3F); s[o++] = 0x80 | (c & 0x3F); }
        else { s[o++] = 0xF0 | c >> 18; s[o++] = 0x80 | ((c >> 12) & 0x3F); s[o++] = 0x80 | ((c >> 6) & 0x3F); s[o++] = 0x80 | (c & 0x3F); }
    }
    s[o] = 0;
    return s;
}

__attribute__((visibility("hidden"))) int to_utf16(const char* s, uint16_t* w, int size)
{
    const unsigned char* p = (const unsigned char*)s;
    int o = 0;
    while (*p && o < size - 1) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = (c & 0x07) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        else if (c >= 0xE0) { c = (c & 0x0F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        else if (c >= 0xC0) { c = (c & 0x1F) << 6; c |= *p++ & 0x3F; }
        if (c >= 0x10000) {
            if (o + 2 >= size) break;
            c -= 0x10000;
            w[o++] = 0xD800 + (c >> 10);
            c = 0xDC00 + (c & 0x3FF);
        }
        w[o++] = (uint16_t)c;
    }
    w[o] = 0;
    return o;
}

int GetPrivateProfileStringW(const uint16_t* section, const uint16_t* key, const uint16_t* def, uint16_t* retVal, int size, const uint16_t* filePath)
{
    char* s = to_utf8(section);
    char* k = to_utf8(key);
    char* d = to_utf8(def);
    char* f = to_utf8(filePath);
    char* value = malloc(size > 0 ? size * 3 + 1 : 1);
    int n = 0;
    if (size > 0) {
        GetPrivateProfileStringA(s, k, d, value, size * 3 + 1, f);
        n = to_utf16(value, retVal, size);
    }
    free(s), free(k), free(d), free(f), free(value);
    return n;
}

int WritePrivateProfileStringW(const uint16_t* section, const uint16_t* key, const uint16_t* val, const uint16_t* filePath)
{
    char* s = to_utf8(section);
    char* k = to_utf8(key);
    char* v = to_utf8(val);
    char* f = to_utf8(filePath);
    int ok = (int)WritePrivateProfileStringA(s, k, v, f);
    free(s), free(k), free(v), free(f);
    return ok;
}

void* LocalFree(void* hMem)
{
    free(hMem);
    return NULL;
}

void Sleep(int dwMilliseconds) { usleep((useconds_t)dwMilliseconds * 1000); }
