/*
 * Stand-in for dtk32.dll (the native DICOM toolkit of an outside maker), with the functions that the client's CD import
 * (DTK) and local CD query (DicomDirQuery) call. Objects are handed out as small integer handles:
 *   - a DICOMDIR (dtk_alloc_dicomdir / dtk_read_dicomdir): the records of a real DICOMDIR file, iterated from the
 *     first root record with dtk_over_dicomdir (dtk_reset_dicomdir starts again);
 *   - a directory record (dtk_alloc_directory_record): filled by dtk_over_dicomdir / dtk_over_directory_record,
 *     which iterates the lower-level records of a record; its keys are read with dtk_get_string / dtk_get_long;
 *     one not filled so holds keys of its own, set with dtk_set_* (the import collects a patient's keys in one);
 *   - a DICOM data object (dtk_alloc_ddo): a DICOM file read with dtk_read_ddo_smart (Part 10 or a bare data set,
 *     explicit or implicit VR little endian), changed with dtk_set_* / dtk_remove_element, written with
 *     dtk_write_ddo (Part 10, same transfer syntax).
 * Codes: 0 success, 1 error, 13 no (more) data, 135 element not present. Paths may use backslashes.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <dirent.h>

#define SUCCESS 0
#define ERROR 1
#define NO_DATA_FOUND 13
#define ELEMENT_NOT_PRESENT 135
#define MAX_HANDLES 4096

/* undefined: the value was read with undefined length and holds its items and delimiter; it is written so again. */
typedef struct { uint32_t tag; char vr[3]; uint32_t len; unsigned char *value; int undefined; } element;

typedef struct record record;
typedef struct {
    element *el; int n, cap;          /* data set (or record keys) */
    element *meta; int meta_n, meta_cap;
    int explicit_vr;
} dataset;

struct record { dataset keys; char type[32]; uint32_t offset, next_off, lower_off; record *next, *lower; };

enum kind { FREE_SLOT, DICOMDIR_OBJ, DIRREC_OBJ, DDO_OBJ };
typedef struct {
    enum kind kind;
    dataset ds;          /* DDO */
    record *records; int record_count; record *root; record *cursor; int started; /* DICOMDIR */
    record *rec; record *child_cursor; int child_started;                        /* directory record */
} object;

static object objects[MAX_HANDLES];

static int alloc_handle(enum kind k)
{
    int i;
    for (i = 1; i < MAX_HANDLES; i++)
        if (objects[i].kind == FREE_SLOT) { memset(&objects[i], 0, sizeof(object)); objects[i].kind = k; return i; }
    return 0;
}
static object *get(int h, enum kind k) { return (h > 0 && h < MAX_HANDLES && objects[h].kind == k) ? &objects[h] : NULL; }

static void to_slash(char *p) { for (; *p; p++) if (*p == '\\') *p = '/'; }
static uint16_t rd16(const unsigned char *p) { return (uint16_t)(p[0] | (p[1] << 8)); }
static uint32_t rd32(const unsigned char *p) { return (uint32_t)p[0] | ((uint32_t)p[1] << 8) | ((uint32_t)p[2] << 16) | ((uint32_t)p[3] << 24); }

static int long_vr(const char *vr)
{
    static const char *l[] = { "OB", "OW", "OF", "SQ", "UT", "UN", "OD", "OL", "UC", "UR", "OV", NULL };
    int i;
    for (i = 0; l[i]; i++) if (!strncmp(vr, l[i], 2)) return 1;
    return 0;
}

/* VR of the tags this program sets on objects read with implicit VR or missing from the object. */
static const char *vr_of(uint32_t tag)
{
    switch (tag) {
    case 0x00100010: return "PN";
    case 0x00080020: case 0x00100030: return "DA";
    case 0x00080030: return "TM";
    case 0x0020000D: case 0x0020000E: case 0x00080016: case 0x00080018: return "UI";
    case 0x00080060: case 0x00100040: case 0x00041430: case 0x00041500: return "CS";
    case 0x00080050: case 0x00200010: case 0x00081010: return "SH";
    case 0x00200011: case 0x00200013: return "IS";
    case 0x00280010: case 0x00280011: return "US";
    default: return "LO";
    }
}

