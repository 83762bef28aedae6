/* Stands in for kernel32.dll's file-handle functions that 032's DirInfoExtension calls to tell a local data folder
   from a network one: CreateFileW (OPEN_EXISTING) opens the path, CloseHandle closes it, GetFinalPathNameByHandleW
   answers the path in the volume-DOS form ("\\?\" + the real local path, which has no drive letter here;
   "\\?\UNC\server\share\..." on a network file system) and GetFileInformationByHandleEx(FileRemoteProtocolInfo)
   answers the remote protocol of a network file system (SMB for cifs/smb3/smbfs, NFS for nfs/nfs4; version from the
   mount's "vers=" option; loopback flag for a server on this machine) and fails with ERROR_INVALID_PARAMETER on a
   local one, as Windows does. The file system a path lies on is the longest mount point above it in the mount
   table: [Host] MountTable of QBHOST_INI, else /proc/self/mounts. Errors are Win32 codes left in errno, which Mono
   hands to Marshal.GetLastWin32Error. */
#include "hostsettings.h"
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_BAD_LENGTH 24
#define ERROR_GEN_FAILURE 31
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define OPEN_EXISTING 3
#define FILE_FLAG_BACKUP_SEMANTICS 0x02000000u
#define FileRemoteProtocolInfo 0x0D
#define WNNC_NET_SMB 0x00020000u
#define WNNC_NET_MS_NFS 0x00420000u
#define REMOTE_PROTOCOL_FLAG_LOOPBACK 1u

/* FILE_REMOTE_PROTOCOL_INFORMATION as Windows lays it out (116 bytes). */
typedef struct {
    uint16_t StructureVersion, StructureSize;
    uint32_t Protocol;
    uint16_t ProtocolMajorVersion, ProtocolMinorVersion, ProtocolRevision, Reserved;
    uint32_t Flags;
    uint32_t GenericReserved[8];
    uint32_t ProtocolSpecific[16];
} remote_protocol_info;

typedef struct {
    char source[1024], dir[4096], type[64], options[1024];
} mount_entry;

/* UTF-16 <-> UTF-8, in kernel32.c */
char* to_utf8(const uint16_t* w);
int to_utf16(const char* s, uint16_t* w, int size);

static int win32_error(int err)
{
    switch (err) {
    case ENOENT: return ERROR_FILE_NOT_FOUND;
    case ENOTDIR: case ENAMETOOLONG: return ERROR_PATH_NOT_FOUND;
    case EACCES: case EPERM: return ERROR_ACCESS_DENIED;
    default: return ERROR_GEN_FAILURE;
    }
}

intptr_t CreateFileW(const uint16_t* fileName, uint32_t access, uint32_t share, void* security, uint32_t disposition,
                     uint32_t flags, void* templateFile)
{
    char* path;
    struct stat st;
    int fd, err;
    (void)access, (void)share, (void)security, (void)templateFile;
    if (!fileName) { errno = ERROR_INVALID_PARAMETER; return -1; }
    if (disposition != OPEN_EXISTING) { errno = ERROR_NOT_SUPPORTED; return -1; }
    path = host_path(to_utf8(fileName));
    fd = open(path, O_RDONLY | O_CLOEXEC);
    err = errno;
    free(path);
    if (fd < 0) { errno = win32_error(err); return -1; }
    /* a folder opens only with backup semantics */
    if (fstat(fd, &st) == 0 && S_ISDIR(st.st_mode) && !(flags & FILE_FLAG_BACKUP_SEMANTICS)) {
        close(fd);
        errno = ERROR_ACCESS_DENIED;
        return -1;
    }
    return fd;
}

int CloseHandle(intptr_t handle)
{
    if (handle < 0 || close((int)handle) != 0) { errno = ERROR_INVALID_HANDLE; return 0; }
    return 1;
}

/* The real path of an open handle. */
static int handle_path(intptr_t handle, char* out, size_t size)
{
    char link[64];
    ssize_t n;
    if (handle < 0) return 0;
    snprintf(link, sizeof link, "/proc/self/fd/%d", (int)handle);
    n = readlink(link, out, size - 1);
    if (n <= 0) return 0;
    out[n] = 0;
    return 1;
}

/* Undoes the octal escapes (\040 for a space) of a mount table field, in place. */
static void unescape(char* s)
{
    char* o = s;
    for (; *s; s++) {
        if (s[0] == '\\' && s[1] >= '0' && s[1] <= '7' && s[2] >= '0' && s[2] <= '7' && s[3] >= '0' && s[3] <= '7') {
            *o++ = (char)((s[1] - '0') * 64 + (s[2] - '0') * 8 + (s[3] - '0'));
            s += 3;
        } else *o++ = *s;
    }
    *o = 0;
}

