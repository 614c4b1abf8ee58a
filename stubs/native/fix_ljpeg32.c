/*
 * Stand-in for fix_ljpeg32.dll (native library of an outside maker that repairs lossless JPEG images written by
 * old encoders with a known defect). Called by LosslessJpegFixer through P/Invoke:
 *   int fix_ljpeg_file(input_dcm_file, output_dcm_file, int *fix_type)
 * The repair itself is the maker's; this stand-in writes the image out unchanged and reports "no fix needed"
 * (fix_type 0). Returns 0, or -1 when the file cannot be copied. Paths may use backslashes; they are read as '/'.
 */
#include <stdio.h>
#include <string.h>

static void to_slash(char *p) { for (; *p; p++) if (*p == '\\') *p = '/'; }

int fix_ljpeg_file(const char *input_dcm_file, const char *output_dcm_file, int *fix_type)
{
    char in_path[1024], out_path[1024], buffer[65536];
    FILE *in, *out;
    size_t n;
    snprintf(in_path, sizeof in_path, "%s", input_dcm_file); to_slash(in_path);
    snprintf(out_path, sizeof out_path, "%s", output_dcm_file); to_slash(out_path);
    in = fopen(in_path, "rb");
    if (!in) return -1;
    out = fopen(out_path, "wb");
    if (!out) { fclose(in); return -1; }
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0) {
        if (fwrite(buffer, 1, n, out) != n) { fclose(in); fclose(out); return -1; }
    }
    fclose(in);
    fclose(out);
    *fix_type = 0;
    return 0;
}
