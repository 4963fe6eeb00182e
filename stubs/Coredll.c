/*
 * Stand-in for the handheld's Coredll.dll (Windows CE), built as libCoredll.so.
 * Not the OS: only the calls the project makes. CreateFile opens the one device the project
 * drives, the cell modem "GSM1:"; DeviceIoControl answers the modem's IOCTL_GSM_* codes
 * (CTL_CODE with device type 0x8040, see JALREZA.Phone's CellIO). PostMessage, which drivers
 * call, hands the message on to the window stand-in (stubs/CompactFramework, MessageWindow), which
 * registers itself with RegisterMessageSink.
 * What would come from the mobile network is read from the environment:
 *   MODEM_NETWORK_MODE  the EVDO mode the modem reports (0 no service, 1 CDMA, 2 hybrid, 3 HDR);
 *                       when unset the modem gives no answer and the call fails
 *   MODEM_EVDO_BSINFO   "sid,nid,bsid" of the CDMA base station; no base station when unset
 */
#include <stdlib.h>
#include <stdio.h>
#include <string.h>

#define MODEM_NAME "GSM1:"
#define INVALID_HANDLE_VALUE (-1)
#define MAX_HANDLES 16
#define GSM_CODE(fn) ((int)((0x8040u << 16) | ((fn) << 2)))

static int handles[MAX_HANDLES];

typedef int (*MessageSink)(void *hwnd, unsigned msg, void *wParam, void *lParam);
static MessageSink message_sink;

void RegisterMessageSink(MessageSink sink)
{
    message_sink = sink;
}

/* Queues the message for the window; FALSE when no such window exists. */
int PostMessage(void *hwnd, unsigned msg, void *wParam, void *lParam)
{
    return message_sink != NULL && message_sink(hwnd, msg, wParam, lParam);
}

int CreateFile(const char *name, int access, int share, void *security, int disposition,
               int flags, int templateFile)
{
    int i;
    if (name == NULL || strcmp(name, MODEM_NAME) != 0)
        return INVALID_HANDLE_VALUE;
    for (i = 0; i < MAX_HANDLES; i++) {
        if (!handles[i]) {
            handles[i] = 1;
            return 0x100 + i;
        }
    }
    return INVALID_HANDLE_VALUE;
}

static int is_open(int h)
{
    return h >= 0x100 && h < 0x100 + MAX_HANDLES && handles[h - 0x100];
}

int CloseHandle(int h)
{
    if (!is_open(h))
        return 0;
    handles[h - 0x100] = 0;
    return 1;
}

int DeviceIoControl(int h, int code, void *in, unsigned inSize, void *out, unsigned outSize,
                    int *returned, int overlapped)
{
    const char *env;
    int info[3];

    if (returned)
        *returned = 0;
    if (!is_open(h))
        return 0;

    if (code == GSM_CODE(0x38) || code == GSM_CODE(0x4D))      /* DIAL, SENDDTMF: the digits */
        return in != NULL && inSize > 0;
    if (code == GSM_CODE(0x3A) || code == GSM_CODE(0x3B))      /* ANSWER, HANGUP */
        return 1;
    if (code == GSM_CODE(0x39))                                /* SPEAKER: one byte, on or off */
        return in != NULL && inSize >= 1;
    if (code == GSM_CODE(0x50)) {                              /* GETEVDOMODE: Int32 into the in-buffer */
        env = getenv("MODEM_NETWORK_MODE");
        if (in == NULL || inSize < 4 || env == NULL)
            return 0;
        info[0] = atoi(env);
        memcpy(in, info, 4);
        return 1;
    }
    if (code == GSM_CODE(0x52)) {                              /* GETEVDOBSINFO: sid, nid, bsid */
        env = getenv("MODEM_EVDO_BSINFO");
        if (in == NULL || inSize < sizeof(info) || env == NULL
            || sscanf(env, "%d,%d,%d", &info[0], &info[1], &info[2]) != 3)
            return 0;
        memcpy(in, info, sizeof(info));
        return 1;
    }
    return 0;
}
