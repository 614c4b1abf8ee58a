/*
 * Stand-in for gdi32.dll (Windows' device contexts), with the functions that RondListItem calls to draw the caption
 * of an item of Today's RONDS. Under Mono, Graphics.GetHdc gives libgdiplus's graphics object itself as the HDC and
 * Font.ToHfont the font object: what a DC has selected and set is kept here per HDC, and user32's DrawTextW draws with
 * it (GetCurrentObject, GetTextColor). The only object the callers select is a font.
 * App.config maps gdi32.dll here for the client's assembly (Mono's own config maps it to libgdiplus, which has none of
 * these); System.Drawing goes on using libgdiplus.
 */
#include <stddef.h>

#define OBJ_FONT 6
#define DC_COUNT 16

/* The DCs seen last: a DC not seen yet takes the slot longest in use, with Windows' defaults (white background, black
   text) and no font selected by the caller. */
static struct dc
{
    void *hdc;
    void *font;
    unsigned int background;
    unsigned int text;
} dcs[DC_COUNT];
static int nextSlot;

static struct dc *find(void *hdc)
{
    struct dc *dc;
    int i;
    for (i = 0; i < DC_COUNT; i++)
        if (dcs[i].hdc == hdc)
            return &dcs[i];
    dc = &dcs[nextSlot];
    nextSlot = (nextSlot + 1) % DC_COUNT;
    dc->hdc = hdc;
    dc->font = NULL;
    dc->background = 0xFFFFFF;
    dc->text = 0;
    return dc;
}

/* Selects a font into the DC; the font selected before (NULL if none), which the caller selects back. */
void *SelectObject(void *hdc, void *object)
{
    struct dc *dc = find(hdc);
    void *previous = dc->font;
    dc->font = object;
    return previous;
}

/* The colours (COLORREF 0x00bbggrr) set; each returns the colour set before. */
unsigned int SetBkColor(void *hdc, unsigned int color)
{
    struct dc *dc = find(hdc);
    unsigned int previous = dc->background;
    dc->background = color;
    return previous;
}

unsigned int SetTextColor(void *hdc, unsigned int color)
{
    struct dc *dc = find(hdc);
    unsigned int previous = dc->text;
    dc->text = color;
    return previous;
}

/* For user32's DrawTextW: the text colour and the font selected in the DC. */
unsigned int GetTextColor(void *hdc)
{
    return find(hdc)->text;
}

void *GetCurrentObject(void *hdc, unsigned int type)
{
    return type == OBJ_FONT ? find(hdc)->font : NULL;
}

/* Deletes the font the caller made for the DC: under Mono it is the Font's own libgdiplus object, which the Font still
   owns and frees, so it is only dropped from the DCs that have it selected. Nonzero (TRUE). */
int DeleteObject(void *object)
{
    int i;
    for (i = 0; i < DC_COUNT; i++)
        if (dcs[i].font == object)
            dcs[i].font = NULL;
    return 1;
}
