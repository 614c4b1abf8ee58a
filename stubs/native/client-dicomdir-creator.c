/*
 * Stand-in for client-dicomdir-creator.dll (native library of an outside maker that writes the DICOMDIR and
 * README.TXT of an export disc). Called by CreateDicomdir through P/Invoke:
 *   int create_dicomdir_files(dicomdir, readme, dest, volumeId, mode, includeNonCompliant, filePattern)
 * It reads the DICOM Part 10 files under dest (explicit or implicit VR little endian data sets), and writes a
 * real DICOMDIR (patient / study / series / image records, explicit VR little endian) and a README.TXT.
 * Returns 0 on success, 1 on failure. Paths may use backslashes; they are read as '/'.
 */
#include <dirent.h>
#include <fnmatch.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <stddef.h>

#define MAXV 128

typedef struct {
    char file_id[512];
    char sop_class[MAXV], sop_instance[MAXV], transfer_syntax[MAXV];
    char patient_id[MAXV], patient_name[MAXV];
    char study_uid[MAXV], study_date[MAXV], study_time[MAXV], study_id[MAXV], accession[MAXV], study_desc[MAXV];
    char series_uid[MAXV], modality[MAXV], series_number[MAXV];
    char instance_number[MAXV];
} image_info;

static image_info *images;
static int image_count, image_cap;

/* ---------- reading ---------- */

static void to_slash(char *p) { for (; *p; p++) if (*p == '\\') *p = '/'; }

static uint16_t rd16(const unsigned char *p) { return (uint16_t)(p[0] | (p[1] << 8)); }
static uint32_t rd32(const unsigned char *p) { return (uint32_t)p[0] | ((uint32_t)p[1] << 8) | ((uint32_t)p[2] << 16) | ((uint32_t)p[3] << 24); }

static int long_vr(const char *vr)
{
    return !strncmp(vr, "OB", 2) || !strncmp(vr, "OW", 2) || !strncmp(vr, "OF", 2) || !strncmp(vr, "SQ", 2) ||
           !strncmp(vr, "UT", 2) || !strncmp(vr, "UN", 2) || !strncmp(vr, "OD", 2) || !strncmp(vr, "OL", 2) ||
           !strncmp(vr, "UC", 2) || !strncmp(vr, "UR", 2) || !strncmp(vr, "OV", 2);
}

static void copy_value(char *dst, const unsigned char *v, uint32_t len)
{
    if (len >= MAXV) len = MAXV - 1;
    memcpy(dst, v, len);
    dst[len] = 0;
    while (len > 0 && (dst[len - 1] == ' ' || dst[len - 1] == 0)) dst[--len] = 0;
    while (dst[0] == ' ') memmove(dst, dst + 1, strlen(dst));
}

static size_t skip_undefined(const unsigned char *b, size_t pos, size_t end, int explicit_vr);

/* Parses elements from pos; top-level elements of interest are kept. Returns the position after the last
   element read (or after the delimiter that ends an undefined-length item when nested). */
static size_t parse(const unsigned char *b, size_t pos, size_t end, int explicit_vr, image_info *info, int nested)
{
    while (pos + 8 <= end) {
        uint16_t group = rd16(b + pos), elem = rd16(b + pos + 2);
        uint32_t len;
        size_t hdr;
        int is_sq = 0;
        if (group == 0xFFFE) { /* item / delimiters */
            len = rd32(b + pos + 4);
            if (elem == 0xE00D || elem == 0xE0DD) return pos + 8;
            pos += 8;
            if (len == 0xFFFFFFFF) pos = parse(b, pos, end, explicit_vr, NULL, 1);
            else pos += len;
            continue;
        }
        if (explicit_vr && group != 0xFFFE) {
            char vr[3] = { (char)b[pos + 4], (char)b[pos + 5], 0 };
            is_sq = !strcmp(vr, "SQ");
            if (long_vr(vr)) { if (pos + 12 > end) break; len = rd32(b + pos + 8); hdr = 12; }
            else { len = rd16(b + pos + 6); hdr = 8; }
        } else {
            len = rd32(b + pos + 4); hdr = 8;
            is_sq = (len == 0xFFFFFFFF);
        }
        pos += hdr;
        if (group == 0x7FE0 && elem == 0x0010) break; /* pixel data: nothing after it is needed */
        if (len == 0xFFFFFFFF) { pos = skip_undefined(b, pos, end, explicit_vr); continue; }
        if (pos + len > end) break;
        if (info && !nested && !is_sq) {
            const unsigned char *v = b + pos;
            uint32_t key = ((uint32_t)group << 16) | elem;
            switch (key) {
            case 0x00100020: copy_value(info->patient_id, v, len); break;
            case 0x00100010: copy_value(info->patient_name, v, len); break;
            case 0x0020000D: copy_value(info->study_uid, v, len); break;
            case 0x00080020: copy_value(info->study_date, v, len); break;
            case 0x00080030: copy_value(info->study_time, v, len); break;
            case 0x00200010: copy_value(info->study_id, v, len); break;
            case 0x00080050: copy_value(info->accession, v, len); break;
            case 0x00081030: copy_value(info->study_desc, v, len); break;
            case 0x0020000E: copy_value(info->series_uid, v, len); break;
            case 0x00080060: copy_value(info->modality, v, len); break;
            case 0x00200011: copy_value(info->series_number, v, len); break;
            case 0x00200013: copy_value(info->instance_number, v, len); break;
            case 0x00080016: if (!info->sop_class[0]) copy_value(info->sop_class, v, len); break;
            case 0x00080018: if (!info->sop_instance[0]) copy_value(info->sop_instance, v, len); break;
            }
        }
        pos += len;
    }
    return pos;
}

