/* Stands in for the answers the native desktop host hands its parts (data folder, company file,
   company GUID, version, ...): read from the INI file named by the environment variable QBHOST_INI,
   section [Host]. Keys are listed in stubs/README.md. */
#ifndef HOSTSETTINGS_H
#define HOSTSETTINGS_H

/* Linked into each stand-in library, kept out of its exports. */
#pragma GCC visibility push(hidden)

/* Value of key in [Host] of $QBHOST_INI (re-read on each call, so tests may rewrite the file),
   or dflt when the variable, the file or the key is missing. The result stays valid until the
   next call from the same thread. */
const char* host_setting(const char* key, const char* dflt);

/* Same, parsed as an integer. */
int host_setting_int(const char* key, int dflt);

/* Reads key from section of an INI file (case-insensitive names, ';' or '#' comments).
   Copies at most size-1 chars into out. Returns 1 when found, 0 otherwise. */
int ini_read(const char* path, const char* section, const char* key, char* out, int size);

/* Appends one line "<time> <what>" to HostCalls.log in the LogFolder setting (else DataFolder,
   else the current folder): the record of calls that would show the host's own windows. */
void host_log_call(const char* what);

/* Writes key=value into section of an INI file, creating file, section or key as needed; a NULL value
   deletes the key, a NULL key the whole section. Returns 1 on success. */
int ini_write(const char* path, const char* section, const char* key, const char* value);

/* Host file paths may come with backslashes: turns them into '/' in place and returns p. */
char* host_path(char* p);

/* The id of a registered window message: the same name (ignoring case) gives the same id in
   every library and process, in the range 0xC000-0xFFFF, as RegisterWindowMessage does. */
unsigned int host_message_id(const char* name);

/* A malloc'd copy of s (NULL stays NULL): strings returned to the marshaller, which frees them. */
char* host_strdup(const char* s);

/* Whole text of a file (malloc'd, NULL when it can't be opened); writing one: 1 on success. */
char* host_read_file(const char* path);
int host_write_file(const char* path, const char* text);

#pragma GCC visibility pop

#endif