static void ds_add(element **arr, int *n, int *cap, uint32_t tag, const char *vr, const unsigned char *v, uint32_t len)
{
    element *e;
    if (*n == *cap) { *cap = *cap ? *cap * 2 : 32; *arr = realloc(*arr, sizeof(element) * (size_t)*cap); }
    e = &(*arr)[(*n)++];
    e->tag = tag; memcpy(e->vr, vr, 2); e->vr[2] = 0; e->len = len; e->undefined = 0;
    e->value = malloc(len ? len : 1);
    if (len) memcpy(e->value, v, len);
}

static void ds_free(dataset *d)
{
    int i;
    for (i = 0; i < d->n; i++) free(d->el[i].value);
    for (i = 0; i < d->meta_n; i++) free(d->meta[i].value);
    free(d->el); free(d->meta);
    memset(d, 0, sizeof *d);
}

static element *ds_find(dataset *d, uint32_t tag)
{
    int i;
    if ((tag >> 16) == 0x0002) { for (i = 0; i < d->meta_n; i++) if (d->meta[i].tag == tag) return &d->meta[i]; return NULL; }
    for (i = 0; i < d->n; i++) if (d->el[i].tag == tag) return &d->el[i];
    return NULL;
}

/* Skips an undefined-length value (sequence or item) starting at pos; returns the position after its delimiter. */
static size_t skip_undefined(const unsigned char *b, size_t pos, size_t end, int explicit_vr)
{
    while (pos + 8 <= end) {
        uint16_t g = rd16(b + pos), e = rd16(b + pos + 2);
        uint32_t len;
        if (g == 0xFFFE) {
            len = rd32(b + pos + 4);
            pos += 8;
            if (e == 0xE00D || e == 0xE0DD) return pos;
            if (len == 0xFFFFFFFF) pos = skip_undefined(b, pos, end, explicit_vr); else pos += len;
            continue;
        }
        if (explicit_vr) {
            char vr[3] = { (char)b[pos + 4], (char)b[pos + 5], 0 };
            if (long_vr(vr)) { len = rd32(b + pos + 8); pos += 12; } else { len = rd16(b + pos + 6); pos += 8; }
        } else { len = rd32(b + pos + 4); pos += 8; }
        if (len == 0xFFFFFFFF) pos = skip_undefined(b, pos, end, explicit_vr); else pos += len;
    }
    return end;
}

/* Reads the elements between pos and end into d; undefined lengths are kept raw up to their delimiter. When
   items is not NULL, items of the directory record sequence are handed to it with their file offsets. */
typedef void (*item_fn)(const unsigned char *b, size_t item_off, size_t start, size_t end, int explicit_vr);

static void read_elements(dataset *d, const unsigned char *b, size_t pos, size_t end, int explicit_vr, item_fn items)
{
    while (pos + 8 <= end) {
        uint32_t tag = ((uint32_t)rd16(b + pos) << 16) | rd16(b + pos + 2);
        char vr[3] = "UN";
        uint32_t len;
        size_t start;
        if ((tag >> 16) == 0xFFFE) break;
        if (explicit_vr) {
            vr[0] = (char)b[pos + 4]; vr[1] = (char)b[pos + 5];
            if (long_vr(vr)) { len = rd32(b + pos + 8); pos += 12; } else { len = rd16(b + pos + 6); pos += 8; }
        } else { memcpy(vr, vr_of(tag), 2); len = rd32(b + pos + 4); pos += 8; if (len == 0xFFFFFFFF) memcpy(vr, "SQ", 2); }
        start = pos;
        int undefined = len == 0xFFFFFFFF;
        if (undefined) { pos = skip_undefined(b, pos, end, explicit_vr); len = (uint32_t)(pos - start); }
        else pos += len;
        if (pos > end) break;
        if (items && tag == 0x00041220) {
            size_t p = start, seq_end = start + len;
            while (p + 8 <= seq_end && rd16(b + p) == 0xFFFE && rd16(b + p + 2) == 0xE000) {
                uint32_t ilen = rd32(b + p + 4);
                size_t istart = p + 8, iend;
                iend = ilen == 0xFFFFFFFF ? skip_undefined(b, istart, seq_end, explicit_vr) : istart + ilen;
                items(b, p, istart, ilen == 0xFFFFFFFF ? iend - 8 : iend, explicit_vr);
                p = iend;
            }
        }
        if (d) { ds_add(&d->el, &d->n, &d->cap, tag, vr, b + start, len); d->el[d->n - 1].undefined = undefined; }
    }
}