static size_t skip_undefined(const unsigned char *b, size_t pos, size_t end, int explicit_vr)
{
    return parse(b, pos, end, explicit_vr, NULL, 1);
}

static int read_dicom_file(const char *path, image_info *info)
{
    FILE *f = fopen(path, "rb");
    unsigned char *b;
    long size;
    size_t pos, meta_end;
    int explicit_vr;
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (size < 132) { fclose(f); return 0; }
    b = malloc((size_t)size);
    if (!b || fread(b, 1, (size_t)size, f) != (size_t)size || memcmp(b + 128, "DICM", 4)) { fclose(f); free(b); return 0; }
    fclose(f);
    /* file meta information: explicit VR little endian, group 0002 */
    pos = 132;
    while (pos + 8 <= (size_t)size && rd16(b + pos) == 0x0002) {
        uint16_t elem = rd16(b + pos + 2);
        char vr[3] = { (char)b[pos + 4], (char)b[pos + 5], 0 };
        uint32_t len;
        if (long_vr(vr)) { len = rd32(b + pos + 8); pos += 12; } else { len = rd16(b + pos + 6); pos += 8; }
        if (pos + len > (size_t)size) break;
        if (elem == 0x0002) copy_value(info->sop_class, b + pos, len);
        if (elem == 0x0003) copy_value(info->sop_instance, b + pos, len);
        if (elem == 0x0010) copy_value(info->transfer_syntax, b + pos, len);
        pos += len;
    }
    meta_end = pos;
    if (!strcmp(info->transfer_syntax, "1.2.840.10008.1.2.2")) { free(b); return 0; } /* big endian: not read */
    explicit_vr = strcmp(info->transfer_syntax, "1.2.840.10008.1.2") != 0;
    parse(b, meta_end, (size_t)size, explicit_vr, info, 0);
    free(b);
    return info->sop_instance[0] && info->study_uid[0] && info->series_uid[0];
}

static void scan(const char *root, const char *rel, const char *pattern, const char *skip1, const char *skip2)
{
    char dir[1024], path[1024], relpath[512];
    DIR *d;
    struct dirent *e;
    snprintf(dir, sizeof dir, "%s%s%s", root, rel[0] ? "/" : "", rel);
    d = opendir(dir);
    if (!d) return;
    while ((e = readdir(d)) != NULL) {
        struct stat st;
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
        snprintf(path, sizeof path, "%.700s/%.255s", dir, e->d_name);
        snprintf(relpath, sizeof relpath, "%s%s%s", rel, rel[0] ? "/" : "", e->d_name);
        if (stat(path, &st) != 0) continue;
        if (S_ISDIR(st.st_mode)) { scan(root, relpath, pattern, skip1, skip2); continue; }
        if (!strcmp(path, skip1) || !strcmp(path, skip2)) continue;
        if (fnmatch(pattern, e->d_name, 0) != 0) continue;
        if (image_count == image_cap) {
            image_cap = image_cap ? image_cap * 2 : 64;
            images = realloc(images, sizeof(image_info) * (size_t)image_cap);
        }
        memset(&images[image_count], 0, sizeof(image_info));
        if (read_dicom_file(path, &images[image_count])) {
            char *p;
            strncpy(images[image_count].file_id, relpath, sizeof images[image_count].file_id - 1);
            for (p = images[image_count].file_id; *p; p++) if (*p == '/') *p = '\\';
            image_count++;
        }
    }
    closedir(d);
}

/* ---------- writing ---------- */

typedef struct { unsigned char *d; size_t n, cap; } buf;

