/* Stands in for the host's side of the bank-feed renaming rules (036's rules screens), reached through
   QBOLBWorkflow_ExecuteCmd: the company's rules kept in <DataFolder>/OLB/Aliases.xml (a <TxnMappingRules>
   packet, the one the host hands the screens), the never-auto-create rule keys in the company preferences
   (PrefsFile [Company] OLBTNARules), and "Add New" of a name or an account added to the host's lists
   <DataFolder>/OLB/GetQBNames.xml and GetQBAccounts.xml (the replies of GetQBNames / GetQBAccounts). */
#include "hostsettings.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char* m_strData; unsigned int m_nSize; } stXML;

static const char* olb_file(const char* name)
{
    static __thread char path[4200];
    snprintf(path, sizeof path, "%s/OLB/%s", host_setting("DataFolder", "."), name);
    return host_path(path);
}

static void reply(stXML* data, const char* text)
{
    free(data->m_strData);
    data->m_strData = host_strdup(text);
    data->m_nSize = (unsigned int)strlen(text);
}

/* The lists are the host's replies, whose text the screens HTML-decode before reading the XML: the request's
   (XML-encoded) value with each '&' encoded once more, into out. */
static void reply_encode(const char* value, char* out, size_t size)
{
    size_t n = 0;
    for (; *value && n + 5 < size; value++) {
        if (*value == '&') { memcpy(out + n, "&amp;", 5); n += 5; }
        else out[n++] = *value;
    }
    out[n] = 0;
}

/* A malloc'd string: text with [at, at+cut) replaced by insert. */
static char* splice(const char* text, size_t at, size_t cut, const char* insert)
{
    size_t n = strlen(text), m = strlen(insert);
    char* out = malloc(n - cut + m + 1);
    memcpy(out, text, at);
    memcpy(out + at, insert, m);
    strcpy(out + at + m, text + at + cut);
    return out;
}

/* The text between <tag> and </tag> after from (malloc'd), or NULL. */
static char* element_text(const char* from, const char* tag)
{
    char open[64], close[64];
    const char *s, *e;
    char* out;
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    if (!(s = strstr(from, open))) return NULL;
    s += strlen(open);
    if (!(e = strstr(s, close))) return NULL;
    out = malloc(e - s + 1);
    memcpy(out, s, e - s);
    out[e - s] = 0;
    return out;
}

