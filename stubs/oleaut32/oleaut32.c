/* Stand-in for the one oleaut32.dll function the add-in calls, OleCreatePictureIndirect: Mono cannot make
   an IPictureDisp itself. This answers with a plain picture object that keeps the picture description it was
   made from; it answers QueryInterface for any interface with itself and counts its references. */
#include <stdlib.h>
#include <string.h>

typedef int HRESULT;
typedef struct { unsigned int cbSizeofstruct; unsigned int picType; void *handle; void *extra; } PICTDESC;

typedef struct Picture Picture;
typedef struct {
    HRESULT (*QueryInterface)(Picture *self, const void *iid, void **object);
    unsigned int (*AddRef)(Picture *self);
    unsigned int (*Release)(Picture *self);
} PictureVtbl;

struct Picture {
    const PictureVtbl *vtbl;
    unsigned int references;
    PICTDESC description;
};

static unsigned int AddRef(Picture *self) { return ++self->references; }

static unsigned int Release(Picture *self)
{
    unsigned int left = --self->references;
    if (left == 0) free(self);
    return left;
}

static HRESULT QueryInterface(Picture *self, const void *iid, void **object)
{
    (void)iid;
    *object = self;
    AddRef(self);
    return 0;
}

static const PictureVtbl vtbl = { QueryInterface, AddRef, Release };

HRESULT OleCreatePictureIndirect(PICTDESC *description, const void *iid, int own, void **object)
{
    Picture *picture = calloc(1, sizeof(Picture));
    (void)iid; (void)own;
    if (picture == NULL) return (HRESULT)0x8007000E; /* E_OUTOFMEMORY */
    picture->vtbl = &vtbl;
    picture->references = 1;
    if (description != NULL) memcpy(&picture->description, description, sizeof(PICTDESC));
    *object = picture;
    return 0;
}