static void put(buf *b, const void *p, size_t n)
{
    if (b->n + n > b->cap) { b->cap = (b->n + n) * 2 + 256; b->d = realloc(b->d, b->cap); }
    memcpy(b->d + b->n, p, n);
    b->n += n;
}
static void put16(buf *b, uint16_t v) { unsigned char c[2] = { (unsigned char)v, (unsigned char)(v >> 8) }; put(b, c, 2); }
static void put32(buf *b, uint32_t v) { unsigned char c[4] = { (unsigned char)v, (unsigned char)(v >> 8), (unsigned char)(v >> 16), (unsigned char)(v >> 24) }; put(b, c, 4); }

/* Explicit VR little endian element with a short (16 bit) length; text padded to even length. */
static void put_text(buf *b, uint16_t g, uint16_t e, const char *vr, const char *value)
{
    size_t len = strlen(value);
    size_t padded = len + (len & 1);
    put16(b, g); put16(b, e); put(b, vr, 2); put16(b, (uint16_t)padded);
    put(b, value, len);
    if (len & 1) put(b, !strcmp(vr, "UI") ? "\0" : " ", 1);
}
static void put_ul(buf *b, uint16_t g, uint16_t e, uint32_t v) { put16(b, g); put16(b, e); put(b, "UL", 2); put16(b, 4); put32(b, v); }
static void put_us(buf *b, uint16_t g, uint16_t e, uint16_t v) { put16(b, g); put16(b, e); put(b, "US", 2); put16(b, 2); put16(b, v); }

typedef struct record {
    const char *type;
    const image_info *info;
    struct record *next, *child;
    size_t offset, size;
    buf body; /* keys after the four record header elements */
} record;

static record *new_record(const char *type, const image_info *info)
{
    record *r = calloc(1, sizeof(record));
    r->type = type;
    r->info = info;
    return r;
}

static void build_body(record *r)
{
    const image_info *i = r->info;
    buf *b = &r->body;
    if (!strcmp(r->type, "PATIENT")) {
        put_text(b, 0x0008, 0x0005, "CS", "ISO_IR 100");
        put_text(b, 0x0010, 0x0010, "PN", i->patient_name);
        put_text(b, 0x0010, 0x0020, "LO", i->patient_id);
    } else if (!strcmp(r->type, "STUDY")) {
        put_text(b, 0x0008, 0x0005, "CS", "ISO_IR 100");
        put_text(b, 0x0008, 0x0020, "DA", i->study_date);
        put_text(b, 0x0008, 0x0030, "TM", i->study_time);
        put_text(b, 0x0008, 0x0050, "SH", i->accession);
        put_text(b, 0x0008, 0x1030, "LO", i->study_desc);
        put_text(b, 0x0020, 0x000D, "UI", i->study_uid);
        put_text(b, 0x0020, 0x0010, "SH", i->study_id);
    } else if (!strcmp(r->type, "SERIES")) {
        put_text(b, 0x0008, 0x0060, "CS", i->modality);
        put_text(b, 0x0020, 0x000E, "UI", i->series_uid);
        put_text(b, 0x0020, 0x0011, "IS", i->series_number);
    } else {
        put_text(b, 0x0004, 0x1500, "CS", i->file_id);
        put_text(b, 0x0004, 0x1510, "UI", i->sop_class);
        put_text(b, 0x0004, 0x1511, "UI", i->sop_instance);
        put_text(b, 0x0004, 0x1512, "UI", i->transfer_syntax);
        put_text(b, 0x0020, 0x0013, "IS", i->instance_number);
    }
    /* item: tag + length, then next (12) + in-use (10) + lower (12) + type element */
    r->size = 8 + 12 + 10 + 12 + 8 + strlen(r->type) + (strlen(r->type) & 1) + b->n;
}

/* Records are laid out depth first: each record, then its children, then its next sibling. */
static size_t layout(record *r, size_t offset)
{
    for (; r; r = r->next) {
        build_body(r);
        r->offset = offset;
        offset += r->size;
        offset = layout(r->child, offset);
    }
    return offset;
}

static void emit(buf *out, record *r)
{
    for (; r; r = r->next) {
        put16(out, 0xFFFE); put16(out, 0xE000); put32(out, (uint32_t)(r->size - 8));
        put_ul(out, 0x0004, 0x1400, r->next ? (uint32_t)r->next->offset : 0);
        put_us(out, 0x0004, 0x1410, 0xFFFF);
        put_ul(out, 0x0004, 0x1420, r->child ? (uint32_t)r->child->offset : 0);
        put_text(out, 0x0004, 0x1430, "CS", r->type);
        put(out, r->body.d, r->body.n);
        emit(out, r->child);
    }
}

