/* Stand-in for the card image correction DLL (ImageCorrection.dll) and gdi32's DeleteObject, over
 * libgdiplus, where an HBITMAP is a GDI+ bitmap. It is not that DLL: it crops the bitmap to the
 * bounding box of what differs from the background (the top-left pixel's grey level), and reports
 * check result 1, with no output, when more than half of the bitmap would be cut away.
 */
// link: -L/usr/lib -lgdiplus
#include <stdint.h>
#include <stdlib.h>

typedef void GpBitmap;
typedef struct { int left, top, right, bottom; } RECT;

int GdipGetImageWidth(GpBitmap *image, unsigned int *width);
int GdipGetImageHeight(GpBitmap *image, unsigned int *height);
int GdipBitmapGetPixel(GpBitmap *bitmap, int x, int y, uint32_t *color);
int GdipGetImagePixelFormat(GpBitmap *image, int *format);
int GdipCloneBitmapAreaI(int x, int y, int width, int height, int format, GpBitmap *src, GpBitmap **dst);
int GdipDisposeImage(GpBitmap *image);

static int grey(uint32_t argb)
{
    return (int)(((argb >> 16) & 0xFF) * 299 + ((argb >> 8) & 0xFF) * 587 + (argb & 0xFF) * 114) / 1000;
}

int ScanCardImageCorrection(GpBitmap *in_bitmap, void *in_palette, RECT *card_area, GpBitmap **out_bitmap,
                            void **out_palette, int *check_result)
{
    (void)in_palette;
    unsigned int w = 0, h = 0;
    uint32_t color;
    int format;
    if (!in_bitmap || GdipGetImageWidth(in_bitmap, &w) || GdipGetImageHeight(in_bitmap, &h) || !w || !h
        || GdipBitmapGetPixel(in_bitmap, 0, 0, &color) || GdipGetImagePixelFormat(in_bitmap, &format))
        return 1;
    int background = grey(color), left = (int)w, top = (int)h, right = -1, bottom = -1;
    for (int y = 0; y < (int)h; y++)
        for (int x = 0; x < (int)w; x++) {
            GdipBitmapGetPixel(in_bitmap, x, y, &color);
            if (abs(grey(color) - background) > 40) {
                if (x < left) left = x;
                if (x > right) right = x;
                if (y < top) top = y;
                if (y > bottom) bottom = y;
            }
        }
    *out_palette = NULL;
    if (right < 0 || (long)(right - left + 1) * (bottom - top + 1) * 2 < (long)w * h) {
        *check_result = 1;
        return 0;
    }
    card_area->left = left;
    card_area->top = top;
    card_area->right = right + 1;
    card_area->bottom = bottom + 1;
    if (GdipCloneBitmapAreaI(left, top, right - left + 1, bottom - top + 1, format, in_bitmap, out_bitmap))
        return 1;
    *check_result = 0;
    return 0;
}

void *DeleteObject(void *handle)
{
    return (void *)(intptr_t)(handle && GdipDisposeImage(handle) == 0);
}
