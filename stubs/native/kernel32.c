/* Stand-in for the Windows loader: the kernel32.dll functions that PE.Mapi's MapiDynamic imports,
 * done with dlopen, dlsym and dlclose. Built as libkernel32.so beside PE.Mapi.exe, where Mono finds
 * [DllImport("kernel32")]. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>

/* The file name arrives as UTF-16 (CharSet.Unicode); dlopen takes UTF-8. */
void *LoadLibraryW(const uint16_t *fileName)
{
    char path[4096];
    size_t length = 0;
    for (; *fileName != 0 && length + 4 < sizeof(path); fileName++) {
        uint32_t c = *fileName;
        if (c >= 0xD800 && c < 0xDC00 && fileName[1] >= 0xDC00 && fileName[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++fileName - 0xDC00);
        }
        if (c < 0x80) {
            path[length++] = (char)c;
        } else if (c < 0x800) {
            path[length++] = (char)(0xC0 | (c >> 6));
            path[length++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            path[length++] = (char)(0xE0 | (c >> 12));
            path[length++] = (char)(0x80 | ((c >> 6) & 0x3F));
            path[length++] = (char)(0x80 | (c & 0x3F));
        } else {
            path[length++] = (char)(0xF0 | (c >> 18));
            path[length++] = (char)(0x80 | ((c >> 12) & 0x3F));
            path[length++] = (char)(0x80 | ((c >> 6) & 0x3F));
            path[length++] = (char)(0x80 | (c & 0x3F));
        }
    }
    path[length] = 0;

    void *module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    if (module == NULL) {
        fprintf(stderr, "LoadLibraryW: %s\n", dlerror());
    }
    return module;
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}
