/*
 * Stand-in for the GDI calls with which GarviLin.MyOpaqueLayer.GetWindow snapshots a page:
 * user32 GetWindowDC/PrintWindow and gdi32 CreateCompatibleDC/CreateCompatibleBitmap/SelectObject/DeleteDC/DeleteObject.
 * Unlike the rest of win32stub.c these do the work, as Windows does when the calls succeed, because
 * the overlay shows nothing but this snapshot: a DC is a small record, a bitmap is a libgdiplus
 * GpBitmap (which is what Mono's Bitmap.FromHbitmap takes as an HBITMAP), and PrintWindow copies the
 * window's pixels from the X server (the window handle under Mono is its X window). libX11 and
 * libgdiplus are already loaded in a Mono Windows Forms process; they are reached with dlopen.
 * Included by win32stub.c, so it lands in the same bin/libwin32stub.so.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define DC_MAGIC 0x44434443u

typedef struct { unsigned magic; unsigned long window; void *bitmap; } stub_dc;
typedef struct { unsigned Width, Height; int Stride; int PixelFormat; void *Scan0; uintptr_t Reserved; } stub_bitmapdata;
typedef struct { int X, Y, Width, Height; } stub_rect;

#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A

static void *lib(const char *name)
{
    void *h = dlopen(name, RTLD_NOW | RTLD_NOLOAD);
    return h ? h : dlopen(name, RTLD_NOW);
}

static void *gdip(const char *fn) { void *h = lib("libgdiplus.so.0"); return h ? dlsym(h, fn) : NULL; }
static void *x11(const char *fn) { void *h = lib("libX11.so.6"); return h ? dlsym(h, fn) : NULL; }

static stub_dc *as_dc(intptr_t h)
{
    stub_dc *dc = (stub_dc *)h;
    return dc && dc->magic == DC_MAGIC ? dc : NULL;
}

static intptr_t new_dc(unsigned long window)
{
    stub_dc *dc = calloc(1, sizeof(stub_dc));
    if (!dc) return 0;
    dc->magic = DC_MAGIC;
    dc->window = window;
    return (intptr_t)dc;
}

intptr_t GetWindowDC(intptr_t hwnd) { return new_dc((unsigned long)hwnd); }

intptr_t CreateCompatibleDC(intptr_t hdc) { (void)hdc; return new_dc(0); }

int DeleteDC(intptr_t hdc)
{
    stub_dc *dc = as_dc(hdc);
    if (!dc) return 0;
    dc->magic = 0;
    free(dc);
    return 1;
}

intptr_t CreateCompatibleBitmap(intptr_t hdc, int width, int height)
{
    int (*create)(int, int, int, int, void *, void **) = gdip("GdipCreateBitmapFromScan0");
    void *bitmap = NULL;
    (void)hdc;
    if (!create || width <= 0 || height <= 0 || create(width, height, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
        return 0;
    return (intptr_t)bitmap;
}

/* the only objects here are the bitmaps of CreateCompatibleBitmap */
int DeleteObject(intptr_t obj)
{
    int (*dispose)(void *) = gdip("GdipDisposeImage");
    return obj && dispose && dispose((void *)obj) == 0;
}

intptr_t SelectObject(intptr_t hdc, intptr_t obj)
{
    stub_dc *dc = as_dc(hdc);
    intptr_t old;
    if (!dc) return 0;
    old = (intptr_t)dc->bitmap;
    dc->bitmap = (void *)obj;
    return old;
}

static int shift_of(unsigned long mask)
{
    int s = 0;
    while (mask && !(mask & 1)) { mask >>= 1; s++; }
    return s;
}

int PrintWindow(intptr_t hwnd, intptr_t hdcBlt, unsigned flags)
{
    Display *(*open)(const char *) = x11("XOpenDisplay");
    int (*close)(Display *) = x11("XCloseDisplay");
    Status (*attrs)(Display *, Window, XWindowAttributes *) = x11("XGetWindowAttributes");
    Bool (*translate)(Display *, Window, Window, int, int, int *, int *, Window *) = x11("XTranslateCoordinates");
    XImage *(*get)(Display *, Drawable, int, int, unsigned, unsigned, unsigned long, int) = x11("XGetImage");
    int (*width_of)(void *, unsigned *) = gdip("GdipGetImageWidth");
    int (*height_of)(void *, unsigned *) = gdip("GdipGetImageHeight");
    int (*lock)(void *, stub_rect *, unsigned, int, stub_bitmapdata *) = gdip("GdipBitmapLockBits");
    int (*unlock)(void *, stub_bitmapdata *) = gdip("GdipBitmapUnlockBits");
    stub_dc *dc = as_dc(hdcBlt);
    Display *d;
    XWindowAttributes wa, ra;
    Window root, child;
    XImage *img;
    stub_bitmapdata data;
    stub_rect all;
    unsigned w, h;
    int rx, ry, x0, y0, x1, y1, x, y, ok = 0;
    (void)flags;
    if (!open || !close || !attrs || !translate || !get || !width_of || !height_of || !lock || !unlock || !dc || !dc->bitmap)
        return 0;
    if (width_of(dc->bitmap, &w) != 0 || height_of(dc->bitmap, &h) != 0)
        return 0;
    d = open(NULL);
    if (!d) return 0;
    root = DefaultRootWindow(d);
    if (attrs(d, (Window)hwnd, &wa) && wa.map_state == IsViewable && attrs(d, root, &ra)
        && translate(d, (Window)hwnd, root, 0, 0, &rx, &ry, &child))
    {
        /* only the part of the window that lies on the screen can be read */
        x0 = rx < 0 ? 0 : rx;
        y0 = ry < 0 ? 0 : ry;
        x1 = rx + (int)w > ra.width ? ra.width : rx + (int)w;
        y1 = ry + (int)h > ra.height ? ra.height : ry + (int)h;
        if (x1 > x0 && y1 > y0 && (img = get(d, root, x0, y0, x1 - x0, y1 - y0, AllPlanes, ZPixmap)) != NULL)
        {
            all.X = 0; all.Y = 0; all.Width = (int)w; all.Height = (int)h;
            if (lock(dc->bitmap, &all, 2 /* ImageLockModeWrite */, PIXEL_FORMAT_32BPP_ARGB, &data) == 0)
            {
                int rs = shift_of(img->red_mask), gs = shift_of(img->green_mask), bs = shift_of(img->blue_mask);
                for (y = y0; y < y1; y++)
                {
                    uint32_t *row = (uint32_t *)((char *)data.Scan0 + (y - ry) * data.Stride);
                    for (x = x0; x < x1; x++)
                    {
                        unsigned long p = XGetPixel(img, x - x0, y - y0);
                        row[x - rx] = 0xFF000000u
                            | (uint32_t)(((p & img->red_mask) >> rs) & 0xFF) << 16
                            | (uint32_t)(((p & img->green_mask) >> gs) & 0xFF) << 8
                            | (uint32_t)(((p & img->blue_mask) >> bs) & 0xFF);
                    }
                }
                unlock(dc->bitmap, &data);
                ok = 1;
            }
            XDestroyImage(img);
        }
    }
    close(d);
    return ok;
}
