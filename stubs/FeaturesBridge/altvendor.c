/* Stands in for FeaturesBridge.DLL's alternate-vendor calls (043's IProxyToQB), which the host answers from
   the company file. Here the company's vendor list is the JSON array in <DataFolder>/AlternateVendor/Vendors.json
   (VendRecNum, VendorName, LastCost, LastQty, LastDate, ...), and the vendor-item table is
   <DataFolder>/AlternateVendor/VendorItems.json: one row a line, one row per item and vendor, holding the
   table's columns; a save replaces the rows of the same item and vendor and stamps their ModifiedDate.
   UOM: the UOMEnabled setting (0). Tracking calls are recorded in HostCalls.log. */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

static const char* columns[] = { "VendRecNum", "ItemRecNum", "NameTypeID", "NameKind", "ItemCost", "ItemNotes",
                                 "LeadTime", "PurchaseUOM", "VendorPartNum" };

static const char* av_path(const char* name)
{
    static __thread char path[4200];
    char dir[4100];
    snprintf(dir, sizeof dir, "%s/AlternateVendor", host_setting("DataFolder", "."));
    mkdir(host_path(dir), 0777);
    snprintf(path, sizeof path, "%s/%s", dir, name);
    return path;
}

static char* read_text(const char* path)
{
    FILE* f = fopen(path, "rb");
    long size;
    char* text;
    if (!f) return host_strdup("");
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    text = malloc(size + 1);
    text[fread(text, 1, size, f)] = 0;
    fclose(f);
    return text;
}

/* End of the JSON value at p (just past it): a string, a nested object/array, or a plain word. */
static const char* value_end(const char* p)
{
    int depth = 0, quoted = 0;
    for (; *p; p++)
    {
        if (quoted) { if (*p == '\\' && p[1]) p++; else if (*p == '"') quoted = 0; if (!quoted && !depth) return p + 1; continue; }
        if (*p == '"') quoted = 1;
        else if (*p == '{' || *p == '[') depth++;
        else if (*p == '}' || *p == ']') { if (!depth) return p; if (!--depth) return p + 1; }
        else if (*p == ',' && !depth) return p;
    }
    return p;
}

/* The value of key in the object [obj, end) as its JSON text (pointer and length), or 0 when absent. */
static int member(const char* obj, const char* end, const char* key, const char** value)
{
    size_t n = strlen(key);
    const char* p = obj + 1;
    while (p < end && *p != '}')
    {
        const char* name;
        while (*p == ' ' || *p == ',' || *p == '\n' || *p == '\r' || *p == '\t') p++;
        if (*p != '"') return 0;
        name = p + 1;
        p = value_end(p);
        while (*p == ' ' || *p == ':') p++;
        if ((size_t)(p - name) >= n + 1 && strncmp(name, key, n) == 0 && name[n] == '"')
        {
            *value = p;
            return (int)(value_end(p) - p);
        }
        p = value_end(p);
    }
    return 0;
}

/* One table row made of the columns of obj, stamped with the time of saving. */
static void write_row(FILE* out, const char* obj, const char* end, const char* stamp)
{
    size_t i;
    for (i = 0; i < sizeof columns / sizeof *columns; i++)
    {
        const char* v;
        int n = member(obj, end, columns[i], &v);
        fprintf(out, "%s\"%s\":%.*s", i ? "," : "{", columns[i], n ? n : 4, n ? v : "null");
    }
    fprintf(out, ",\"ModifiedDate\":\"%s\"}\n", stamp);
}

static long long number_of(const char* obj, const char* end, const char* key)
{
    const char* v;
    return member(obj, end, key, &v) ? atoll(v) : -1;
}

char* GetVendorEdlistDetails(long long itemRecNum)
{
    char* vendors = read_text(av_path("Vendors.json"));
    char* text = malloc(strlen(vendors) + 32);
    sprintf(text, "{\"VendorEdlist\":%s}", *vendors ? vendors : "[]");
    free(vendors);
    return text;
}

char* GetVendorItemDetailsFromDB(long long itemRecNum)
{
    char* rows = read_text(av_path("VendorItems.json"));
    char* text = malloc(strlen(rows) + 32);
    char* line = strtok(rows, "\n");
    size_t n = sprintf(text, "{\"VendorItemData\":[");
    for (; line; line = strtok(NULL, "\n"))
        if (number_of(line, line + strlen(line), "ItemRecNum") == itemRecNum)
            n += sprintf(text + n, "%s%s", text[n - 1] == '[' ? "" : ",", line);
    strcpy(text + n, "]}");
    free(rows);
    return text;
}

/* jsonRows: the JSON array of rows to store. Kept rows are those of another item or vendor than any saved. */
int SaveVendorItemDataToDB(const char* jsonRows)
{
    const char* p = jsonRows ? jsonRows + strspn(jsonRows, " \r\n\t") : "";
    const char *obj, *end;
    char stamp[16], tmpName[4200];
    char* rows;
    char* line;
    time_t now = time(NULL);
    FILE* out;
    if (*p != '[') return 0;
    strftime(stamp, sizeof stamp, "%Y%m%d%H%M%S", localtime(&now));
    snprintf(tmpName, sizeof tmpName, "%s.tmp", av_path("VendorItems.json"));
    rows = read_text(av_path("VendorItems.json"));
    if (!(out = fopen(tmpName, "wb"))) { free(rows); return 0; }
    for (line = strtok(rows, "\n"); line; line = strtok(NULL, "\n"))
    {
        const char* lineEnd = line + strlen(line);
        int replaced = 0;
        for (obj = strchr(p, '{'); obj && !replaced; obj = strchr(end, '{'))
        {
            end = value_end(obj);
            replaced = number_of(obj, end, "ItemRecNum") == number_of(line, lineEnd, "ItemRecNum")
                       && number_of(obj, end, "VendRecNum") == number_of(line, lineEnd, "VendRecNum");
        }
        if (!replaced) fprintf(out, "%s\n", line);
    }
    for (obj = strchr(p, '{'); obj; obj = strchr(end, '{'))
    {
        end = value_end(obj);
        write_row(out, obj, end, stamp);
    }
    free(rows);
    return fclose(out) == 0 && rename(tmpName, av_path("VendorItems.json")) == 0;
}

int CheckIfUOMIsEnabled(void) { return host_setting_int("UOMEnabled", 0) != 0; }

void TrackAlternateVendorSelection(const char* trackingString)
{
    char what[1100];
    snprintf(what, sizeof what, "TrackAlternateVendorSelection %s", trackingString ? trackingString : "");
    host_log_call(what);
}
