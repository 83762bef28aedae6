/* Stands in for FeaturesBridge.DLL's customer/vendor/employee groups (041's DLP bridge), which the host
   keeps in the company file. Here the company's lists are JSON files in <DataFolder>/DLP/ named after the
   call (CustomerFields.json, CustomerValues_<fieldId>.json, Vendor..., Employee..., CustomerTypes.json,
   SalesReps.json); groups are kept as the JSON the caller saves, one file per group
   (<DataFolder>/DLP/Group_<entityType>_<id>.json), and a role's actions on the groups of one entity type as
   the last JSON saved for them (GroupActions_<roleId>_<entityType>.json). Permissions: the CreateGroups, ViewGroups, EditGroups settings,
   default AdminUser. The company's customers, vendors and employees are Customers.json, Vendors.json and
   Employees.json there: a JSON array of entity objects, each with its field values by field id in "Fields"
   ({"RecNum":1,"Name":"Acme","Fields":{"101":"3","202":"Gold"}}); GetFilteredEntityList gives those
   that meet all of a group's rules. */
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

static char* lists_file(const char* name) { return host_read_file(dlp_path(name)); }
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
    ok = host_write_file(group_file(entityGroupType, id), text);
    free(text);
    return ok;
}

int UpdateGroupToDB(const char* entityJson, int entityGroupType)
{
    const char* idValue = json_value(entityJson, "GroupID");
    int id = idValue ? atoi(idValue) : 0;
    return id > 0 && each_group(entityGroupType, find_id, &id) && host_write_file(group_file(entityGroupType, id), entityJson);
}

char* GetGroup(int groupID)
{
    int type = each_group(0, find_id, &groupID);
    return type ? host_read_file(group_file(type, groupID)) : NULL;
}

/* 1 deleted, 0 failed, 2 refused: the group is used by a role's data-level permission. */
int IsGroupUsedByDLP(int groupId);
int DeleteGroupById(int groupId)
{
    int type = each_group(0, find_id, &groupId);
    if (type && IsGroupUsedByDLP(groupId)) return 2;
    return type && remove(group_file(type, groupId)) == 0;
}

