/* Stand-in for the TWAIN data source manager (twain_32.dll) and two scanner sources. It is not
 * that DSM: it exports DSM_Entry and the DSM memory functions, lists the sources "Business Card"
 * and "CANON DR-C125 TWAIN", opens and closes one, accepts or refuses capabilities (the second
 * source only those in its table), and transfers native DIB pages read from the BMP files in the
 * folder named by TWAIN_STANDIN_PAGES, in name order. Structures use TWAIN's 2-byte packing and
 * 32-bit memory handles; a callback is a native pointer. */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 2)
typedef struct { uint16_t MajorNum, MinorNum, Language, Country; char Info[34]; } TW_VERSION;
typedef struct {
    uint32_t Id; TW_VERSION Version; uint16_t ProtocolMajor, ProtocolMinor; uint32_t SupportedGroups;
    char Manufacturer[34], ProductFamily[34], ProductName[34];
} TW_IDENTITY;
typedef struct { uint16_t Cap, ConType; uint32_t hContainer; } TW_CAPABILITY;
typedef struct { uint16_t ItemType; uint32_t Item; } TW_ONEVALUE;
typedef struct { uint16_t Count; uint32_t EOJ; } TW_PENDINGXFERS;
typedef struct { uint16_t ConditionCode, Reserved; } TW_STATUS;
typedef uint16_t (*CALLBACKPROC)(TW_IDENTITY *, TW_IDENTITY *, uint32_t, uint16_t, uint16_t, void *);
typedef struct { CALLBACKPROC CallBackProc; uint32_t RefCon; uint16_t Message; } TW_CALLBACK;
#pragma pack(pop)

enum { DAT_CAPABILITY = 1, DAT_IDENTITY = 3, DAT_PARENT = 4, DAT_PENDINGXFERS = 5, DAT_STATUS = 8,
       DAT_USERINTERFACE = 9, DAT_CALLBACK = 0x12, DAT_IMAGENATIVEXFER = 0x104 };
enum { MSG_GET = 1, MSG_GETFIRST = 4, MSG_GETNEXT = 5, MSG_SET = 6, MSG_RESET = 7, MSG_XFERREADY = 0x101,
       MSG_OPENDSM = 0x301, MSG_CLOSEDSM = 0x302, MSG_OPENDS = 0x401, MSG_CLOSEDS = 0x402,
       MSG_DISABLEDS = 0x501, MSG_ENABLEDS = 0x502, MSG_ENDXFER = 0x701, MSG_REGISTER_CALLBACK = 0x902 };
enum { TWRC_SUCCESS = 0, TWRC_FAILURE = 1, TWRC_XFERDONE = 6, TWRC_ENDOFLIST = 7 };
enum { TWCC_SUCCESS = 0, TWCC_BUMMER = 1, TWCC_LOWMEMORY = 2, TWCC_NODS = 3, TWCC_BADCAP = 6,
       TWCC_BADPROTOCOL = 9, TWCC_BADVALUE = 10, TWCC_SEQERROR = 11 };
enum { TWTY_INT16 = 1, TWTY_FIX32 = 7, TWON_ONEVALUE = 5 };

/* DSM memory: a handle is an index + 1 into this table. */
#define MAX_HANDLES 1024
static void *blocks[MAX_HANDLES];

uint32_t DSM_MemAllocate(uint32_t size)
{
    for (uint32_t i = 0; i < MAX_HANDLES; i++)
        if (!blocks[i]) {
            blocks[i] = calloc(1, size ? size : 1);
            return blocks[i] ? i + 1 : 0;
        }
    return 0;
}

void DSM_MemFree(uint32_t handle)
{
    if (handle >= 1 && handle <= MAX_HANDLES) {
        free(blocks[handle - 1]);
        blocks[handle - 1] = NULL;
    }
}

void *DSM_MemLock(uint32_t handle)
{
    return handle >= 1 && handle <= MAX_HANDLES ? blocks[handle - 1] : NULL;
}

void DSM_MemUnlock(uint32_t handle) { (void)handle; }

