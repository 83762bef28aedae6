/* Stands in for QBONLI32.DLL, the host's online-banking library: company and user preferences kept in
   the company database (here the INI file PrefsFile, default <DataFolder>/HostPrefs.ini, sections
   [Company] and [User]; values are kept as given, the host's at-rest encryption is not copied), the
   company file GUID and bank-feeds logging config from the settings, log posting over plain HTTP, and
   the online-banking workflow commands (recorded; the renaming-rules commands answered by olbaliases.c, any
   other's reply read from <DataFolder>/OLB/<command>.xml). */
#include "hostsettings.h"
#include <netdb.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

static const char* prefs_file(void)
{
    static __thread char path[4200];
    const char* file = host_setting("PrefsFile", NULL);
    if (file) snprintf(path, sizeof path, "%s", file);
    else snprintf(path, sizeof path, "%s/HostPrefs.ini", host_setting("DataFolder", "."));
    return host_path(path);
}

/* prefValue is the caller's buffer (DBPREFMAXLEN); an unknown preference reads as empty. */
void ReadPreferencesFromDB(const char* prefName, char* prefValue, int bEncrypt)
{
    if (!ini_read(prefs_file(), "Company", prefName, prefValue, 4096)) prefValue[0] = 0;
}
void WritePreferencesToDB(const char* prefName, const char* prefValue, int bEncrypt)
{
    ini_write(prefs_file(), "Company", prefName, prefValue);
}
void GetUserDBPreferences(const char* prefName, char* prefValue)
{
    if (!ini_read(prefs_file(), "User", prefName, prefValue, 4096)) prefValue[0] = 0;
}
void SetUserDBPreferences(const char* prefName, const char* prefValue)
{
    ini_write(prefs_file(), "User", prefName, prefValue);
}
int QBOLBWorkflow_SetAskBeforeCreatingPref(int newVal)
{
    char value[16];
    snprintf(value, sizeof value, "%d", newVal);
    return ini_write(prefs_file(), "Company", "OLBAskBeforeCreating", value) ? 0 : 1;
}

/* BSTR in and out, laid out as Mono makes them on Linux: a 4-byte byte count before UTF-16 text. */
void GetCompanyFileGuid(uint16_t** bstr)
{
    const char* guid = host_setting("CompanyGuid", "");
    size_t n = strlen(guid), i;
    uint32_t* block = malloc(4 + (n + 1) * 2);
    uint16_t* text = (uint16_t*)(block + 1);
    block[0] = (uint32_t)(n * 2);
    for (i = 0; i <= n; i++) text[i] = (unsigned char)guid[i];
    if (*bstr) free((char*)*bstr - 4);
    *bstr = text;
}

/* Bank-feeds logging config: the XML file PapyrusConfigFile. Returns the size it needs. */
int GetPapyrusConfigForBankFeeds(char* config, unsigned int bufSize)
{
    const char* path = host_setting("PapyrusConfigFile", "");
    FILE* f = fopen(path, "rb");
    long size = 0;
    if (bufSize) config[0] = 0;
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    if (size < (long)bufSize) config[fread(config, 1, size, f)] = 0;
    fclose(f);
    return (int)size + 1;
}

/* POSTs the payload to an http:// url; returns 1 when the server answers 2xx. */
int PostBankFeedsLogsToCloud(const char* url, const char* payload)
{
    char host[256], port[8] = "80", request[1024], reply[64];
    const char* hostStart;
    const char* slash;
    struct addrinfo hints = { 0 }, *ai;
    int fd, ok = 0, code = 0;
    size_t hostLen;
    if (strncmp(url, "http://", 7) != 0) { host_log_call("QBONLI32 PostBankFeedsLogsToCloud (not http) "); return 0; }
    hostStart = url + 7;
    slash = strchr(hostStart, '/');
    hostLen = slash ? (size_t)(slash - hostStart) : strlen(hostStart);
    if (hostLen >= sizeof host) return 0;
    memcpy(host, hostStart, hostLen);
    host[hostLen] = 0;
    if (strchr(host, ':')) { snprintf(port, sizeof port, "%s", strchr(host, ':') + 1); *strchr(host, ':') = 0; }
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &ai) != 0) return 0;
    fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (fd >= 0 && connect(fd, ai->ai_addr, ai->ai_addrlen) == 0) {
        snprintf(request, sizeof request, "POST %s HTTP/1.0\r\nHost: %s\r\nContent-Type: application/json\r\nContent-Length: %zu\r\n\r\n",
                 slash ? slash : "/", host, strlen(payload));
        if (write(fd, request, strlen(request)) > 0 && write(fd, payload, strlen(payload)) >= 0) {
            ssize_t n = read(fd, reply, sizeof reply - 1);
            if (n > 0) { reply[n] = 0; ok = sscanf(reply, "HTTP/%*s %d", &code) == 1 && code / 100 == 2; }
        }
    }
    if (fd >= 0) close(fd);
    freeaddrinfo(ai);
    return ok;
}

void InsightsLogsToIPD(const char* payload)
{
    char line[8192];
    snprintf(line, sizeof line, "QBONLI32 InsightsLogsToIPD %s", payload);
    host_log_call(line);
}

/* Online-banking workflow commands run in the host: recorded; the reply (if any) is the file
   <DataFolder>/OLB/<command>.xml. Returns 0 for success, as the callers expect. */
typedef struct { char* m_strData; unsigned int m_nSize; } stXML;
int olb_alias_command(const char* cmd, stXML* data);
int QBOLBWorkflow_ExecuteCmd(const char* strCmd, stXML* data)
{
    char line[8192], path[4200];
    FILE* f;
    int result;
    snprintf(line, sizeof line, "QBONLI32 QBOLBWorkflow_ExecuteCmd %s %s", strCmd, data->m_strData ? data->m_strData : "");
    host_log_call(line);
    if ((result = olb_alias_command(strCmd, data)) >= 0) return result;
    snprintf(path, sizeof path, "%s/OLB/%s.xml", host_setting("DataFolder", "."), strCmd);
    if ((f = fopen(path, "rb"))) {
        long size;
        char* reply;
        fseek(f, 0, SEEK_END);
        size = ftell(f);
        rewind(f);
        reply = malloc(size + 1);
        reply[fread(reply, 1, size, f)] = 0;
        fclose(f);
        free(data->m_strData);
        data->m_strData = reply;
        data->m_nSize = (unsigned int)strlen(reply);
    }
    return 0;
}

int QBOLB_RunAliasMgmtUI(void) { host_log_call("QBONLI32 QBOLB_RunAliasMgmtUI"); return 0; }