/* The mount the path lies on (longest mount point above it). Returns 1 when found. */
static int find_mount(const char* path, mount_entry* found)
{
    FILE* f = fopen(host_setting("MountTable", "/proc/self/mounts"), "r");
    char line[8192];
    mount_entry m;
    size_t best = 0;
    if (!f) return 0;
    while (fgets(line, sizeof line, f)) {
        size_t n;
        if (sscanf(line, "%1023s %4095s %63s %1023s", m.source, m.dir, m.type, m.options) != 4) continue;
        unescape(m.source), unescape(m.dir);
        n = strlen(m.dir);
        while (n > 1 && m.dir[n - 1] == '/') m.dir[--n] = 0;
        if (strncmp(path, m.dir, n) != 0 || (n > 1 && path[n] != 0 && path[n] != '/')) continue;
        if (n >= best) { best = n; *found = m; }
    }
    fclose(f);
    return best > 0;
}

/* The remote protocol of a file system type, or 0 for a local one. */
static uint32_t network_protocol(const char* type)
{
    if (!strcmp(type, "cifs") || !strcmp(type, "smb3") || !strcmp(type, "smbfs")) return WNNC_NET_SMB;
    if (!strcmp(type, "nfs") || !strcmp(type, "nfs4")) return WNNC_NET_MS_NFS;
    return 0;
}

/* "//server/share/sub" (SMB) or "server:/export/sub" (NFS) as "server\share\sub"; the server alone in *server. */
static void unc_of_source(const char* source, char* out, size_t size, char* server, size_t serverSize)
{
    const char* s = source;
    const char* colon = strchr(source, ':');
    size_t i, n;
    while (*s == '/' || *s == '\\') s++;
    if (source[0] != '/' && colon) {
        n = (size_t)(colon - source);
        snprintf(out, size, "%.*s\\%s", (int)n, source, colon[1] == '/' ? colon + 2 : colon + 1);
    } else snprintf(out, size, "%s", s);
    for (i = 0; out[i]; i++) if (out[i] == '/') out[i] = '\\';
    n = strcspn(out, "\\");
    snprintf(server, serverSize, "%.*s", (int)n, out);
}

int GetFinalPathNameByHandleW(intptr_t handle, uint16_t* filePath, int length, int flags)
{
    char path[4096], result[8192 + 16], unc[2048], server[256];
    mount_entry m;
    size_t i, n;
    (void)flags;
    if (!handle_path(handle, path, sizeof path)) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (find_mount(path, &m) && network_protocol(m.type)) {
        size_t d = strcmp(m.dir, "/") ? strlen(m.dir) : 0;
        unc_of_source(m.source, unc, sizeof unc, server, sizeof server);
        snprintf(result, sizeof result, "\\\\?\\UNC\\%s%s", unc, path + d);
        for (i = 0; result[i]; i++) if (result[i] == '/') result[i] = '\\';
    } else snprintf(result, sizeof result, "\\\\?\\%s", path);
    {
        /* the length in UTF-16 units; a buffer too small gets the size it needs */
        uint16_t* w = malloc((strlen(result) + 1) * sizeof(uint16_t));
        n = (size_t)to_utf16(result, w, (int)strlen(result) + 1);
        if (filePath && length > (int)n) memcpy(filePath, w, (n + 1) * sizeof(uint16_t));
        free(w);
        return filePath && length > (int)n ? (int)n : (int)n + 1;
    }
}

/* "vers=3.1.1" of the mount options into major, minor, revision. */
static void protocol_version(const char* options, remote_protocol_info* info)
{
    const char* v = strstr(options, "vers=");
    unsigned major = 0, minor = 0, revision = 0;
    if (v && (v == options || v[-1] == ',')) sscanf(v + 5, "%u.%u.%u", &major, &minor, &revision);
    info->ProtocolMajorVersion = (uint16_t)major;
    info->ProtocolMinorVersion = (uint16_t)minor;
    info->ProtocolRevision = (uint16_t)revision;
}

static int is_loopback(const char* server)
{
    return !strncmp(server, "127.", 4) || !strcmp(server, "::1") || !strcasecmp(server, "localhost");
}

int GetFileInformationByHandleEx(intptr_t handle, int infoClass, void* info, int bufferSize)
{
    char path[4096], unc[2048], server[256];
    mount_entry m;
    remote_protocol_info r;
    if (infoClass != FileRemoteProtocolInfo) { errno = ERROR_INVALID_PARAMETER; return 0; }
    if (bufferSize < (int)sizeof r) { errno = ERROR_BAD_LENGTH; return 0; }
    if (!handle_path(handle, path, sizeof path)) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (!find_mount(path, &m) || !network_protocol(m.type)) { errno = ERROR_INVALID_PARAMETER; return 0; }
    memset(&r, 0, sizeof r);
    memcpy(&r, info, 4);   /* the caller's StructureVersion and StructureSize */
    r.Protocol = network_protocol(m.type);
    protocol_version(m.options, &r);
    unc_of_source(m.source, unc, sizeof unc, server, sizeof server);
    if (is_loopback(server)) r.Flags |= REMOTE_PROTOCOL_FLAG_LOOPBACK;
    memcpy(info, &r, sizeof r);
    return 1;
}