/* The capabilities the second source accepts, with the values it takes. */
static const struct { uint16_t cap; int min, max; } dr_caps[] = {
    {257, 0, 2},        /* ICAP_PIXELTYPE */
    {4376, 100, 600},   /* ICAP_XRESOLUTION */
    {4377, 100, 600},   /* ICAP_YRESOLUTION */
    {4438, 0, 2},       /* ICAP_AUTOSIZE */
    {4433, 0, 1},       /* ICAP_AUTOMATICDESKEW */
    {4434, 0, 1},       /* ICAP_AUTOMATICROTATE */
    {4424, 0, 3},       /* ICAP_NOISEFILTER */
    {4423, 0, 4},       /* ICAP_IMAGEFILTER */
    {4352, 0, 1},       /* ICAP_AUTOBRIGHT */
    {4353, -1000, 1000},/* ICAP_BRIGHTNESS */
    {4355, -1000, 1000},/* ICAP_CONTRAST */
    {4435, 0, 100},     /* ICAP_JPEGQUALITY */
    {4098, 0, 1},       /* CAP_FEEDERENABLED */
    {4115, 0, 1},       /* CAP_DUPLEXENABLED */
    {4107, 0, 1},       /* CAP_INDICATORS */
};

static TW_IDENTITY sources[2];
static int dsm_open, listed, open_source = -1, enabled;
static uint16_t condition;
static CALLBACKPROC callback;
static char **pages;
static int page_count, next_page;

static void init_sources(void)
{
    const char *names[2] = {"Business Card", "CANON DR-C125 TWAIN"};
    for (int i = 0; i < 2; i++) {
        memset(&sources[i], 0, sizeof sources[i]);
        sources[i].Id = i + 1;
        sources[i].ProtocolMajor = 1;
        sources[i].ProtocolMinor = 9;
        sources[i].SupportedGroups = 3;
        strcpy(sources[i].Manufacturer, "stand-in");
        strcpy(sources[i].ProductName, names[i]);
    }
}

static int by_name(const void *a, const void *b)
{
    return strcmp(*(char *const *)a, *(char *const *)b);
}

static void load_pages(void)
{
    for (int i = 0; i < page_count; i++)
        free(pages[i]);
    free(pages);
    pages = NULL;
    page_count = next_page = 0;
    const char *dir = getenv("TWAIN_STANDIN_PAGES");
    DIR *d = dir ? opendir(dir) : NULL;
    if (!d)
        return;
    struct dirent *e;
    while ((e = readdir(d))) {
        size_t n = strlen(e->d_name);
        if (n < 4 || strcasecmp(e->d_name + n - 4, ".bmp"))
            continue;
        pages = realloc(pages, (page_count + 1) * sizeof *pages);
        pages[page_count] = malloc(strlen(dir) + n + 2);
        sprintf(pages[page_count++], "%s/%s", dir, e->d_name);
    }
    closedir(d);
    qsort(pages, page_count, sizeof *pages, by_name);
}

/* Reads the next page file and hands its DIB (the file less its 14-byte header) in a new handle. */
static uint32_t transfer_page(void)
{
    FILE *f = fopen(pages[next_page++], "rb");
    if (!f)
        return 0;
    fseek(f, 0, SEEK_END);
    long size = ftell(f) - 14;
    fseek(f, 14, SEEK_SET);
    uint32_t handle = size > 0 ? DSM_MemAllocate((uint32_t)size) : 0;
    if (handle && fread(DSM_MemLock(handle), 1, size, f) != (size_t)size) {
        DSM_MemFree(handle);
        handle = 0;
    }
    fclose(f);
    return handle;
}

static uint16_t fail(uint16_t cc)
{
    condition = cc;
    return TWRC_FAILURE;
}

static uint16_t set_capability(TW_CAPABILITY *cap)
{
    TW_ONEVALUE *one = DSM_MemLock(cap->hContainer);
    if (!one || cap->ConType != TWON_ONEVALUE)
        return fail(TWCC_BADVALUE);
    if (open_source == 0)
        return TWRC_SUCCESS;
    int value = one->ItemType == TWTY_FIX32 || one->ItemType == TWTY_INT16 ? (int16_t)(one->Item & 0xFFFF) : (int)(one->Item & 0xFFFF);
    for (size_t i = 0; i < sizeof dr_caps / sizeof dr_caps[0]; i++)
        if (dr_caps[i].cap == cap->Cap)
            return value >= dr_caps[i].min && value <= dr_caps[i].max ? TWRC_SUCCESS : fail(TWCC_BADVALUE);
    return fail(TWCC_BADCAP);
}