struct text { char* s; size_t n; };
static int append_group(int type, int id, const char* path, void* arg)
{
    struct text* t = arg;
    char* group = host_read_file(path);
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

/* The end of the JSON value at p (string, number, literal, object or array). */
static const char* skip_value(const char* p)
{
    int depth = 0;
    while (*p == ' ' || *p == '\n' || *p == '\r' || *p == '\t') p++;
    do
    {
        if (*p == '"')
        {
            for (p++; *p && *p != '"'; p++)
                if (*p == '\\' && p[1]) p++;
            if (*p) p++;
        }
        else if (*p == '{' || *p == '[') { depth++; p++; }
        else if (*p == '}' || *p == ']') { depth--; p++; }
        else if (depth == 0) { while (*p && !strchr(",}] \r\n\t", *p)) p++; }
        else if (*p) p++;
    } while (depth > 0 && *p);
    return p;
}

/* Calls visit with each element of the JSON array at p (a malloc'd copy of it) until it returns nonzero. */
static int each_element(const char* p, int (*visit)(const char* element, void* arg), void* arg)
{
    int result = 0;
    if (!p || *p != '[') return 0;
    p++;
    while (!result)
    {
        const char* end;
        char* element;
        while (*p == ' ' || *p == ',' || *p == '\n' || *p == '\r' || *p == '\t') p++;
        if (!*p || *p == ']') break;
        end = skip_value(p);
        element = malloc(end - p + 1);
        memcpy(element, p, end - p);
        element[end - p] = 0;
        result = visit(element, arg);
        free(element);
        p = end;
    }
    return result;
}

static const char* actions_file(int roleId, int groupEntityType)
{
    char name[64];
    snprintf(name, sizeof name, "GroupActions_%d_%d.json", roleId, groupEntityType);
    return dlp_path(name);
}

/* Every group of the type, the role's saved actions (GroupsWithAction) and create bit (else the
   user's create permission). */
char* GetGroupsWithActions(int groupEntityType, int roleId)
{
    char* saved = host_read_file(actions_file(roleId, groupEntityType));
    const char* savedGroups = json_value(saved, "Groups");
    const char* createBit = json_value(saved, "CreateBit");
    char* prefix;
    char* result;
    int withActions = savedGroups && *savedGroups == '[' ? (int)(skip_value(savedGroups) - savedGroups) : 0;
    prefix = malloc(withActions + 96);
    sprintf(prefix, "{\"CreateBit\":%s,\"GroupsWithAction\":%.*s,\"Groups\":[",
            createBit ? (strncmp(createBit, "true", 4) == 0 ? "true" : "false")
                      : (HasPermissionToCreateGroup(groupEntityType) ? "true" : "false"),
            withActions ? withActions : 2, withActions ? savedGroups : "[]");
    result = groups_json(groupEntityType, prefix);
    free(prefix);
    free(saved);
    return result;
}

/* Keeps a role's actions on the groups of one entity type (that of its groups) and its create bit. */
int SaveGroupActionsToDB(const char* jsonRep)
{
    const char* role = json_value(jsonRep, "RoleId");
    const char* type = json_value(jsonRep, "GroupEntityType");
    return role && host_write_file(actions_file(atoi(role), type ? atoi(type) : 0), jsonRep);
}

/* A group is used once a role's saved actions give it some right. */
static int grants_group(const char* group, void* arg)
{
    const char* id = json_value(group, "GroupID");
    const char* action = json_value(group, "ActionType");
    return id && atoi(id) == *(int*)arg && action && atoi(action) != 0;
}
int IsGroupUsedByDLP(int groupId)
{
    DIR* dir = opendir(dlp_path(""));
    struct dirent* e;
    int role, type, used = 0;
    if (!dir) return 0;
    while (!used && (e = readdir(dir)))
        if (sscanf(e->d_name, "GroupActions_%d_%d.json", &role, &type) == 2)
        {
            char* saved = host_read_file(dlp_path(e->d_name));
            used = each_element(json_value(saved, "Groups"), grants_group, &groupId);
            free(saved);
        }
    closedir(dir);
    return used;
}

static int has_name(int type, int id, const char* path, void* arg)
{
    char* group = host_read_file(path);
    const char* name = json_value(group, "GroupName");
    size_t n = strlen(arg);
    int same = name && *name == '"' && strncasecmp(name + 1, arg, n) == 0 && name[n + 1] == '"';
    free(group);
    return same;
}
int IsGroupNameExisting(const char* groupName) { return each_group(0, has_name, (void*)groupName) ? 1 : 0; }

/* A group's rule: a field id (30000: the record number), an operation and its values. */
struct rule { double attribute; char operation[32]; char** values; int count; };
struct rules { struct rule* items; int count; };

/* A malloc'd copy of the JSON value at p: a string's text (escapes kept as written), else the token itself. */
static char* json_string(const char* p)
{
    const char* end;
    char* s;
    int quoted;
    if (!p) return NULL;
    quoted = *p == '"';
    end = skip_value(p) - quoted;
    p += quoted;
    s = malloc(end - p + 1);
    memcpy(s, p, end - p);
    s[end - p] = 0;
    return s;
}

static int add_value(const char* value, void* arg)
{
    struct rule* r = arg;
    r->values = realloc(r->values, (r->count + 1) * sizeof(char*));
    r->values[r->count++] = json_string(value);
    return 0;
}

static int add_rule(const char* text, void* arg)
{
    struct rules* rs = arg;
    struct rule* r;
    const char* attribute = json_value(text, "Attribute");
    char* operation = json_string(json_value(text, "Operation"));
    rs->items = realloc(rs->items, (rs->count + 1) * sizeof(struct rule));
    r = &rs->items[rs->count++];
    memset(r, 0, sizeof *r);
    r->attribute = attribute ? atof(attribute) : 0;
    snprintf(r->operation, sizeof r->operation, "%s", operation ? operation : "");
    free(operation);
    each_element(json_value(text, "Values"), add_value, r);
    return 0;
}

static int has_value(const struct rule* r, const char* value)
{
    int i;
    for (i = 0; i < r->count; i++)
        if (strcasecmp(r->values[i], value) == 0) return 1;
    return 0;
}

/* Whether an entity's value for the rule's field (NULL: it has none) meets the rule. */
static int meets(const struct rule* r, const char* value)
{
    const char* op = r->operation;
    if (!value) return strcasecmp(op, "Not Equals") == 0;
    if (strcasecmp(op, "Not Equals") == 0) return !has_value(r, value);
    if (strcasecmp(op, "Less Than") == 0) return r->count > 0 && atof(value) < atof(r->values[0]);
    if (strcasecmp(op, "Greater Than") == 0) return r->count > 0 && atof(value) > atof(r->values[0]);
    if (strcasecmp(op, "Between") == 0)
        return r->count > 1 && atof(value) >= atof(r->values[0]) && atof(value) <= atof(r->values[1]);
    return has_value(r, value); /* Equals, In */
}

struct filter { struct rules rules; int includeAll; struct text out; };

static int filter_entity(const char* entity, void* arg)
{
    struct filter* f = arg;
    const char* fields = json_value(entity, "Fields");
    char* fieldsText = NULL;
    int i, selected = 1;
    size_t n = strlen(entity);
    if (fields && *fields == '{')
    {
        fieldsText = malloc(skip_value(fields) - fields + 1);
        memcpy(fieldsText, fields, skip_value(fields) - fields);
        fieldsText[skip_value(fields) - fields] = 0;
    }
    for (i = 0; selected && i < f->rules.count; i++)
    {
        const struct rule* r = &f->rules.items[i];
        char key[32], *value;
        if (r->attribute == 30000)
        {
            const char* recNum = json_value(entity, "RecNum");
            snprintf(key, sizeof key, "%d", recNum ? atoi(recNum) : -1);
            selected = meets(r, key);
            continue;
        }
        snprintf(key, sizeof key, "%g", r->attribute);
        value = fieldsText ? json_string(json_value(fieldsText, key)) : NULL;
        selected = meets(r, value);
        free(value);
    }
    free(fieldsText);
    if (selected || f->includeAll)
    {
        /* the entity as given, marked selected when it meets the rules (includeAll lists the rest too) */
        while (n > 0 && entity[n - 1] != '}') n--;
        f->out.s = realloc(f->out.s, f->out.n + n + 24);
        f->out.n += sprintf(f->out.s + f->out.n, "%s%.*s%s}", f->out.s[f->out.n - 1] == '[' ? "" : ",",
                            (int)(n ? n - 1 : 0), entity, selected ? ",\"IsSelected\":true" : "");
    }
    return 0;
}

/* {"Entities":[...]}: the customers, vendors or employees that meet all the group's rules (every one when
   it has none); with includeAll every entity, those that meet them marked IsSelected. */
char* GetFilteredEntityList(const char* entityJson, int entityGroupType, int includeAll)
{
    static const char* files[] = { NULL, "Customers.json", "Vendors.json", "Employees.json" };
    struct filter f;
    char* entities;
    int i, j;
    if (entityGroupType < 1 || entityGroupType > 3) return NULL;
    memset(&f, 0, sizeof f);
    f.includeAll = includeAll;
    each_element(json_value(entityJson, "Rules"), add_rule, &f.rules);
    f.out.s = host_strdup("{\"Entities\":[");
    f.out.n = strlen(f.out.s);
    entities = lists_file(files[entityGroupType]);
    each_element(entities, filter_entity, &f);
    free(entities);
    f.out.s = realloc(f.out.s, f.out.n + 3);
    strcpy(f.out.s + f.out.n, "]}");
    for (i = 0; i < f.rules.count; i++)
    {
        for (j = 0; j < f.rules.items[i].count; j++) free(f.rules.items[i].values[j]);
        free(f.rules.items[i].values);
    }
    free(f.rules.items);
    return f.out.s;
}