/* The XML entities of the packets turned back into characters, in place. */
static char* xml_decode(char* s)
{
    static const char* ent[][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" } };
    char *r = s, *w = s;
    while (*r) {
        int i, done = 0;
        for (i = 0; i < 5 && *r == '&'; i++)
            if (strncmp(r, ent[i][0], strlen(ent[i][0])) == 0) { *w++ = ent[i][1][0]; r += strlen(ent[i][0]); done = 1; break; }
        if (!done) *w++ = *r++;
    }
    *w = 0;
    return s;
}

/* The stored rules, an empty packet when there are none yet. */
static char* load_rules(void)
{
    char* rules = host_read_file(olb_file("Aliases.xml"));
    return rules ? rules : host_strdup("<TxnMappingRules></TxnMappingRules>");
}

/* Finds the <TxnMappingRule> block whose <Id> is id: its start and length. */
static int find_rule(const char* rules, const char* id, size_t* at, size_t* len)
{
    const char* p = rules;
    while ((p = strstr(p, "<TxnMappingRule>"))) {
        const char* end = strstr(p, "</TxnMappingRule>");
        char* ruleId = element_text(p, "Id");
        int same = ruleId && end && strstr(p, "<Id>") < end && strcmp(ruleId, id) == 0;
        free(ruleId);
        if (!end) return 0;
        end += strlen("</TxnMappingRule>");
        if (same) { *at = p - rules; *len = end - p; return 1; }
        p = end;
    }
    return 0;
}

/* The next free rule id: one more than the largest number among the stored ids. */
static long next_rule_id(const char* rules)
{
    long max = 0;
    const char* p = rules;
    while ((p = strstr(p, "<Id>"))) {
        long id = strtol(p + 4, NULL, 10);
        if (id > max) max = id;
        p += 4;
    }
    return max + 1;
}

/* AddQBAliases[AndApplyDelta]: each rule of the packet stored, a placeholder id replaced by a new one. */
static int add_rules(const char* packet, stXML* data)
{
    char* rules = load_rules();
    const char* p = packet;
    int added = 0;
    while ((p = strstr(p, "<TxnMappingRule>"))) {
        const char* end = strstr(p, "</TxnMappingRule>");
        const char* root;
        char *rule, *id, *next;
        if (!end) break;
        end += strlen("</TxnMappingRule>");
        rule = malloc(end - p + 1);
        memcpy(rule, p, end - p);
        rule[end - p] = 0;
        id = element_text(rule, "Id");
        if (!id || strcmp(id, "ABM_ALIAS_ID_REPLACE_TAG") == 0 || id[0] == 0) {
            char newId[64], *withId;
            const char* old = strstr(rule, "<Id>");
            snprintf(newId, sizeof newId, "<Id>%ld</Id>", next_rule_id(rules));
            if (old) withId = splice(rule, old - rule, strstr(old, "</Id>") + 5 - old, newId);
            else withId = splice(rule, strlen("<TxnMappingRule>"), 0, newId);
            free(rule);
            rule = withId;
        }
        free(id);
        root = strstr(rules, "</TxnMappingRules>");
        if (!root) { free(rule); break; }
        next = splice(rules, root - rules, 0, rule);
        free(rules);
        rules = next;
        free(rule);
        added++;
        p = end;
    }
    if (!added || !host_write_file(olb_file("Aliases.xml"), rules)) { free(rules); reply(data, "No rule to add."); return 1; }
    free(rules);
    return 0;
}

/* EditQBAlias / DeleteQBAlias: the stored rule with the packet's id replaced by the packet's rule, or removed. */
static int change_rule(const char* packet, int remove, stXML* data)
{
    const char* s = strstr(packet, "<TxnMappingRule>");
    const char* e = s ? strstr(s, "</TxnMappingRule>") : NULL;
    char *id = s ? element_text(s, "Id") : NULL, *rules, *next, *rule;
    size_t at, len;
    if (!e || !id) { free(id); reply(data, "No rule in the request."); return 1; }
    rules = load_rules();
    if (!find_rule(rules, id, &at, &len)) { free(id); free(rules); reply(data, "No such rule."); return 1; }
    e += strlen("</TxnMappingRule>");
    rule = malloc(e - s + 1);
    memcpy(rule, s, e - s);
    rule[e - s] = 0;
    next = splice(rules, at, len, remove ? "" : rule);
    host_write_file(olb_file("Aliases.xml"), next);
    free(id); free(rules); free(next); free(rule);
    return 0;
}

/* RunQBAddNewQBName / RunQBAddNewQBAccount: the <QBAddNew> request's name (under its parent) added to the
   host's list; the reply is the new full name. */
static int add_new_item(const char* request, const char* listFile, const char* listTag, const char* rowTag, int isName, stXML* data)
{
    char *input = element_text(request, "UserInput"), *parent = element_text(request, "ParentName");
    char *view = element_text(request, "ViewType"), *list, *next, row[8192], fullName[2048], end[128], dict[128];
    char longCell[4096], nameCell[4096];
    const char* where;
    if (!input || !input[0]) { free(input); free(parent); free(view); reply(data, ""); return 1; }
    if (parent && parent[0]) snprintf(fullName, sizeof fullName, "%s:%s", parent, input);
    else snprintf(fullName, sizeof fullName, "%s", input);
    reply_encode(fullName, longCell, sizeof longCell);
    reply_encode(input, nameCell, sizeof nameCell);
    if (isName)
        snprintf(row, sizeof row, "<%s><LongName>%s</LongName><Name>%s</Name><Type>%s</Type></%s>", rowTag, longCell, nameCell,
                 view && strcmp(view, "Vendor") == 0 ? "Vendor" : "Other Name", rowTag);
    else
        snprintf(row, sizeof row, "<%s><LongName>%s</LongName><Name>%s</Name></%s>", rowTag, longCell, nameCell, rowTag);
    list = host_read_file(olb_file(listFile));
    if (!list) {
        size_t n = strlen(row) + 2 * strlen(listTag) + 64;
        list = malloc(n);
        snprintf(list, n, "<OLBWorkflowDataType><%s></%s></OLBWorkflowDataType>", listTag, listTag);
    }
    snprintf(dict, sizeof dict, "<Dictionary%s>", rowTag);
    snprintf(end, sizeof end, "</%s>", listTag);
    where = strstr(list, dict);
    if (!where) where = strstr(list, end);
    if (!where) { free(list); free(input); free(parent); free(view); reply(data, ""); return 1; }
    next = splice(list, where - list, 0, row);
    host_write_file(olb_file(listFile), next);
    reply(data, xml_decode(fullName));
    free(list); free(next); free(input); free(parent); free(view);
    return 0;
}

static const char* prefs_path(void)
{
    static __thread char path[4200];
    const char* file = host_setting("PrefsFile", NULL);
    if (file) snprintf(path, sizeof path, "%s", file);
    else snprintf(path, sizeof path, "%s/HostPrefs.ini", host_setting("DataFolder", "."));
    return host_path(path);
}

/* The rules commands; returns -1 for any other command (answered by qbonli32.c from its reply file). */
int olb_alias_command(const char* cmd, stXML* data)
{
    const char* in = data->m_strData ? data->m_strData : "";
    if (strcmp(cmd, "AddQBAliases") == 0 || strcmp(cmd, "AddQBAliasesAndApplyDelta") == 0) return add_rules(in, data);
    if (strcmp(cmd, "EditQBAlias") == 0) return change_rule(in, 0, data);
    if (strcmp(cmd, "DeleteQBAlias") == 0) return change_rule(in, 1, data);
    if (strcmp(cmd, "RunQBAddNewQBName") == 0) return add_new_item(in, "GetQBNames.xml", "ListOfQBNames", "QBNames", 1, data);
    if (strcmp(cmd, "RunQBAddNewQBAccount") == 0) return add_new_item(in, "GetQBAccounts.xml", "ListOfQBAccounts", "QBAccounts", 0, data);
    if (strcmp(cmd, "getTNARulefromPrefs") == 0) {
        char value[4096];
        if (!ini_read(prefs_path(), "Company", "OLBTNARules", value, sizeof value)) value[0] = 0;
        reply(data, value);
        return 0;
    }
    if (strcmp(cmd, "setTNARuleToPrefs") == 0) return ini_write(prefs_path(), "Company", "OLBTNARules", in) ? 0 : 1;
    return -1;
}
