/* Stand-in for the Windows kernel32 functions LoadLibrary, GetProcAddress and FreeLibrary that
   cDtef imports (DllImport "kernel32", ANSI strings), over dlopen, dlsym and dlclose.
   Built by 003_AlbeTor/JallaLio.csproj into libkernel32.so beside the assemblies; its run path
   ($ORIGIN) lets LoadLibrary find a driver laid beside it. */
#include <dlfcn.h>
#include <stdint.h>

void *LoadLibrary(const char *nome)
{
    return dlopen(nome, RTLD_NOW);
}

void *GetProcAddress(void *modulo, const char *funcao)
{
    return modulo ? dlsym(modulo, funcao) : 0;
}

intptr_t FreeLibrary(void *modulo)
{
    return modulo && dlclose(modulo) == 0;
}
