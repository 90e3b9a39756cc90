/* Stand-in for Windows' wsock32.dll, which Linux lacks: the two calls posnet_system makes.
   Built by gcc into libwsock32.so, which Mono loads when asked for wsock32.dll. */
#include <string.h>

typedef struct {
    short wVersion;
    short wHighVersion;
    char szDescription[257];
    char szSystemStatus[129];
    short iMaxSockets;
    short iMaxUdpDg;
    int lpVendorInfo;
} WSADATA;

int WSAStartup(short wVersionRequested, WSADATA *data)
{
    memset(data, 0, sizeof *data);
    data->wVersion = wVersionRequested;
    data->wHighVersion = 0x0202;
    strcpy(data->szDescription, "wsock32 stand-in (Linux sockets)");
    strcpy(data->szSystemStatus, "Running");
    data->iMaxSockets = 32767;
    data->iMaxUdpDg = 65467;
    return 0;
}

int WSACleanup(void)
{
    return 0;
}