/* Disc file names are matched without regard to case (the callers name "Dicomdir" for DICOMDIR). */
static FILE *open_any_case(char *path)
{
    FILE *f = fopen(path, "rb");
    char *p, *slash;
    if (f) return f;
    for (p = path + (path[0] == '/'); *p; p = slash + 1) {
        DIR *d;
        struct dirent *e;
        char saved;
        slash = strchr(p, '/');
        if (!slash) slash = p + strlen(p);
        saved = *slash; *slash = 0;
        if (p > path) p[-1] = 0;
        d = opendir(p > path ? (p - 1 == path ? "/" : path) : ".");
        if (p > path) p[-1] = '/';
        if (d) {
            while ((e = readdir(d)) != NULL)
                if (!strcasecmp(e->d_name, p)) { memcpy(p, e->d_name, strlen(p)); break; }
            closedir(d);
        }
        *slash = saved;
        if (!saved) break;
    }
    return fopen(path, "rb");
}

static unsigned char *read_file(const char *path_in, size_t *size)
{
    char path[1024];
    FILE *f;
    unsigned char *b;
    long s;
    snprintf(path, sizeof path, "%s", path_in); to_slash(path);
    f = open_any_case(path);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END); s = ftell(f); fseek(f, 0, SEEK_SET);
    b = malloc(s > 0 ? (size_t)s : 1);
    if (s < 0 || fread(b, 1, (size_t)s, f) != (size_t)s) { fclose(f); free(b); return NULL; }
    fclose(f);
    *size = (size_t)s;
    return b;
}

/* Part 10 file (preamble, DICM, meta group) or a bare implicit VR data set. */
static int read_dataset(dataset *d, const unsigned char *b, size_t size, item_fn items)
{
    size_t pos = 0;
    element *ts;
    d->explicit_vr = 0;
    if (size >= 132 && !memcmp(b + 128, "DICM", 4)) {
        pos = 132;
        while (pos + 8 <= size && rd16(b + pos) == 0x0002) {
            uint32_t tag = 0x00020000u | rd16(b + pos + 2), len;
            char vr[3] = { (char)b[pos + 4], (char)b[pos + 5], 0 };
            if (long_vr(vr)) { len = rd32(b + pos + 8); pos += 12; } else { len = rd16(b + pos + 6); pos += 8; }
            if (pos + len > size) return ERROR;
            ds_add(&d->meta, &d->meta_n, &d->meta_cap, tag, vr, b + pos, len);
            pos += len;
        }
        ts = ds_find(d, 0x00020010);
        d->explicit_vr = !(ts && ts->len >= 17 && !strncmp((char *)ts->value, "1.2.840.10008.1.2", 17) && (ts->len == 17 || ts->value[17] == 0));
        if (ts && ts->len >= 19 && !strncmp((char *)ts->value, "1.2.840.10008.1.2.2", 19)) return ERROR; /* big endian */
    }
    read_elements(d, b, pos, size, d->explicit_vr, items);
    return SUCCESS;
}

/* ---------- DICOMDIR ---------- */

static object *loading;

static void add_record(const unsigned char *b, size_t item_off, size_t start, size_t end, int explicit_vr)
{
    record *r;
    element *e;
    loading->records = realloc(loading->records, sizeof(record) * (size_t)(loading->record_count + 1));
    r = &loading->records[loading->record_count++];
    memset(r, 0, sizeof *r);
    r->offset = (uint32_t)item_off;
    read_elements(&r->keys, b, start, end, explicit_vr, NULL);
    r->keys.explicit_vr = explicit_vr;
    if ((e = ds_find(&r->keys, 0x00041400)) && e->len >= 4) r->next_off = rd32(e->value);
    if ((e = ds_find(&r->keys, 0x00041420)) && e->len >= 4) r->lower_off = rd32(e->value);
    if ((e = ds_find(&r->keys, 0x00041430))) {
        size_t n = e->len < sizeof r->type - 1 ? e->len : sizeof r->type - 1;
        memcpy(r->type, e->value, n); r->type[n] = 0;
        while (n > 0 && (r->type[n - 1] == ' ' || r->type[n - 1] == 0)) r->type[--n] = 0;
    }
}

static record *record_at(object *o, uint32_t off)
{
    int i;
    if (!off) return NULL;
    for (i = 0; i < o->record_count; i++) if (o->records[i].offset == off) return &o->records[i];
    return NULL;
}

