/*
 * Builds and caches a set of Tahoma fonts for each monitor, sized from the monitor's physical
 * extent rather than from fixed pixels. Each public accessor passes a font kind, plus either a
 * control or a screen index, to ScaleFont. The control overload finds which screen holds the
 * control's client origin and turns it into an index. On the first request for a screen, the index
 * overload reads DPI through a temporary form's Graphics, fills a ScreenAndFonts with nine scaled
 * fonts and stores it in a shared, locked Hashtable. Later calls just pick the requested font from
 * that entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Text;
using ZenlaDex.Framework;
using System.ComponentModel;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Used only through static members. The screen list and font cache below live for the whole
    /// process, so each screen's fonts are built once.
    /// </summary>
    public sealed class GuiFonts
    {
        /// <summary>
        /// Captured once when the type initializes, so monitors attached or removed later are not
        /// seen; every screen index used below refers to this array.
        /// </summary>
        private static Screen[] sScreens = Screen.AllScreens;

        /// <summary>
        /// Maps each Screen taken from sScreens to its ScreenAndFonts. It is filled lazily in
        /// ScaleFont and guarded by locking on this table itself.
        /// </summary>
        private static Hashtable screens = new Hashtable();

        // A font while Pixel measure will use the following pixel dimension for the font
        private static float BasePixelSize = 11.0f;

        // Standard font for most of The Impax Client
        public static readonly Font DEFAULT_FONT = new Font("Tahoma", 11.0f, GraphicsUnit.Pixel);

        /// <summary>
        /// Private, so no instance can be created.
        /// </summary>
        private GuiFonts()
        {
        }

        /// <summary>
        /// Each font kind has two overloads: the Control one resolves the screen from where the
        /// control sits, and the int one takes an index into sScreens, falling back to 0 when out
        /// of range.
        /// </summary>
        public static Font SmallRegular(Control form)
        {
            return ScaleFont(Fonts.SmallRegular, form);
        }

        public static Font SmallRegular(int screenIndex)
        {
            return ScaleFont(Fonts.SmallRegular, screenIndex);
        }

        public static Font SmallBold(Control form)
        {
            return ScaleFont(Fonts.SmallBold, form);
        }

        public static Font SmallBold(int screenIndex)
        {
            return ScaleFont(Fonts.SmallBold, screenIndex);
        }

        public static Font SmallBoldUnderline(Control form)
        {
            return ScaleFont(Fonts.SmallBoldUnderline, form);
        }

        public static Font SmallBoldUnderline(int screenIndex)
        {
            return ScaleFont(Fonts.SmallBoldUnderline, screenIndex);
        }

        public static Font NormalRegular(Control form)
        {
            return ScaleFont(Fonts.NormalRegular, form);
        }

        public static Font NormalRegular(int screenIndex)
        {
            return ScaleFont(Fonts.NormalRegular, screenIndex);
        }

        /// <summary>
        /// The normal font of the first screen, for windows not yet placed on a screen.
        /// </summary>
        public static Font NormalRegular()
        {
            return NormalRegular(0);
        }

        public static Font NormalBold(Control form)
        {
            return ScaleFont(Fonts.NormalBold, form);
        }

        public static Font NormalBold(int screenIndex)
        {
            return ScaleFont(Fonts.NormalBold, screenIndex);
        }

        public static Font NormalBoldUnderline(Control form)
        {
            return ScaleFont(Fonts.NormalBoldUnderline, form);
        }

        public static Font NormalBoldUnderline(int screenIndex)
        {
            return ScaleFont(Fonts.NormalBoldUnderline, screenIndex);
        }

        public static Font LargeRegular(Control form)
        {
            return ScaleFont(Fonts.LargeRegular, form);
        }

        public static Font LargeRegular(int screenIndex)
        {
            return ScaleFont(Fonts.LargeRegular, screenIndex);
        }

        public static Font LargeBold(Control form)
        {
            return ScaleFont(Fonts.LargeBold, form);
        }

        public static Font LargeBold(int screenIndex)
        {
            return ScaleFont(Fonts.LargeBold, screenIndex);
        }

        public static Font ExtraRegular(Control form)
        {
            return ScaleFont(Fonts.ExtraRegular, form);
        }

        public static Font ExtraRegular(int screenIndex)
        {
            return ScaleFont(Fonts.ExtraRegular, screenIndex);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null control before touching any window state.
        /// </summary>
        private static Font ScaleFont(Fonts whichFont, Control form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form", "form must not be null");
            }

            Point screenPoint;
            // added this try-catch to be able to log the potential exception
            try
            {
                // The control's client origin (0,0) in screen coordinates is the single point that
                // decides which monitor the control is on.
                screenPoint = form.PointToScreen(new Point(0, 0));
            }
            catch (Win32Exception ex)
            {
                StringBuilder message = new StringBuilder();
                message.Append("An exception occurred while attempting to call PointToScreen on a Form object. This exception ");
                message.Append("may occur because the Form is in the process of closing, being disposed of, or is ");
                message.Append("otherwise not initialized properly due to an earlier exception. Please examine the log to determine ");
                message.Append("if this message is in accordance with the accompanying stack trace and to determine if this is a symptom ");
                message.Append("of another exception.");
                // The Win32Exception is logged with the explanatory text and then rethrown, so the
                // caller still sees the failure and gets no font.
                ExceptionLogger.LogException(ex, message.ToString(), true);
                throw ex;
            }

            // Index of the first screen whose bounds contain the point. If none does, for example
            // a window moved off both monitors of a two-screen system, the loop ends at 2, which
            // the int overload maps back to screen 0.
            int screenIndex = 0;
            foreach (Screen screen in sScreens)
            {
                if (screen.Bounds.Contains(screenPoint))
                {
                    break;
                }
                screenIndex++;
            }

            return ScaleFont(whichFont, screenIndex);
        }

        /// <summary>
        /// Returns the cached font of the requested kind for one screen, building that screen's
        /// whole set on its first request.
        /// </summary>
        private static Font ScaleFont(Fonts whichFont, int screenIndex)
        {
            // A negative or too large index selects the first screen instead of throwing.
            if (screenIndex < 0 || screenIndex >= sScreens.Length)
            {
                screenIndex = 0;
            }

            Screen screen = null;

            screen = sScreens[screenIndex];

            // The check and the Add happen under one lock, so two threads asking for a new screen
            // at once cannot both build and insert it; Hashtable.Add would throw on the duplicate
            // key.
            lock (screens)
            {
                if (!screens.Contains(screen))
                {
                    // Create a dummy form to get the grapics context.
                    // We cannot use pick the context from the calling form because
                    // of what can be some unpredictable AppDomain exceptions.
                    ScreenAndFonts screenAndFont = new ScreenAndFonts();

                    Form dummyForm = new Form();
                    // Use the Handle to prevent some silly warning messages
                    IntPtr myHandle = dummyForm.Handle;
                    dummyForm.Location = screen.Bounds.Location;
                    // The Graphics is used only for its DPI values and is disposed in the finally
                    // block whether or not font creation succeeds.
                    Graphics gfx = dummyForm.CreateGraphics();
                    try
                    {
                        float dpi;
                        int height;
                        // Measures the shorter side of the screen: in portrait the width against
                        // horizontal DPI, otherwise the height against vertical DPI. Either way,
                        // height / dpi below is that side's length in inches.
                        if (screen.Bounds.Height > screen.Bounds.Width)
                        {
                            dpi = gfx.DpiX;
                            height = screen.Bounds.Width;
                        }
                        else
                        {
                            dpi = gfx.DpiY;
                            height = screen.Bounds.Height;
                        }

                        // Example for a 1920x1080 landscape screen at 96 DPI: 1080 / 96 = 11.25
                        // inches, so the small size is 11.25 * 9 / 11 ≈ 9.20 points. Normal gives
                        // 11.25, large ≈ 13.30 and extra ≈ 16.36. The int height divided by the
                        // float dpi is float division, so nothing is truncated.
                        float screenFontSize = 9.0f;
                        float ratio = screenFontSize / BasePixelSize;
                        float finalFontSize = (height / dpi) * ratio;

                        // Small Fonts
                        screenAndFont.SmallRegular.Dispose();
                        // The setter only stores the reference, so each pixel-sized placeholder
                        // from the ScreenAndFonts constructor is disposed first. The replacement
                        // is sized in points, not pixels.
                        screenAndFont.SmallRegular = new Font("Tahoma", finalFontSize, FontStyle.Regular, GraphicsUnit.Point);
                        screenAndFont.SmallBold.Dispose();
                        screenAndFont.SmallBold = new Font("Tahoma", finalFontSize, FontStyle.Bold, GraphicsUnit.Point);
                        screenAndFont.SmallBoldUnderline.Dispose();
                        screenAndFont.SmallBoldUnderline = new Font("Tahoma", finalFontSize, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);

                        // For the normal size the ratio is 11 / 11 = 1, so the point size equals
                        // the shorter side's length in inches.
                        screenFontSize = 11.0f;
                        ratio = screenFontSize / BasePixelSize;
                        finalFontSize = (height / dpi) * ratio;

                        // Normal Fonts
                        screenAndFont.NormalRegular.Dispose();
                        screenAndFont.NormalRegular = new Font("Tahoma", finalFontSize, FontStyle.Regular, GraphicsUnit.Point);
                        screenAndFont.NormalBold.Dispose();
                        screenAndFont.NormalBold = new Font("Tahoma", finalFontSize, FontStyle.Bold, GraphicsUnit.Point);
                        screenAndFont.NormalBoldUnderline.Dispose();
                        screenAndFont.NormalBoldUnderline = new Font("Tahoma", finalFontSize, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);

                        screenFontSize = 13.0f;
                        ratio = screenFontSize / BasePixelSize;
                        finalFontSize = (height / dpi) * ratio;

                        // Large Fonts
                        screenAndFont.LargeRegular.Dispose();
                        screenAndFont.LargeRegular = new Font("Tahoma", finalFontSize, FontStyle.Regular, GraphicsUnit.Point);
                        screenAndFont.LargeBold.Dispose();
                        screenAndFont.LargeBold = new Font("Tahoma", finalFontSize, FontStyle.Bold, GraphicsUnit.Point);

                        screenFontSize = 16.0f;
                        ratio = screenFontSize / BasePixelSize;
                        finalFontSize = (height / dpi) * ratio;

                        // Extra Fonts
                        screenAndFont.ExtraRegular.Dispose();
                        screenAndFont.ExtraRegular = new Font("Tahoma", finalFontSize, FontStyle.Regular, GraphicsUnit.Point);
                    }
                    finally
                    {
                        if (gfx != null)
                        {
                            gfx.Dispose();
                        }
                    }
                    // Reached only when every font was built. If anything above throws, the screen
                    // stays absent from the cache and the next call tries again.
                    screens.Add(screen, screenAndFont);

                    // The temporary form is no longer needed once its DPI has been read.
                    dummyForm.Close();
                    dummyForm.Dispose();
                }
            }

            // Read after the lock is released; the entry was inserted above or by an earlier call.
            ScreenAndFonts sf = screens[screen] as ScreenAndFonts;

            if (sf != null)
            {
                // The returned Font is the cached object shared by every caller on this screen, so
                // callers must not dispose it.
                switch (whichFont)
                {
                    case Fonts.SmallRegular:
                        return sf.SmallRegular;
                    case Fonts.SmallBold:
                        return sf.SmallBold;
                    case Fonts.SmallBoldUnderline:
                        return sf.SmallBoldUnderline;
                    case Fonts.NormalRegular:
                        return sf.NormalRegular;
                    case Fonts.NormalBold:
                        return sf.NormalBold;
                    case Fonts.NormalBoldUnderline:
                        return sf.NormalBoldUnderline;
                    case Fonts.LargeRegular:
                        return sf.LargeRegular;
                    case Fonts.LargeBold:
                        return sf.LargeBold;
                    case Fonts.ExtraRegular:
                        return sf.ExtraRegular;
                    // Reached only for integer values cast to Fonts that are not named members;
                    // they get the normal regular font.
                    default:
                        return sf.NormalRegular;
                }
            }
            else
            {
                // Unscaled 11-pixel fallback, returned when the table yields no ScreenAndFonts for
                // the screen.
                return DEFAULT_FONT;
            }
        }

        /// <summary>
        /// Selects one of the nine fonts kept per screen in ScreenAndFonts; the switch in ScaleFont
        /// maps each member to its property.
        /// </summary>
        public enum Fonts
        {
            SmallRegular,
            SmallBold,
            SmallBoldUnderline,
            NormalRegular,
            NormalBold,
            NormalBoldUnderline,
            LargeRegular,
            LargeBold,
            ExtraRegular,
        }
    }

    /// <summary>
    /// Holds the nine fonts of one screen. The properties are plain field access with no disposal,
    /// so whoever replaces a font must dispose the old one.
    /// </summary>
    internal class ScreenAndFonts
    {
        public System.Drawing.Font SmallRegular
        {
            get
            {
                return this.smallRegular;
            }
            set
            {
                this.smallRegular = value;
            }
        }

        public System.Drawing.Font SmallBold
        {
            get
            {
                return this.smallBold;
            }
            set
            {
                this.smallBold = value;
            }
        }

        public System.Drawing.Font SmallBoldUnderline
        {
            get
            {
                return this.smallBoldUnderline;
            }
            set
            {
                this.smallBoldUnderline = value;
            }
        }

        public System.Drawing.Font NormalRegular
        {
            get
            {
                return this.normalRegular;
            }
            set
            {
                this.normalRegular = value;
            }
        }

        public System.Drawing.Font NormalBold
        {
            get
            {
                return this.normalBold;
            }
            set
            {
                this.normalBold = value;
            }
        }

        public System.Drawing.Font NormalBoldUnderline
        {
            get
            {
                return this.normalBoldUnderline;
            }
            set
            {
                this.normalBoldUnderline = value;
            }
        }

        public System.Drawing.Font LargeRegular
        {
            get
            {
                return this.largeRegular;
            }
            set
            {
                this.largeRegular = value;
            }
        }

        public System.Drawing.Font LargeBold
        {
            get
            {
                return this.largeBold;
            }
            set
            {
                this.largeBold = value;
            }
        }

        public System.Drawing.Font ExtraRegular
        {
            get
            {
                return this.extraRegular;
            }
            set
            {
                this.extraRegular = value;
            }
        }

        private System.Drawing.Font smallRegular;
        private System.Drawing.Font smallBold;
        private System.Drawing.Font smallBoldUnderline;
        private System.Drawing.Font normalRegular;
        private System.Drawing.Font normalBold;
        private System.Drawing.Font normalBoldUnderline;
        private System.Drawing.Font largeRegular;
        private System.Drawing.Font largeBold;
        private System.Drawing.Font extraRegular;

        /// <summary>
        /// Starts every slot with a pixel-unit Tahoma font at 9, 11, 13 or 16 px, the same base
        /// sizes ScaleFont scales from. ScaleFont disposes and replaces each of them before the
        /// entry is cached.
        /// </summary>
        public ScreenAndFonts()
        {
            this.smallRegular = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.GraphicsUnit.Pixel);
            this.smallBold = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.smallBoldUnderline = new System.Drawing.Font("Tahoma", 9.0f, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Pixel);
            this.normalRegular = new System.Drawing.Font("Tahoma", 11.0f, System.Drawing.GraphicsUnit.Pixel);
            this.normalBold = new System.Drawing.Font("Tahoma", 11.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.normalBoldUnderline = new System.Drawing.Font("Tahoma", 11.0f, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Pixel);
            this.largeRegular = new System.Drawing.Font("Tahoma", 13.0f, System.Drawing.GraphicsUnit.Pixel);
            this.largeBold = new System.Drawing.Font("Tahoma", 13.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.extraRegular = new System.Drawing.Font("Tahoma", 16.0f, System.Drawing.GraphicsUnit.Pixel);
        }
    }
}
