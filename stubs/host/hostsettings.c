/* Stands in for the native desktop host's own answers: reads [Host] of the INI file named by
   $QBHOST_INI. Linked into every native stand-in library under stubs/. */
#include "hostsettings.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

static char* trim(char* s)
{
    char* e;
    while (*s && isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

int ini_read(const char* path, const char* section, const char* key, char* out, int size)
{
    FILE* f;
    char line[4096];
    int insec = 0, found = 0;
    if (!path || !*path || !(f = fopen(path, "r"))) return 0;
    while (!found && fgets(line, sizeof line, f)) {
        char* s = trim(line);
        char* eq;
        if (*s == ';' || *s == '#' || !*s) continue;
        if (*s == '[') {
            char* close = strchr(s, ']');
            if (close) *close = 0;
            insec = strcasecmp(trim(s + 1), section) == 0;
            continue;
        }
        if (!insec || !(eq = strchr(s, '='))) continue;
        *eq = 0;
        if (strcasecmp(trim(s), key) == 0) {
            char* v = trim(eq + 1);
            size_t n = strlen(v);
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v[n - 1] = 0; v++; }
            snprintf(out, size, "%s", v);
            found = 1;
        }
    }
    fclose(f);
    return found;
}

const char* host_setting(const char* key, const char* dflt)
{
    static __thread char value[8][4096];
    static __thread int next;
    char* v = value[next++ & 7];
    if (ini_read(getenv("QBHOST_INI"), "Host", key, v, sizeof value[0])) return v;
    return dflt;
}

int host_setting_int(const char* key, int dflt)
{
    const char* v = host_setting(key, NULL);
    return v && *v ? atoi(v) : dflt;
}

void host_log_call(const char* what)
{
    char path[4200];
    const char* dir = host_setting("LogFolder", NULL);
    FILE* f;
    time_t now = time(NULL);
    char stamp[32];
    if (!dir || !*dir) dir = host_setting("DataFolder", ".");
    snprintf(path, sizeof path, "%s/HostCalls.log", dir);
    if (!(f = fopen(path, "a"))) return;
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s %s\n", stamp, what);
    fclose(f);
}

int ini_write(const char* path, const char* section, const char* key, const char* value)
{
    FILE* f;
    FILE* out;
    char line[4096], copy[4096], tmp[4200];
    char* text = NULL;
    size_t len = 0;
    int insec = 0, seen = 0, done = 0;
    if (!path || !*path || !section) return 0;
    out = open_memstream(&text, &len);
    if ((f = fopen(path, "r"))) {
        while (fgets(line, sizeof line, f)) {
            char* s;
            char* eq;
            snprintf(copy, sizeof copy, "%s", line);
            s = trim(copy);
            if (*s == '[') {
                char* close = strchr(s, ']');
                if (close) *close = 0;
                if (insec && !done && key && value) { fprintf(out, "%s=%s\n", key, value); done = 1; }
                insec = strcasecmp(trim(s + 1), section) == 0;
                seen |= insec;
                if (insec && !key) continue;
            } else if (insec && !key) {
                continue;
            } else if (insec && (eq = strchr(s, '=')) && (*eq = 0, strcasecmp(trim(s), key) == 0)) {
                if (value && !done) fprintf(out, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
            fputs(line, out);
            if (!strchr(line, '\n')) fputc('\n', out);
        }
        fclose(f);
    }
    if (key && value && !done) {
        if (!seen) fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    fclose(out);
    snprintf(tmp, sizeof tmp, "%s.%d.tmp", path, (int)getpid());
    if (!(f = fopen(tmp, "w"))) { free(text); return 0; }
    fwrite(text, 1, len, f);
    free(text);
    if (fclose(f) != 0 || rename(tmp, path) != 0) { remove(tmp); return 0; }
    return 1;
}

char* host_path(char* p)
{
    char* c;
    for (c = p; c && *c; c++) if (*c == '\\') *c = '/';
    return p;
}

unsigned int host_message_id(const char* name)
{
    unsigned int h = 2166136261u;
    for (; *name; name++) h = (h ^ (unsigned char)tolower((unsigned char)*name)) * 16777619u;
    return 0xC000 + h % 0x4000;
}

char* host_strdup(const char* s)
{
    return s ? strdup(s) : NULL;
}

char* host_read_file(const char* path)
{
    FILE* f = fopen(path, "rb");
    long size;
    char* text;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    text = malloc(size + 1);
    text[fread(text, 1, size, f)] = 0;
    fclose(f);
    return text;
}

int host_write_file(const char* path, const char* text)
{
    FILE* f = fopen(path, "wb");
    if (!f) return 0;
    fputs(text, f);
    return fclose(f) == 0;
}
