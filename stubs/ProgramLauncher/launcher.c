/* Stand-in for the native process image Windows gives an installed program's .exe.
 * Under Mono a managed program runs as the runtime's process ("mono-sgen"), so the host's
 * checks that find a program by its process name (Process.GetProcessesByName) never see it.
 * Installed under the program's file name (for example Intuit.QBDT.Webconnector.Application.exe),
 * this starts the managed program of the same name from the folder "program" beside it inside
 * this process, which then carries the program's name. */
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/mono-config.h>
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    char self[PATH_MAX], dir[PATH_MAX], program[PATH_MAX * 2];
    ssize_t n = readlink("/proc/self/exe", self, sizeof self - 1);
    if (n <= 0)
        return 1;
    self[n] = 0;
    strcpy(dir, self);
    snprintf(program, sizeof program, "%s/program/%s", dirname(dir), basename(self));

    mono_config_parse(NULL);
    MonoDomain *domain = mono_jit_init(program);
    MonoAssembly *assembly = mono_domain_assembly_open(domain, program);
    if (!assembly) {
        fprintf(stderr, "%s: cannot open %s\n", self, program);
        return 1;
    }
    argv[0] = program;  /* the program's folder is its application base and holds its .config */
    int rc = mono_jit_exec(domain, assembly, argc, argv);
    mono_jit_cleanup(domain);
    return rc;
}
