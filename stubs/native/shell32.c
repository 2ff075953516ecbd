/* Stand-in for the Windows shell functions (shell32.dll) that PEShellExtension imports. Built as
 * libshell32.so beside PEShellExtension.Installer2.exe, where Mono finds [DllImport("shell32.dll")]. */
#include <unistd.h>

/* An administrator here is the root user. */
int IsUserAnAdmin(void)
{
    return geteuid() == 0;
}

/* There is no Explorer to tell that file associations changed. */
int SHChangeNotify(int eventId, int flags, void *item1, void *item2)
{
    return 0;
}
