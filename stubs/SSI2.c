/*
 * Stand-in for the handheld's 1D scanner driver SSI2.dll, built as libSSI2.so.
 * Remembers the registered window and its message id; a software trigger (SSI_StartScan) while
 * scanning is enabled decodes the next barcode of its input and posts WM_READMSG / SM_DATAREADY
 * to that window with Coredll's PostMessage, as the driver does. The barcodes in front of the
 * scanner come from the environment, read when a window registers:
 *   SCANNER_BARCODES  "type:text" for each code, separated by ';' (type as in Scanner.BarcodeType)
 * The parameters (SCANNER_PARAMS, 95 bytes) start from factory defaults and read back.
 */
#include <stdlib.h>
#include <string.h>

#define SM_DATAREADY 2
#define MAX_BARCODES 64
#define CODE_SIZE 64
#define PARAMS_SIZE 95

typedef struct {
    unsigned type;
    unsigned len;
    char code[CODE_SIZE];
} BARCODE;

int PostMessage(void *hwnd, unsigned msg, void *wParam, void *lParam);

static const unsigned char factory_defaults[PARAMS_SIZE] = {
    /* beeper volume, tone, frequency, laser on time, aim, scan angle, power, trigger, timeout, beep */
    0, 1, 0, 30, 0, 2, 1, 0, 10, 1,
    /* no-read message, parameter scanning, security, redundancy, UPC-A .. EAN-13, Bookland */
    0, 1, 1, 0, 1, 1, 0, 1, 1, 0,
    /* UPC/EAN supplementals .. check digits, preambles, conversions, security, coupon */
    0, 10, 1, 1, 0, 1, 1, 0, 0, 0, 0, 0, 1, 0,
    /* Code 128, UCC/EAN-128, ISBT 128, Code 39 and its options */
    1, 1, 1, 1, 0, 0, 0, 2, 55, 0, 0, 0,
    /* Code 93, Code 11 */
    0, 4, 55, 0, 4, 55, 0, 0,
    /* Interleaved 2 of 5, Discrete 2 of 5, Chinese 2 of 5 */
    1, 14, 0, 0, 0, 0, 0, 12, 0, 0,
    /* Codabar, MSI */
    0, 5, 55, 0, 0, 0, 4, 55, 0, 0, 1,
    /* RSS, code id, prefix, suffixes, transmission format */
    0, 0, 0, 0, 0, 0, 13, 10, 0,
    /* serial: baud, parity, handshaking, packet format, timeout, stop bits, delays, events */
    6, 4, 1, 0, 2, 0, 0, 2, 0, 0, 0
};

static void *window;
static unsigned window_msg;
static int enabled = 1;
static BARCODE input[MAX_BARCODES];
static int input_count, next_input;
static BARCODE data;
static int data_ready;
static unsigned char params[PARAMS_SIZE];
static int params_loaded;

static void load_input(void)
{
    const char *p = getenv("SCANNER_BARCODES");
    input_count = next_input = 0;
    while (p && *p && input_count < MAX_BARCODES) {
        size_t n = strcspn(p, ";");
        const char *colon = memchr(p, ':', n);
        if (colon != NULL) {
            BARCODE *b = &input[input_count++];
            size_t len = n - (colon + 1 - p);
            if (len > CODE_SIZE - 1)
                len = CODE_SIZE - 1;
            memset(b, 0, sizeof(*b));
            b->type = (unsigned)atoi(p);
            memcpy(b->code, colon + 1, len);
            b->len = (unsigned)len;
        }
        p += n;
        if (*p == ';')
            p++;
    }
}

int SSI_Register(void *hwnd, unsigned msgID)
{
    window = hwnd;
    window_msg = msgID;
    data_ready = 0;
    load_input();
    return 1;
}

void SSI_Unregister(void *hwnd, unsigned msgID)
{
    if (hwnd == window && msgID == window_msg)
        window = NULL;
}

int SSI_EnableScan(void)
{
    enabled = 1;
    return 1;
}

int SSI_DisableScan(void)
{
    enabled = 0;
    return 1;
}

int SSI_StartScan(void)
{
    if (!enabled || window == NULL || next_input >= input_count)
        return 0;
    data = input[next_input++];
    data_ready = 1;
    return PostMessage(window, window_msg, (void *)SM_DATAREADY, NULL);
}

/* a decode ends the scan by itself, so there is nothing left to stop but the trigger */
int SSI_StopScan(void)
{
    return enabled;
}

int SSI_IsDataReady(void)
{
    return data_ready;
}

int SSI_GetData(BARCODE *barcode)
{
    if (!data_ready || barcode == NULL)
        return 0;
    *barcode = data;
    return 1;
}

void SSI_ResetData(void)
{
    data_ready = 0;
}

/* 1 sound, 2 vibration: there is neither here */
void SSI_ReadOK(unsigned type) { }

int SSI_GetParams(unsigned char *out)
{
    if (out == NULL)
        return 0;
    if (!params_loaded) {
        memcpy(params, factory_defaults, PARAMS_SIZE);
        params_loaded = 1;
    }
    memcpy(out, params, PARAMS_SIZE);
    return 1;
}

int SSI_SetParams(const unsigned char *in)
{
    if (in == NULL)
        return 0;
    memcpy(params, in, PARAMS_SIZE);
    params_loaded = 1;
    return 1;
}
