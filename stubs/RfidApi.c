/*
 * Stand-in for the handheld's HF RFID reader library RfidApi.dll, built as libRfidApi.so.
 * The tags in the reader's field come from the environment, read at RfidOpen:
 *   RFID_TAGS  tag ids in hex, separated by commas or spaces; "ID:PASSWORD" gives a tag an
 *              access password other than FFFFFFFFFFFF
 * Each tag has four memory banks that keep what is written; a locked tag refuses writes, a
 * killed tag leaves the field. Tag memory is read and written by the word: offsets and lengths
 * count two-byte words. Results follow RFID.HF's callers: 0 is failure.
 */
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <time.h>

#define MAX_TAGS 32
#define ID_SIZE 64
#define PASSWORD_SIZE 6
#define BANKS 4
#define BANK_SIZE 128
#define PASS_MS 50

typedef struct {
    unsigned char idArray[ID_SIZE];
    int len;
    int type;
    int count;
} EPC;

typedef struct {
    unsigned char id[ID_SIZE];
    int len;
    unsigned char password[PASSWORD_SIZE];
    unsigned char memory[BANKS][BANK_SIZE];
    int locked;
    int killed;
    int seen;                   /* times seen in the last inventory */
} Tag;

static Tag tags[MAX_TAGS];
static int tag_count;
static int opened;
static int mode = 0xD;          /* PROTOCOL_ISO15693 */
static unsigned char manufacturer;
static int next_once;
static int running;
static struct timespec started;

static int hex_value(char c)
{
    return isdigit((unsigned char)c) ? c - '0' : toupper((unsigned char)c) - 'A' + 10;
}

static int parse_hex(const char *text, int n, unsigned char *out, int max)
{
    int i;
    if (n % 2 != 0 || n / 2 > max)
        return -1;
    for (i = 0; i < n; i++)
        if (!isxdigit((unsigned char)text[i]))
            return -1;
    for (i = 0; i < n / 2; i++)
        out[i] = (unsigned char)(hex_value(text[2 * i]) * 16 + hex_value(text[2 * i + 1]));
    return n / 2;
}

static void load_tags(void)
{
    const char *p = getenv("RFID_TAGS");
    tag_count = 0;
    while (p && *p && tag_count < MAX_TAGS) {
        Tag *t = &tags[tag_count];
        size_t n = strcspn(p, ", "), id_n = strcspn(p, ":, ");
        memset(t, 0, sizeof(*t));
        memset(t->password, 0xFF, PASSWORD_SIZE);
        t->len = parse_hex(p, (int)id_n, t->id, ID_SIZE);
        if (id_n < n && parse_hex(p + id_n + 1, (int)(n - id_n - 1), t->password, PASSWORD_SIZE) != PASSWORD_SIZE)
            t->len = -1;
        if (t->len > 0)
            tag_count++;
        p += n;
        p += strspn(p, ", ");
    }
}

static Tag *find_tag(const unsigned char *id, const unsigned char *password)
{
    int i;
    if (!opened || id == NULL || password == NULL)
        return NULL;
    for (i = 0; i < tag_count; i++) {
        if (!tags[i].killed && memcmp(tags[i].id, id, tags[i].len) == 0)
            return memcmp(tags[i].password, password, PASSWORD_SIZE) == 0 ? &tags[i] : NULL;
    }
    return NULL;
}

static void fill_epc(EPC *epc, const Tag *t)
{
    memset(epc, 0, sizeof(*epc));
    memcpy(epc->idArray, t->id, t->len);
    epc->len = t->len;
    epc->type = mode;
    epc->count = t->seen;
}

/* While the continuous inventory runs, every tag in the field is seen once a pass. */
static void count_passes(void)
{
    struct timespec now;
    long passes;
    int i;
    if (!running)
        return;
    clock_gettime(CLOCK_MONOTONIC, &now);
    passes = 1 + ((now.tv_sec - started.tv_sec) * 1000 + (now.tv_nsec - started.tv_nsec) / 1000000) / PASS_MS;
    for (i = 0; i < tag_count; i++)
        if (!tags[i].killed)
            tags[i].seen = (int)passes;
}

