/*
 * Builds and caches one hidden tool palette per palette name and screen, each holding a single
 * toolbar whose feature clicks are routed to the palette. A lazily created single instance owns
 * the cache, so repeated requests for the same name and screen return the same palette until
 * Cleanup empties it.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Framework;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public class DisplayToolPaletteFactory
    {
        private static Lazy<DisplayToolPaletteFactory> instance = new Lazy<DisplayToolPaletteFactory>(()=>new DisplayToolPaletteFactory());
        private readonly Dictionary<String, DisplayToolPalette> PaletteToolbars;

        public static DisplayToolPaletteFactory Instance()
        {
            return instance.Value;
        }

        private DisplayToolPaletteFactory()
        {
            PaletteToolbars = new Dictionary<string, DisplayToolPalette>(5);
        }

        public DisplayToolPalette CreateToolPalette(String paletteName, int screenNumber)
        {
            // The cache key joins name and screen, so "Zoom" on screen 2 gives "Zoom@2".
            String key = paletteName + "@" + screenNumber;
            DisplayToolPalette palette;
            if (PaletteToolbars.TryGetValue(key, out palette))
                return palette;
            palette = new DisplayToolPalette();
            palette.ScreenNumber = screenNumber;
            DisplayBaseToolbar toolbar = new DisplayBaseToolbar(paletteName, true);
            palette.Controls.Add(toolbar);
            toolbar.BackColor = GuiColors.ButtonBackColor;
            toolbar.Parent = palette;
            toolbar.ScreenNumber = screenNumber;
            toolbar.Show();
            toolbar.FeatureClick += new FeatureClickEventHandler(palette.button_FeatureClick);
            // Sizes the palette so the toolbar fills its client area.
            palette.ClientSize = toolbar.Size;
            palette.Hide();
            lock (PaletteToolbars) { PaletteToolbars[key] = palette; }
            toolbar.ResetTooltips();

            return palette;
        }

        public void Cleanup()
        {
            // Afterwards, any request builds a fresh palette.
            PaletteToolbars.Clear();
        }
    }
}