int dtk_startup(void) { return SUCCESS; }
void dtk_shutdown(void) { }

int dtk_alloc_dicomdir(int *ddir) { *ddir = alloc_handle(DICOMDIR_OBJ); return *ddir ? SUCCESS : ERROR; }
int dtk_alloc_directory_record(int *dirrec) { *dirrec = alloc_handle(DIRREC_OBJ); return *dirrec ? SUCCESS : ERROR; }
int dtk_alloc_ddo(int *ddo) { *ddo = alloc_handle(DDO_OBJ); return *ddo ? SUCCESS : ERROR; }

int dtk_read_dicomdir(int ddir, const char *path)
{
    object *o = get(ddir, DICOMDIR_OBJ);
    dataset header = { 0 };
    unsigned char *b;
    size_t size;
    element *first;
    int i;
    if (!o) return ERROR;
    b = read_file(path, &size);
    if (!b) return ERROR;
    loading = o;
    if (read_dataset(&header, b, size, add_record) != SUCCESS) { ds_free(&header); free(b); return ERROR; }
    for (i = 0; i < o->record_count; i++) {
        o->records[i].next = record_at(o, o->records[i].next_off);
        o->records[i].lower = record_at(o, o->records[i].lower_off);
    }
    first = ds_find(&header, 0x00041200);
    o->root = first && first->len >= 4 ? record_at(o, rd32(first->value)) : (o->record_count ? &o->records[0] : NULL);
    o->cursor = NULL; o->started = 0;
    ds_free(&header);
    free(b);
    return SUCCESS;
}

int dtk_reset_dicomdir(int ddir)
{
    object *o = get(ddir, DICOMDIR_OBJ);
    if (!o) return ERROR;
    o->cursor = NULL; o->started = 0;
    return SUCCESS;
}

static void point_record(object *d, record *r) { d->rec = r; d->child_cursor = NULL; d->child_started = 0; }

int dtk_over_dicomdir(int ddir, int dirrec)
{
    object *o = get(ddir, DICOMDIR_OBJ), *d = get(dirrec, DIRREC_OBJ);
    if (!o || !d) return ERROR;
    o->cursor = o->started ? (o->cursor ? o->cursor->next : NULL) : o->root;
    o->started = 1;
    if (!o->cursor) return NO_DATA_FOUND;
    point_record(d, o->cursor);
    return SUCCESS;
}

int dtk_over_directory_record(int dirrec, int childrec)
{
    object *p = get(dirrec, DIRREC_OBJ), *c = get(childrec, DIRREC_OBJ);
    if (!p || !c || !p->rec) return ERROR;
    p->child_cursor = p->child_started ? (p->child_cursor ? p->child_cursor->next : NULL) : p->rec->lower;
    p->child_started = 1;
    if (!p->child_cursor) return NO_DATA_FOUND;
    point_record(c, p->child_cursor);
    return SUCCESS;
}

int dtk_get_directory_record_type(int dirrec, char *record_type, unsigned int max_length)
{
    object *d = get(dirrec, DIRREC_OBJ);
    if (!d || !d->rec || !max_length) return ERROR;
    snprintf(record_type, max_length, "%s", d->rec->type);
    return SUCCESS;
}

static void free_object(int h) { if (h > 0 && h < MAX_HANDLES) { if (objects[h].kind == DDO_OBJ || objects[h].kind == DIRREC_OBJ) ds_free(&objects[h].ds); memset(&objects[h], 0, sizeof(object)); } }

int dtk_free_directory_record(int dirrec) { if (!get(dirrec, DIRREC_OBJ)) return ERROR; free_object(dirrec); return SUCCESS; }
int dtk_free_ddo(int ddo) { if (!get(ddo, DDO_OBJ)) return ERROR; free_object(ddo); return SUCCESS; }

int dtk_free_dicomdir(int ddir)
{
    object *o = get(ddir, DICOMDIR_OBJ);
    int i, h;
    if (!o) return ERROR;
    for (h = 1; h < MAX_HANDLES; h++) /* records handed out point into this DICOMDIR */
        if (objects[h].kind == DIRREC_OBJ && objects[h].rec >= o->records && objects[h].rec < o->records + o->record_count)
            point_record(&objects[h], NULL);
    for (i = 0; i < o->record_count; i++) ds_free(&o->records[i].keys);
    free(o->records);
    free_object(ddir);
    return SUCCESS;
}

/* ---------- element access (DDOs and directory records) ---------- */

