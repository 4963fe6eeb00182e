/*
 * Stand-in for the handheld's JALREZA.dll dial-up and WAN functions, built as libJALREZA.so.
 * A PPP dial connects the dial-up link, a WAN connect the WAN link; each stays connected until
 * hang-up (both) or disconnect (WAN). Results use the RasError codes of JALREZA.Phone.
 */
#define SUCCESS 0
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_NO_CONNECTION 668

static int dialup_connected;
static int wan_connected;

int RasPPPDial(const char *user, const char *password, const char *number)
{
    if (number == 0 || number[0] == '\0')
        return 0;
    dialup_connected = 1;
    return 1;
}

int _32WAN_ConnectRAS(const char *connection, const char *pin, void *progress, int reconnect)
{
    if (connection == 0 || connection[0] == '\0')
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    wan_connected = 1;
    return SUCCESS;
}

int _32WAN_DisConnectRAS(void)
{
    if (!wan_connected)
        return ERROR_NO_CONNECTION;
    wan_connected = 0;
    return SUCCESS;
}

int _32WAN_IsRASConnected(void)
{
    return wan_connected || dialup_connected;
}

int RasHangup(void)
{
    int was_connected = wan_connected || dialup_connected;
    wan_connected = 0;
    dialup_connected = 0;
    return was_connected;
}
