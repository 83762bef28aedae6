/* Stands in for FileMovement.DLL, the host installer's company-file mover. The product INI given by the
   caller lists company files as the values of section [FileList] (File1=..., any key names); the
   default company folder, the Program Files folder and whether the database server is installed come
   from the host settings (DefaultCompanyDirectory, ProgramFilesFolder, DBServerInstalled). Files are
   really moved and the INI's entry is rewritten to the new place. */
#include "hostsettings.h"
#include <fnmatch.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

void GetDefaultCompanyDirectory(char* defaultCompanyDir)
{
    strcpy(defaultCompanyDir, host_setting("DefaultCompanyDirectory", host_setting("DataFolder", "")));
}

/* Lists the INI's company files whose names match the pattern's name part (e.g. "*.qbw"), each
   followed by '|'; with onlyProgFiles, only those under the Program Files folder. */
void GetINIList(const char* iniLoc, const char* destinationFile, int onlyProgFiles, char* iniList)
{
    char ini[4200], pattern[4200], line[4200], progFiles[4200];
    const char* namePattern;
    FILE* f;
    int inList = 0;
    iniList[0] = 0;
    snprintf(ini, sizeof ini, "%s", iniLoc);
    snprintf(pattern, sizeof pattern, "%s", destinationFile);
    snprintf(progFiles, sizeof progFiles, "%s", host_setting("ProgramFilesFolder", "/opt"));
    host_path(progFiles);
    namePattern = strrchr(host_path(pattern), '/') ? strrchr(pattern, '/') + 1 : pattern;
    if (!(f = fopen(host_path(ini), "r"))) return;
    while (fgets(line, sizeof line, f)) {
        char* eq;
        char* file;
        char* name;
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') { inList = strncasecmp(line, "[FileList]", 10) == 0; continue; }
        if (!inList || !(eq = strchr(line, '='))) continue;
        file = host_path(eq + 1);
        while (*file == ' ') file++;
        name = strrchr(file, '/') ? strrchr(file, '/') + 1 : file;
        if (!*file || fnmatch(namePattern, name, FNM_CASEFOLD) != 0) continue;
        if (onlyProgFiles && strncmp(file, progFiles, strlen(progFiles)) != 0) continue;
        strcat(iniList, file);
        strcat(iniList, "|");
    }
    fclose(f);
}

/* A company file needs the database server on this computer when it is here and the server is not
   installed (DBServerInstalled=0). */
int NeedToInstallSybaseServer(const char* fileToCheck)
{
    char file[4200];
    snprintf(file, sizeof file, "%s", fileToCheck);
    return access(host_path(file), F_OK) == 0 && !host_setting_int("DBServerInstalled", 0);
}

static int copy_file(const char* from, const char* to)
{
    char buf[65536];
    size_t n;
    FILE* in = fopen(from, "rb");
    FILE* out = in ? fopen(to, "wb") : NULL;
    int ok = in && out;
    while (ok && (n = fread(buf, 1, sizeof buf, in)) > 0) ok = fwrite(buf, 1, n, out) == n;
    if (in) fclose(in);
    if (out && fclose(out) != 0) ok = 0;
    return ok;
}

/* Moves sourceFile to destinationFile and points the INI's [FileList] entry at the new place. */
int MoveFiles(const char* sourceFile, const char* destinationFile, const char* iniFile, const char* commonDataDirectory)
{
    char src[4200], dst[4200], ini[4200], line[4200], key[4200];
    FILE* f;
    int inList = 0;
    snprintf(src, sizeof src, "%s", sourceFile);
    snprintf(dst, sizeof dst, "%s", destinationFile);
    snprintf(ini, sizeof ini, "%s", iniFile);
    host_path(src), host_path(dst), host_path(ini);
    if (access(dst, F_OK) == 0) return 0;
    if (rename(src, dst) != 0) {
        if (!copy_file(src, dst)) { remove(dst); return 0; }
        remove(src);
    }
    key[0] = 0;
    if ((f = fopen(ini, "r"))) {
        while (!key[0] && fgets(line, sizeof line, f)) {
            char* eq;
            char* value;
            line[strcspn(line, "\r\n")] = 0;
            if (line[0] == '[') { inList = strncasecmp(line, "[FileList]", 10) == 0; continue; }
            if (!inList || !(eq = strchr(line, '='))) continue;
            *eq = 0;
            value = host_path(eq + 1);
            while (*value == ' ') value++;
            if (strcmp(value, src) == 0) snprintf(key, sizeof key, "%s", line);
        }
        fclose(f);
    }
    if (key[0]) ini_write(ini, "FileList", key, dst);
    return 1;
}
