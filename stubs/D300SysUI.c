/*
 * Stand-in for the handheld's system UI library D300SysUI.dll, built as libD300SysUI.so.
 * Keeps only the state its own calls read back: the current input method (4 = none), the
 * playing sound and the key hook. The other exports D300CS.RIL's RIL_D300SysUI calls check their
 * arguments and answer.
 */
#include <string.h>
#include <unistd.h>

#define IM_NONE 4

static int current_im = IM_NONE;
static int playing;
static int hooked;

static const unsigned char uuid[16] = {
    0x44, 0x33, 0x30, 0x30, 0x43, 0x53, 0x2D, 0x00, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0
};

int D300SysUI_SipHideIM(void)
{
    current_im = IM_NONE;
    return 1;
}

int D300SysUI_SipGetCurrentIM(void)
{
    return current_im;
}

int D300SysUI_SipSetCurrentIndexIM(int index)
{
    if (index < 0 || index >= IM_NONE)
        return 0;
    current_im = index;
    return 1;
}

int D300SysUI_PlaySound(const char *path)
{
    if (path == NULL || access(path, R_OK) != 0)
        return 0;
    playing = 1;
    return 1;
}

int D300SysUI_CloseSound(void)
{
    int was_playing = playing;
    playing = 0;
    return was_playing;
}

void D300SysUI_AddVolume(void) { }
void D300SysUI_SubVolume(void) { }
void D300SysUI_AddBacklight(void) { }
void D300SysUI_SubBacklight(void) { }

int D300SysUI_Hook(void)
{
    hooked = 1;
    return 1;
}

int D300SysUI_DeHook(void)
{
    int was_hooked = hooked;
    hooked = 0;
    return was_hooked;
}

void D300SysUI_AddHookKeyValueToList(unsigned long long key) { }
void D300SysUI_RemoveHookKeyValueToList(int key) { }

int D300SysUI_SetSystemPowerStateSuspend(void)
{
    return 1;
}

void D300SysUI_SetResumeRegister(void *window, int msg) { }

int D300SysUI_ConnectWifi(void)
{
    return 1;
}

int D300SysUI_ConnectWifiByConfig(const char *file)
{
    if (file == NULL || access(file, R_OK) != 0)
        return 2;                       /* ERROR_FILE_NOT_FOUND */
    return 0;
}

int D300SysUI_BtConnect(const char *mac)
{
    int i;
    if (mac == NULL || strlen(mac) != 17)
        return 0;
    for (i = 0; i < 17; i++) {
        if (i % 3 == 2 ? mac[i] != ':' : !strchr("0123456789ABCDEFabcdef", mac[i]))
            return 0;
    }
    return 1;
}

int D300SysUI_Version(void)
{
    return 0x0201;
}

int D300SysUI_GetUUID(unsigned char *buffer, int size)
{
    if (buffer == NULL || size <= 0)
        return 0;
    memcpy(buffer, uuid, size < (int)sizeof(uuid) ? size : (int)sizeof(uuid));
    return 1;
}
