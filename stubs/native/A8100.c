/* Stand-in for the TS860 card reader's driver (A8100.dll). It is not that driver: the reader is
 * attached while the folder named by A8100_PAGES exists, and paper is in it while page files
 * (8-bit grey PGM, "*.pgm", taken in name order) remain there; feeding a page out renames it to
 * "*.pgm.scanned". Scan lines are 8-bit grey, rows padded to 4 bytes, and each block's lines come
 * last-first, so that ImageController's upside-down writes give the upright page. Calibration is
 * needed until IO_CalibrateScanner runs. */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int calibrated;
static unsigned char *page;   /* the page being scanned */
static int64_t page_w, page_h, next_row;

/* The first remaining page file, into path; 0 when there is none. */
static int first_page(char *path, size_t size)
{
    const char *dir = getenv("A8100_PAGES");
    DIR *d = dir ? opendir(dir) : NULL;
    if (!d)
        return 0;
    char best[256] = "";
    struct dirent *e;
    while ((e = readdir(d))) {
        size_t n = strlen(e->d_name);
        if (n > 4 && n < sizeof best && !strcmp(e->d_name + n - 4, ".pgm") && (!best[0] || strcmp(e->d_name, best) < 0))
            strcpy(best, e->d_name);
    }
    closedir(d);
    if (!best[0])
        return 0;
    snprintf(path, size, "%s/%s", dir, best);
    return 1;
}

/* Feeds the current sheet out of the reader. */
static void eject(void)
{
    char path[4096], done[4200];
    if (first_page(path, sizeof path)) {
        snprintf(done, sizeof done, "%s.scanned", path);
        rename(path, done);
    }
}

static int read_number(FILE *f)
{
    int c, n = 0;
    while ((c = fgetc(f)) != EOF && (c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '#'))
        if (c == '#')
            while ((c = fgetc(f)) != EOF && c != '\n')
                ;
    for (; c >= '0' && c <= '9'; c = fgetc(f))
        n = n * 10 + (c - '0');
    return n;
}

static int load_page(void)
{
    char path[4096];
    free(page);
    page = NULL;
    if (!first_page(path, sizeof path))
        return 0;
    FILE *f = fopen(path, "rb");
    if (!f)
        return 0;
    int ok = fgetc(f) == 'P' && fgetc(f) == '5';
    page_w = read_number(f);
    page_h = read_number(f);
    ok = ok && read_number(f) == 255 && page_w > 0 && page_h > 0;
    page = ok ? malloc(page_w * page_h) : NULL;
    ok = page && fread(page, 1, page_w * page_h, f) == (size_t)(page_w * page_h);
    fclose(f);
    next_row = 0;
    return ok;
}

int IO_HasScanner(const char *model)
{
    const char *dir = getenv("A8100_PAGES");
    DIR *d = dir && model && !strcmp(model, "Business Card") ? opendir(dir) : NULL;
    if (d)
        closedir(d);
    return d != NULL;
}

int IO_IsPaperOn(void)
{
    char path[4096];
    return first_page(path, sizeof path);
}

int IO_IsCalibrationNeeded(void) { return !calibrated; }

int IO_CalibrateScanner(int papersource)
{
    (void)papersource;
    if (!IO_IsPaperOn())
        return 0;
    calibrated = 1;
    return 1;
}

/* Feeds for a while: the calibration sheet leaves the reader. */
void IO_FeedOn_S(int step)
{
    if (step > 0)
        eject();
}

void IO_FeedOn(void) { }

int IO_Clean(void)
{
    if (!IO_IsPaperOn())
        return 0;
    eject();
    return 1;
}

int IO_StartScan(void)
{
    return IO_IsPaperOn() ? 1 : 0;
}

int IO_GetPageDimension(void *attr, int64_t *width, int64_t *height)
{
    (void)attr;
    if (!load_page())
        return 0;
    *width = page_w;
    *height = page_h;
    return 1;
}

int IO_StartScanPage(void *attr, int64_t *width, int64_t *height)
{
    (void)attr;
    if (!page)
        return 0;
    *width = page_w;
    *height = page_h;
    next_row = 0;
    return 1;
}

int IO_GetImageBlock(unsigned char *buf, short lines, void *attr, int64_t width, int64_t height)
{
    (void)attr; (void)height;
    if (!page || lines <= 0 || next_row >= page_h)
        return 0;
    int64_t n = lines < page_h - next_row ? lines : page_h - next_row;
    int64_t stride = (width + 3) / 4 * 4;
    for (int64_t i = 0; i < n; i++) {
        unsigned char *row = buf + i * stride;
        memset(row, 0, stride);
        memcpy(row, page + (next_row + n - 1 - i) * page_w, page_w);
    }
    next_row += n;
    return (int)n;
}

int IO_FeedPage(void)
{
    eject();
    return 1;
}

void IO_EndScanPage(void)
{
    free(page);
    page = NULL;
}

void IO_EndScan(void) { }
