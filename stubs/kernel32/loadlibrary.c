/* Stands in for kernel32.dll's LoadLibrary, GetProcAddress and FreeLibrary (Windows system library) for
   managed code that loads a host DLL at run time (052's QBProxy loads HPD.dll): a bare file name is
   looked up beside this library (where the host stand-ins are copied), then as given; dlopen/dlsym/dlclose. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void* LoadLibrary(const char* name)
{
    Dl_info self;
    char path[4200];
    void* handle = NULL;
    if (!name) return NULL;
    if (!strchr(name, '/') && dladdr((void*)LoadLibrary, &self) && self.dli_fname)
    {
        const char* slash = strrchr(self.dli_fname, '/');
        if (slash)
        {
            snprintf(path, sizeof path, "%.*s/%s", (int)(slash - self.dli_fname), self.dli_fname, name);
            handle = dlopen(path, RTLD_NOW | RTLD_LOCAL);
        }
    }
    return handle ? handle : dlopen(name, RTLD_NOW | RTLD_LOCAL);
}

void* GetProcAddress(void* module, const char* procName)
{
    return module && procName ? dlsym(module, procName) : NULL;
}

int FreeLibrary(void* module)
{
    return module && dlclose(module) == 0;
}