static record *find_or_add(record **list, const char *type, const image_info *info, const char *key, size_t key_offset)
{
    record **p = list;
    for (; *p; p = &(*p)->next)
        if (!strcmp((const char *)(*p)->info + key_offset, key)) return *p;
    *p = new_record(type, info);
    return *p;
}

int create_dicomdir_files(const char *dicomdir_file_name, const char *readme_file_name, const char *dest,
                          const char *volume_id, int mode, int include_non_compliant_dicom_files, const char *file_pattern)
{
    char dicomdir[1024], readme[1024], root[1024], vol[17], uid[64];
    record *patients = NULL;
    buf meta = { 0 }, meta_body = { 0 }, data = { 0 }, items = { 0 };
    size_t first_offset;
    FILE *f;
    int i;
    (void)mode; (void)include_non_compliant_dicom_files;

    snprintf(dicomdir, sizeof dicomdir, "%s", dicomdir_file_name); to_slash(dicomdir);
    snprintf(readme, sizeof readme, "%s", readme_file_name); to_slash(readme);
    snprintf(root, sizeof root, "%s", dest); to_slash(root);
    while (strlen(root) > 1 && root[strlen(root) - 1] == '/') root[strlen(root) - 1] = 0;
    snprintf(vol, sizeof vol, "%s", volume_id ? volume_id : "");

    image_count = 0;
    scan(root, "", file_pattern && file_pattern[0] ? file_pattern : "*", dicomdir, readme);

    for (i = 0; i < image_count; i++) {
        const image_info *im = &images[i];
        record *p = find_or_add(&patients, "PATIENT", im, im->patient_id, offsetof(image_info, patient_id));
        record *s = find_or_add(&p->child, "STUDY", im, im->study_uid, offsetof(image_info, study_uid));
        record *se = find_or_add(&s->child, "SERIES", im, im->series_uid, offsetof(image_info, series_uid));
        record **last = &se->child;
        while (*last) last = &(*last)->next;
        *last = new_record("IMAGE", im);
    }

    /* file meta information */
    snprintf(uid, sizeof uid, "2.25.%lu%lu", (unsigned long)time(NULL), (unsigned long)rand());
    { unsigned char version[2] = { 0, 1 };
      put16(&meta_body, 0x0002); put16(&meta_body, 0x0001); put(&meta_body, "OB", 2); put16(&meta_body, 0); put32(&meta_body, 2); put(&meta_body, version, 2); }
    put_text(&meta_body, 0x0002, 0x0002, "UI", "1.2.840.10008.1.3.10");
    put_text(&meta_body, 0x0002, 0x0003, "UI", uid);
    put_text(&meta_body, 0x0002, 0x0010, "UI", "1.2.840.10008.1.2.1");
    put_text(&meta_body, 0x0002, 0x0012, "UI", "2.25.1");
    put_text(&meta_body, 0x0002, 0x0013, "SH", "DICOMDIR_STANDIN");
    { unsigned char preamble[128] = { 0 }; put(&meta, preamble, 128); put(&meta, "DICM", 4); }
    put_ul(&meta, 0x0002, 0x0000, (uint32_t)meta_body.n);
    put(&meta, meta_body.d, meta_body.n);

    /* header of the data set: file-set id, root offsets (filled below), consistency flag, sequence start */
    put_text(&data, 0x0004, 0x1130, "CS", vol);
    first_offset = meta.n + data.n + 12 + 12 + 10 + 12;
    layout(patients, first_offset);
    {
        record *last = patients;
        while (last && last->next) last = last->next;
        put_ul(&data, 0x0004, 0x1200, patients ? (uint32_t)patients->offset : 0);
        put_ul(&data, 0x0004, 0x1202, last ? (uint32_t)last->offset : 0);
    }
    put_us(&data, 0x0004, 0x1212, 0);
    put16(&data, 0x0004); put16(&data, 0x1220); put(&data, "SQ", 2); put16(&data, 0);
    emit(&items, patients);
    put32(&data, (uint32_t)items.n);

    f = fopen(dicomdir, "wb");
    if (!f) return 1;
    fwrite(meta.d, 1, meta.n, f);
    fwrite(data.d, 1, data.n, f);
    if (items.n) fwrite(items.d, 1, items.n, f);
    fclose(f);

    f = fopen(readme, "w");
    if (!f) return 1;
    fprintf(f, "Volume: %s\r\n\r\nThis disc holds DICOM images (%d files) listed in the DICOMDIR file.\r\n", vol, image_count);
    for (i = 0; i < image_count; i++)
        fprintf(f, "%s  patient %s  study %s\r\n", images[i].file_id, images[i].patient_id, images[i].study_uid);
    fclose(f);
    return 0;
}