int RfidOpen(void)
{
    if (opened)
        return 0;
    load_tags();
    opened = 1;
    running = 0;
    next_once = 0;
    return 1;
}

void RfidClose(void)
{
    opened = 0;
    running = 0;
}

int RfidInventoryOnce(EPC *epc, int timeout)
{
    int i, k;
    if (!opened || running || epc == NULL)
        return 0;
    for (i = 0; i < tag_count; i++)
        tags[i].seen = 0;
    for (k = 0; k < tag_count; k++) {
        Tag *t = &tags[(next_once + k) % tag_count];
        if (!t->killed) {
            next_once = (int)(t - tags) + 1;
            t->seen = 1;
            fill_epc(epc, t);
            return 1;
        }
    }
    return 0;
}

int RfidInventoryStart(void)
{
    int i;
    if (!opened || running)
        return 0;
    for (i = 0; i < tag_count; i++)
        tags[i].seen = 0;
    clock_gettime(CLOCK_MONOTONIC, &started);
    running = 1;
    return 1;
}

int RfidInventoryStop(void)
{
    if (!running)
        return 0;
    count_passes();
    running = 0;
    return 1;
}

int RfidGetTagIDCount(void)
{
    int i, n = 0;
    count_passes();
    for (i = 0; i < tag_count; i++)
        if (tags[i].seen > 0)
            n++;
    return n;
}

int RfidGetTagIDs(EPC *out, int maxCount)
{
    int i, n = 0;
    count_passes();
    for (i = 0; i < tag_count && n < maxCount; i++)
        if (tags[i].seen > 0)
            fill_epc(&out[n++], &tags[i]);
    return n;
}

int RfidSetMode(int newMode)
{
    if (!opened || newMode < 0xB || newMode > 0xD)
        return 0;
    mode = newMode;
    return 1;
}

int RfidGetMode(int *current)
{
    if (!opened || current == NULL)
        return 0;
    *current = mode;
    return 1;
}

/* 7 gets and 8 sets the card manufacturer, byte 3 of four (1 = TI); answers the bytes moved. */
int RfidIOControl(unsigned code, unsigned char *in, unsigned inLen, unsigned char *out,
                  unsigned outLen, unsigned *actualOut)
{
    if (!opened)
        return 0;
    if (code == 7 && out != NULL && outLen >= 4) {
        memset(out, 0, 4);
        out[3] = manufacturer;
        if (actualOut)
            *actualOut = 4;
        return 4;
    }
    if (code == 8 && in != NULL && inLen >= 4) {
        manufacturer = in[3];
        return 4;
    }
    return 0;
}

int RfidReadTagData(unsigned char *id, unsigned char *password, int bank, int offset, int len,
                    unsigned char *buffer)
{
    Tag *t = find_tag(id, password);
    if (t == NULL || buffer == NULL || bank < 0 || bank >= BANKS || offset < 0 || len <= 0
        || (offset + len) * 2 > BANK_SIZE)
        return 0;
    memcpy(buffer, t->memory[bank] + offset * 2, len * 2);
    return len;
}

int RfidWriteTagData(unsigned char *id, unsigned char *password, int bank, int offset, int len,
                     unsigned char *data)
{
    Tag *t = find_tag(id, password);
    if (t == NULL || t->locked || data == NULL || bank < 0 || bank >= BANKS || offset < 0
        || len <= 0 || (offset + len) * 2 > BANK_SIZE)
        return 0;
    memcpy(t->memory[bank] + offset * 2, data, len * 2);
    return len;
}

int RfidLockTag(unsigned char *id, unsigned char *password, int flag)
{
    Tag *t = find_tag(id, password);
    if (t == NULL)
        return 0;
    t->locked = flag != 0;
    return 1;
}

int RfidKillTag(unsigned char *id, unsigned char *password)
{
    Tag *t = find_tag(id, password);
    if (t == NULL)
        return 0;
    t->killed = 1;
    t->seen = 0;
    return 1;
}
