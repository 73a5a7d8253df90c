/* Stand-in between Mono's System.Drawing and libgdiplus for the calls that take a file name: the name is
 * mapped as MONO_IOMAP maps the game's other paths (each '\' made '/'), then libgdiplus' own function
 * is called. Mono reaches it through the dllentry lines that the build adds to player/bin/mono.config
 * (MONO_CONFIG), since System.Drawing in the GAC ignores MONO_IOMAP. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>

typedef uint16_t WCHAR;

static void *real(const char *name)
{
    static void *gdiplus;
    if (!gdiplus) gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    return gdiplus ? dlsym(gdiplus, name) : NULL;
}

static WCHAR *mapped(const WCHAR *path)
{
    size_t n = 0;
    while (path && path[n]) n++;
    WCHAR *p = malloc((n + 1) * sizeof(WCHAR));
    for (size_t i = 0; i <= n; i++) p[i] = path && path[i] == '\\' ? '/' : path ? path[i] : 0;
    return p;
}

#define LOAD(name) int name(const WCHAR *file, void **image) \
{ \
    int (*f)(const WCHAR *, void **) = real(#name); \
    WCHAR *p = mapped(file); \
    int status = f ? f(p, image) : 18; /* GdiplusNotInitialized */ \
    free(p); \
    return status; \
}
LOAD(GdipCreateBitmapFromFile)
LOAD(GdipCreateBitmapFromFileICM)
LOAD(GdipLoadImageFromFile)
LOAD(GdipLoadImageFromFileICM)

int GdipSaveImageToFile(void *image, const WCHAR *file, const void *clsid, const void *params)
{
    int (*f)(void *, const WCHAR *, const void *, const void *) = real("GdipSaveImageToFile");
    WCHAR *p = mapped(file);
    int status = f ? f(image, p, clsid, params) : 18;
    free(p);
    return status;
}