static dataset *data_of(int h)
{
    if (get(h, DDO_OBJ)) return &objects[h].ds;
    if (get(h, DIRREC_OBJ)) return objects[h].rec ? &objects[h].rec->keys : &objects[h].ds;
    return NULL;
}

int dtk_get_string(int ddo, int tag, char *string_value, unsigned int max_length)
{
    dataset *d = data_of(ddo);
    element *e;
    size_t n;
    if (!d || !max_length) return ERROR;
    e = ds_find(d, (uint32_t)tag);
    if (!e) { string_value[0] = 0; return ELEMENT_NOT_PRESENT; }
    n = e->len < max_length - 1 ? e->len : max_length - 1;
    memcpy(string_value, e->value, n);
    string_value[n] = 0;
    while (n > 0 && (string_value[n - 1] == ' ' || string_value[n - 1] == 0)) string_value[--n] = 0;
    return SUCCESS;
}

int dtk_get_long(int ddo, int tag, unsigned int *lvalue)
{
    dataset *d = data_of(ddo);
    element *e;
    char text[32];
    size_t n;
    if (!d) return ERROR;
    e = ds_find(d, (uint32_t)tag);
    if (!e) return ELEMENT_NOT_PRESENT;
    if (!strcmp(e->vr, "US") || !strcmp(e->vr, "SS")) { *lvalue = e->len >= 2 ? rd16(e->value) : 0; return SUCCESS; }
    if (!strcmp(e->vr, "UL") || !strcmp(e->vr, "SL")) { *lvalue = e->len >= 4 ? rd32(e->value) : 0; return SUCCESS; }
    n = e->len < sizeof text - 1 ? e->len : sizeof text - 1;
    memcpy(text, e->value, n); text[n] = 0;
    *lvalue = (unsigned int)strtol(text, NULL, 10);
    return SUCCESS;
}

static int set_value(dataset *d, uint32_t tag, const char *default_vr, const unsigned char *v, uint32_t len)
{
    element *e = ds_find(d, tag);
    int i;
    if (!e) {
        ds_add(&d->el, &d->n, &d->cap, tag, default_vr, v, len);
        /* keep the data set in tag order */
        for (i = d->n - 1; i > 0 && d->el[i - 1].tag > d->el[i].tag; i--) { element t = d->el[i]; d->el[i] = d->el[i - 1]; d->el[i - 1] = t; }
        return SUCCESS;
    }
    free(e->value);
    e->value = malloc(len ? len : 1);
    if (len) memcpy(e->value, v, len);
    e->len = len;
    e->undefined = 0;
    return SUCCESS;
}

int dtk_set_string(int ddo, int tag, const char *string_value)
{
    dataset *d = data_of(ddo);
    element *e;
    size_t len;
    unsigned char *v;
    const char *vr;
    int rc;
    if (!d || !string_value) return ERROR;
    e = ds_find(d, (uint32_t)tag);
    vr = e ? e->vr : vr_of((uint32_t)tag);
    len = strlen(string_value);
    v = malloc(len + 2);
    memcpy(v, string_value, len);
    if (len & 1) v[len++] = !strcmp(vr, "UI") ? 0 : ' ';
    rc = set_value(d, (uint32_t)tag, vr, v, (uint32_t)len);
    free(v);
    return rc;
}

int dtk_set_long(int ddo, int tag, unsigned int lvalue)
{
    dataset *d = data_of(ddo);
    element *e;
    unsigned char v[16];
    if (!d) return ERROR;
    e = ds_find(d, (uint32_t)tag);
    if (e && (!strcmp(e->vr, "US") || !strcmp(e->vr, "SS"))) { v[0] = (unsigned char)lvalue; v[1] = (unsigned char)(lvalue >> 8); return set_value(d, (uint32_t)tag, e->vr, v, 2); }
    if (!e || !strcmp(e->vr, "UL") || !strcmp(e->vr, "SL")) {
        v[0] = (unsigned char)lvalue; v[1] = (unsigned char)(lvalue >> 8); v[2] = (unsigned char)(lvalue >> 16); v[3] = (unsigned char)(lvalue >> 24);
        return set_value(d, (uint32_t)tag, e ? e->vr : "UL", v, 4);
    }
    { char text[16]; snprintf(text, sizeof text, "%u", lvalue); return dtk_set_string(ddo, tag, text); }
}

