/* Stands in for FeaturesBridge.DLL as called by 026's ProxyToQBHelper and TrinityTracking (scheduled
   report e-mails): the company's memorized reports, their export as PDF, the stored PDF password and
   the usage tracking. The host's report engine and its password cipher are not here:
   - MemorizedReports in [Host] of $QBHOST_INI lists the memorized reports, "Group/Name;Group/Name".
   - ExportReportAsPdf writes a one-page PDF naming the report and the export time; a report that is
     not in the list answers 2 (the report could not be opened), a file that cannot be written 1.
     The PDF is not password protected (no PDF cipher here); a password asked for is recorded.
   - DecryptReportPassword hands the stored text back as it is.
   - TrackTrinityEvent is recorded in HostCalls.log. */
#include "hostsettings.h"
#include <stdio.h>
#include <string.h>
#include <time.h>

static void record(const char* name, const char* detail)
{
    char line[8192];
    snprintf(line, sizeof line, "FeaturesBridge %s %s", name, detail ? detail : "");
    host_log_call(line);
}

char* GetMemorizedReportsList(void) { return host_strdup(host_setting("MemorizedReports", "")); }

char* DecryptReportPassword(const char* encrypted) { return host_strdup(encrypted ? encrypted : ""); }

void TrackTrinityEvent(const char* eventName, const char* properties)
{
    char detail[4096];
    snprintf(detail, sizeof detail, "%s %s", eventName ? eventName : "", properties ? properties : "");
    record("TrackTrinityEvent", detail);
}

/* 1 when name is one of the memorized reports (the part after the group's '/'). */
static int is_memorized(const char* name)
{
    char list[8192];
    char* item;
    char* save = NULL;
    snprintf(list, sizeof list, "%s", host_setting("MemorizedReports", ""));
    for (item = strtok_r(list, ";", &save); item; item = strtok_r(NULL, ";", &save)) {
        char* slash = strchr(item, '/');
        if (strcmp(slash ? slash + 1 : item, name) == 0) return 1;
    }
    return 0;
}

int ExportReportAsPdf(const char* reportName, const char* pdfPath, const char* password)
{
    char text[1024], stream[1200], path[4200];
    long offsets[6];
    FILE* f;
    time_t now = time(NULL);
    int i;

    if (!reportName || !pdfPath || !is_memorized(reportName)) return 2;
    if (password && *password) record("ExportReportAsPdf", "password protection asked for, not applied");

    snprintf(text, sizeof text, "%s", reportName);
    for (i = 0; text[i]; i++)
        if (text[i] == '(' || text[i] == ')' || text[i] == '\\') text[i] = '_';
    snprintf(stream, sizeof stream, "BT /F1 14 Tf 72 720 Td (%s) Tj 0 -24 Td (Exported %.24s) Tj ET", text, ctime(&now));

    snprintf(path, sizeof path, "%s", pdfPath);
    f = fopen(host_path(path), "wb");
    if (!f) return 1;
    fputs("%PDF-1.4\n", f);
    offsets[1] = ftell(f); fputs("1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n", f);
    offsets[2] = ftell(f); fputs("2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n", f);
    offsets[3] = ftell(f);
    fputs("3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >> endobj\n", f);
    offsets[4] = ftell(f); fprintf(f, "4 0 obj << /Length %d >> stream\n%s\nendstream endobj\n", (int)strlen(stream), stream);
    offsets[5] = ftell(f); fputs("5 0 obj << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> endobj\n", f);
    offsets[0] = ftell(f);
    fputs("xref\n0 6\n0000000000 65535 f \n", f);
    for (i = 1; i <= 5; i++) fprintf(f, "%010ld 00000 n \n", offsets[i]);
    fprintf(f, "trailer << /Size 6 /Root 1 0 R >>\nstartxref\n%ld\n%%%%EOF\n", offsets[0]);
    return fclose(f) == 0 ? 0 : 1;
}
