/* Stands in for FeaturesBridge.DLL's customer/vendor/employee groups (041's DLP bridge), which the host
   keeps in the company file. Here the company's lists are JSON files in <DataFolder>/DLP/ named after the
   call (CustomerFields.json, CustomerValues_<fieldId>.json, Vendor..., Employee..., CustomerTypes.json,
   SalesReps.json); groups are kept as the JSON the caller saves, one file per group
   (<DataFolder>/DLP/Group_<entityType>_<id>.json), and group actions as the last JSON saved
   (GroupActions.json). Permissions: the CreateGroups, ViewGroups, EditGroups settings, default AdminUser.
   Filtering entities by a group's rules (GetFilteredEntityList) is not stood in for. */
#include "hostsettings.h"
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

static const char* dlp_path(const char* name)
{
    static __thread char path[4200];
    char dir[4100];
    snprintf(dir, sizeof dir, "%s/DLP", host_setting("DataFolder", "."));
    mkdir(host_path(dir), 0777);
    snprintf(path, sizeof path, "%s/%s", dir, name);
    return path;
}

static char* read_file(const char* path)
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

static int write_file(const char* path, const char* text)
{
    FILE* f = fopen(path, "wb");
    if (!f) return 0;
    fputs(text, f);
    return fclose(f) == 0;
}

/* The value after "key": in a JSON text (number or string start), or NULL. */
static const char* json_value(const char* json, const char* key)
{
    char quoted[128];
    const char* p;
    snprintf(quoted, sizeof quoted, "\"%s\"", key);
    if (!json || !(p = strstr(json, quoted))) return NULL;
    p += strlen(quoted);
    while (*p == ' ' || *p == ':') p++;
    return p;
}

static char* lists_file(const char* name) { return read_file(dlp_path(name)); }
static char* value_list(const char* entity, double fieldId)
{
    char name[128];
    snprintf(name, sizeof name, "%sValues_%g.json", entity, fieldId);
    return lists_file(name);
}
char* GetCustomerFieldList(void) { return lists_file("CustomerFields.json"); }
char* GetVendorFieldList(void) { return lists_file("VendorFields.json"); }
char* GetEmployeeFieldList(void) { return lists_file("EmployeeFields.json"); }
char* GetCustomerValueList(double fieldId) { return value_list("Customer", fieldId); }
char* GetVendorValueList(double fieldId) { return value_list("Vendor", fieldId); }
char* GetEmployeeValueList(double fieldId) { return value_list("Employee", fieldId); }
char* GetCustomerTypeList(void) { return lists_file("CustomerTypes.json"); }
char* GetSalesRepList(void) { return lists_file("SalesReps.json"); }

static int permission(const char* key) { return host_setting_int(key, host_setting_int("AdminUser", 0)) != 0; }
int HasPermissionToCreateGroup(int groupEntityType) { return permission("CreateGroups"); }
int HasPermissionToViewGroups(int groupEntityType) { return permission("ViewGroups"); }
int HasPermissionToEditGroups(int groupEntityType) { return permission("EditGroups"); }

/* Calls back for each stored group (of entityType, or all when 0) until it returns nonzero. */
static int each_group(int entityType, int (*visit)(int type, int id, const char* path, void* arg), void* arg)
{
    DIR* dir = opendir(dlp_path(""));
    struct dirent* e;
    int type, id, result = 0;
    if (!dir) return 0;
    while (!result && (e = readdir(dir)))
        if (sscanf(e->d_name, "Group_%d_%d.json", &type, &id) == 2 && (!entityType || type == entityType))
            result = visit(type, id, dlp_path(e->d_name), arg);
    closedir(dir);
    return result;
}

static int max_id(int type, int id, const char* path, void* arg) { if (id > *(int*)arg) *(int*)arg = id; return 0; }
static int find_id(int type, int id, const char* path, void* arg) { return id == *(int*)arg ? type : 0; }

static const char* group_file(int type, int id)
{
    char name[64];
    snprintf(name, sizeof name, "Group_%d_%d.json", type, id);
    return dlp_path(name);
}

/* Stores the group under a new id, written into its "GroupID". */
int SaveGroupToDB(const char* entityJson, int entityGroupType, int* groupId)
{
    const char* idValue = json_value(entityJson, "GroupID");
    char* text;
    int id = 0, ok;
    if (!idValue) return 0;
    each_group(0, max_id, &id);
    *groupId = ++id;
    text = malloc(strlen(entityJson) + 16);
    sprintf(text, "%.*s%d%s", (int)(idValue - entityJson), entityJson, id, idValue + strspn(idValue, "-0123456789"));
    ok = write_file(group_file(entityGroupType, id), text);
    free(text);
    return ok;
}

int UpdateGroupToDB(const char* entityJson, int entityGroupType)
{
    const char* idValue = json_value(entityJson, "GroupID");
    int id = idValue ? atoi(idValue) : 0;
    return id > 0 && each_group(entityGroupType, find_id, &id) && write_file(group_file(entityGroupType, id), entityJson);
}

char* GetGroup(int groupID)
{
    int type = each_group(0, find_id, &groupID);
    return type ? read_file(group_file(type, groupID)) : NULL;
}

int DeleteGroupById(int groupId)
{
    int type = each_group(0, find_id, &groupId);
    return type && remove(group_file(type, groupId)) == 0;
}

struct text { char* s; size_t n; };
static int append_group(int type, int id, const char* path, void* arg)
{
    struct text* t = arg;
    char* group = read_file(path);
    if (!group) return 0;
    t->s = realloc(t->s, t->n + strlen(group) + 2);
    t->n += sprintf(t->s + t->n, "%s%s", t->s[t->n - 1] == '[' ? "" : ",", group);
    free(group);
    return 0;
}

/* {"Groups":[...]} with the stored groups of that entity type. */
static char* groups_json(int groupEntityType, const char* prefix)
{
    struct text t;
    t.s = host_strdup(prefix);
    t.n = strlen(t.s);
    each_group(groupEntityType, append_group, &t);
    t.s = realloc(t.s, t.n + 3);
    strcpy(t.s + t.n, "]}");
    return t.s;
}
char* GetGroups(int groupEntityType) { return groups_json(groupEntityType, "{\"Groups\":["); }

/* The saved actions when there are any, else the groups with no actions yet. */
char* GetGroupsWithActions(int groupEntityType, int roleId)
{
    char prefix[64];
    char* saved = read_file(dlp_path("GroupActions.json"));
    if (saved) return saved;
    snprintf(prefix, sizeof prefix, "{\"CreateBit\":%s,\"GroupsWithAction\":[],\"Groups\":[",
             HasPermissionToCreateGroup(groupEntityType) ? "true" : "false");
    return groups_json(groupEntityType, prefix);
}
int SaveGroupActionsToDB(const char* jsonRep) { return write_file(dlp_path("GroupActions.json"), jsonRep); }

/* A group is used once saved actions name it. */
int IsGroupUsedByDLP(int groupId)
{
    char* saved = read_file(dlp_path("GroupActions.json"));
    const char* p = saved;
    int used = 0;
    while (!used && (p = json_value(p, "GroupID"))) used = atoi(p) == groupId;
    free(saved);
    return used;
}

static int has_name(int type, int id, const char* path, void* arg)
{
    char* group = read_file(path);
    const char* name = json_value(group, "GroupName");
    size_t n = strlen(arg);
    int same = name && *name == '"' && strncasecmp(name + 1, arg, n) == 0 && name[n + 1] == '"';
    free(group);
    return same;
}
int IsGroupNameExisting(const char* groupName) { return each_group(0, has_name, (void*)groupName) ? 1 : 0; }