static uint16_t to_manager(TW_IDENTITY *origin, uint16_t dat, uint16_t msg, void *data)
{
    (void)origin;
    if (dat == DAT_STATUS && msg == MSG_GET) {
        ((TW_STATUS *)data)->ConditionCode = condition;
        condition = TWCC_SUCCESS;
        return TWRC_SUCCESS;
    }
    if (dat == DAT_PARENT && msg == MSG_OPENDSM) {
        init_sources();
        dsm_open = 1;
        return TWRC_SUCCESS;
    }
    if (!dsm_open)
        return fail(TWCC_SEQERROR);
    if (dat == DAT_PARENT && msg == MSG_CLOSEDSM) {
        if (open_source >= 0)
            return fail(TWCC_SEQERROR);
        dsm_open = 0;
        return TWRC_SUCCESS;
    }
    if (dat != DAT_IDENTITY)
        return fail(TWCC_BADPROTOCOL);
    TW_IDENTITY *id = data;
    switch (msg) {
    case MSG_GETFIRST:
        listed = 0;
        /* fall through */
    case MSG_GETNEXT:
        if (listed >= 2)
            return TWRC_ENDOFLIST;
        *id = sources[listed++];
        return TWRC_SUCCESS;
    case MSG_OPENDS:
        if (open_source >= 0)
            return fail(TWCC_SEQERROR);
        for (int i = 0; i < 2; i++)
            if (!strncmp(id->ProductName, sources[i].ProductName, 34)) {
                *id = sources[i];
                open_source = i;
                enabled = 0;
                callback = NULL;
                return TWRC_SUCCESS;
            }
        return fail(TWCC_NODS);
    case MSG_CLOSEDS:
        if (open_source < 0 || id->Id != sources[open_source].Id)
            return fail(TWCC_NODS);
        open_source = -1;
        enabled = 0;
        callback = NULL;
        return TWRC_SUCCESS;
    }
    return fail(TWCC_BADPROTOCOL);
}

static uint16_t to_source(TW_IDENTITY *origin, uint16_t dat, uint16_t msg, void *data)
{
    switch (dat << 16 | msg) {
    case DAT_STATUS << 16 | MSG_GET:
        return to_manager(origin, dat, msg, data);
    case DAT_CALLBACK << 16 | MSG_REGISTER_CALLBACK:
        callback = ((TW_CALLBACK *)data)->CallBackProc;
        return TWRC_SUCCESS;
    case DAT_CAPABILITY << 16 | MSG_SET:
        return enabled ? fail(TWCC_SEQERROR) : set_capability(data);
    case DAT_USERINTERFACE << 16 | MSG_ENABLEDS:
        if (enabled)
            return fail(TWCC_SEQERROR);
        enabled = 1;
        load_pages();
        if (page_count > 0 && callback)
            callback(&sources[open_source], origin, 1, 0, MSG_XFERREADY, NULL);
        return TWRC_SUCCESS;
    case DAT_USERINTERFACE << 16 | MSG_DISABLEDS:
        if (!enabled)
            return fail(TWCC_SEQERROR);
        enabled = 0;
        return TWRC_SUCCESS;
    case DAT_IMAGENATIVEXFER << 16 | MSG_GET: {
        if (!enabled || next_page >= page_count)
            return fail(TWCC_SEQERROR);
        uint32_t handle = transfer_page();
        if (!handle)
            return fail(TWCC_BUMMER);
        *(uint32_t *)data = handle;
        return TWRC_XFERDONE;
    }
    case DAT_PENDINGXFERS << 16 | MSG_ENDXFER:
    case DAT_PENDINGXFERS << 16 | MSG_RESET:
        if (!enabled)
            return fail(TWCC_SEQERROR);
        if (msg == MSG_RESET)
            next_page = page_count;
        ((TW_PENDINGXFERS *)data)->Count = (uint16_t)(page_count - next_page);
        return TWRC_SUCCESS;
    }
    return fail(TWCC_BADPROTOCOL);
}

uint16_t DSM_Entry(TW_IDENTITY *origin, TW_IDENTITY *dest, uint32_t dg, uint16_t dat, uint16_t msg, void *data)
{
    (void)dg;
    if (!origin)
        return fail(TWCC_BADPROTOCOL);
    if (!dest)
        return to_manager(origin, dat, msg, data);
    if (open_source < 0 || dest->Id != sources[open_source].Id)
        return fail(TWCC_NODS);
    return to_source(origin, dat, msg, data);
}