int dtk_remove_element(int ddo, int tag)
{
    dataset *d = data_of(ddo);
    int i;
    if (!d) return ERROR;
    for (i = 0; i < d->n; i++)
        if (d->el[i].tag == (uint32_t)tag) {
            free(d->el[i].value);
            memmove(&d->el[i], &d->el[i + 1], sizeof(element) * (size_t)(d->n - i - 1));
            d->n--;
            return SUCCESS;
        }
    return ELEMENT_NOT_PRESENT;
}

int dtk_read_ddo_smart(int ddo, const char *path)
{
    object *o = get(ddo, DDO_OBJ);
    unsigned char *b;
    size_t size;
    int rc;
    if (!o) return ERROR;
    b = read_file(path, &size);
    if (!b) return ERROR;
    ds_free(&o->ds);
    rc = read_dataset(&o->ds, b, size, NULL);
    free(b);
    return rc;
}

static void write_element(FILE *f, const element *e, int explicit_vr)
{
    unsigned char h[12];
    uint32_t len = e->undefined ? 0xFFFFFFFF : e->len;
    h[0] = (unsigned char)(e->tag >> 16); h[1] = (unsigned char)(e->tag >> 24); h[2] = (unsigned char)e->tag; h[3] = (unsigned char)(e->tag >> 8);
    if (explicit_vr || (e->tag >> 16) == 0x0002) {
        h[4] = (unsigned char)e->vr[0]; h[5] = (unsigned char)e->vr[1];
        if (long_vr(e->vr)) { h[6] = h[7] = 0; h[8] = (unsigned char)len; h[9] = (unsigned char)(len >> 8); h[10] = (unsigned char)(len >> 16); h[11] = (unsigned char)(len >> 24); fwrite(h, 1, 12, f); }
        else { h[6] = (unsigned char)e->len; h[7] = (unsigned char)(e->len >> 8); fwrite(h, 1, 8, f); }
    } else {
        h[4] = (unsigned char)len; h[5] = (unsigned char)(len >> 8); h[6] = (unsigned char)(len >> 16); h[7] = (unsigned char)(len >> 24);
        fwrite(h, 1, 8, f);
    }
    fwrite(e->value, 1, e->len, f);
}

int dtk_write_ddo(int ddo, const char *path_in)
{
    object *o = get(ddo, DDO_OBJ);
    char path[1024];
    FILE *f;
    unsigned char preamble[128] = { 0 };
    uint32_t group_len = 0;
    int i;
    if (!o) return ERROR;
    snprintf(path, sizeof path, "%s", path_in); to_slash(path);
    f = fopen(path, "wb");
    if (!f) return ERROR;
    fwrite(preamble, 1, 128, f);
    fwrite("DICM", 1, 4, f);
    for (i = 0; i < o->ds.meta_n; i++)
        if (o->ds.meta[i].tag != 0x00020000) group_len += (long_vr(o->ds.meta[i].vr) ? 12 : 8) + o->ds.meta[i].len;
    {
        unsigned char gl[4] = { (unsigned char)group_len, (unsigned char)(group_len >> 8), (unsigned char)(group_len >> 16), (unsigned char)(group_len >> 24) };
        element e = { 0x00020000, "UL", 4, gl, 0 };
        write_element(f, &e, 1);
    }
    for (i = 0; i < o->ds.meta_n; i++) if (o->ds.meta[i].tag != 0x00020000) write_element(f, &o->ds.meta[i], 1);
    for (i = 0; i < o->ds.n; i++) write_element(f, &o->ds.el[i], o->ds.explicit_vr);
    fclose(f);
    return SUCCESS;
}

static int copy_meta(int ddo, uint32_t tag, char *buffer, unsigned int length)
{
    object *o = get(ddo, DDO_OBJ);
    if (!o) return ERROR;
    return dtk_get_string(ddo, (int)tag, buffer, length) == SUCCESS ? SUCCESS : ERROR;
}

int dtk_copy_meta_implementation_class_uid(int ddo, char *buffer, unsigned int length) { return copy_meta(ddo, 0x00020012, buffer, length); }
int dtk_copy_meta_sop_class_uid(int ddo, char *buffer, unsigned int max_chars) { return copy_meta(ddo, 0x00020002, buffer, max_chars); }
int dtk_copy_meta_transfer_syntax_uid(int ddo, char *buffer, unsigned int length) { return copy_meta(ddo, 0x00020010, buffer, length); }
