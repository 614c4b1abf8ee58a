/******************************************************************
 
Client Dependant Color 

********************************************************************/
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// CooperColors allows easy user-drawing code using a simple palette
	/// in which automatic color switching occurs
	/// </summary>
	public class CooperColors
	{
		/// <summary>
		/// Values select a preset in Palette.Load. Any value outside these three falls to the
		/// default branch and gets the CooperDefault colors.
		/// </summary>
		public enum ColorSchemes
		{
			CooperDefault = 0,
			WindowsXP = 1,
			Retro = 2
		}

		public CooperColors() {}

		/// <summary>
		/// Holds a mutable set of ten role-named colors. LoadColorPalette(Palette) copies these
		/// fields into the static colors read by the properties below, so a Palette changed
		/// afterwards has no effect until it is loaded again.
		/// </summary>
		public class Palette
		{
			public Color Background;
			public Color Grey1;
			public Color Grey2;
			public Color Grey3;
			public Color Grey4;
			public Color Highlight;
			public Color Saturated1;
			public Color Saturated2;
			public Color Saturated3;
			public Color Saturated4;

			/// <summary>
			/// A new Palette already holds the CooperDefault colors, so callers can adjust single
			/// fields without calling Load first.
			/// </summary>
			public Palette()
			{
				Load(ColorSchemes.CooperDefault);
			}
			
			/// <summary>
			/// Every branch overwrites all ten fields, so no color from an earlier Load survives a
			/// later one.
			/// </summary>
			public void Load(ColorSchemes cs)
			{
				switch (cs)
				{
					case ColorSchemes.WindowsXP:
						Background = Color.FromArgb(1,72,178);
						Grey1 = Color.FromArgb(40,91,197);
						Grey2 = Color.FromArgb(60,113,210);
						Grey3 = Color.FromArgb(100,135,220);
						Grey4 = Color.FromArgb(140,170,230);
						Highlight = Color.FromArgb(214,223,245);

						Saturated1 = Color.FromArgb(228,40,0);
						Saturated2 = Color.FromArgb(230,140,44);
						Saturated3 = Color.FromArgb(242,190,90);
						Saturated4 = Color.FromArgb(255,204,110);

						break;
					case ColorSchemes.Retro:
						Background = Color.FromArgb(32,0,0);
						Grey1 = Color.FromArgb(65,32,0);
						Grey2 = Color.FromArgb(128,72,0);
						Grey3 = Color.FromArgb(177,128,0);
						Grey4 = Color.FromArgb(210,177,0);
						Highlight = Color.FromArgb(255,210,0);

						Saturated1 = Color.FromArgb(63,38,63);
						Saturated2 = Color.FromArgb(126,76,127);
						Saturated3 = Color.FromArgb(177,127,178);
						Saturated4 = Color.FromArgb(218,193,217);

						break;
					case ColorSchemes.CooperDefault:
					default:
						// The default greys step evenly by 51 per channel: 0, 51, 102, 153, 204
						// and 255 form a six-shade black-to-white ramp.
						Background = Color.FromArgb(0,0,0);
						Grey1 = Color.FromArgb(51,51,51);
						Grey2 = Color.FromArgb(102,102,102);
						Grey3 = Color.FromArgb(153,153,153);
						Grey4 = Color.FromArgb(204,204,204);
						Highlight = Color.FromArgb(255,255,255);

						// The saturated colors run from dark to light in the same order as the
						// greys, so Saturated1 is the darkest and Saturated4 the lightest.
						Saturated1 = Color.FromArgb(38,63,63);
						Saturated2 = Color.FromArgb(76,126,127);
						Saturated3 = Color.FromArgb(127,177,178);
						Saturated4 = Color.FromArgb(193,218,217);
						break;
				}
				
			}
		}
		/// <summary>
		/// LoadDefaultColorPalette always restores the Cooper pallete.  It should be called
		/// immediately after setting the theme.
		/// </summary>
		public static void LoadDefaultColorPalette()
		{
			LoadColorPalette(ColorSchemes.CooperDefault);
		}

		/// <summary>
		/// LoadColorPalette based upon choices in ColorSchemes
		/// </summary>
		/// <param name="ePalette">The color scheme to load</param>
		public static void LoadColorPalette(ColorSchemes ePalette)
		{
			// Palette's constructor loads the default first, and Load then replaces every field,
			// so the result depends only on ePalette.
			Palette pal = new Palette();
			pal.Load(ePalette);
			LoadColorPalette(pal);
		}

		/// <summary>
		/// LoadColorPalette based upon provided palette
		/// </summary>
		/// <param name="pal">The palette to load</param>
		public static void LoadColorPalette(Palette pal)
		{
			// The palette's role names map onto the public names. Background becomes Black,
			// Highlight becomes White and Saturated1 to Saturated4 become Green1 to Green4,
			// whatever hues the scheme actually uses.
			_ColorBlack = pal.Background;
			_ColorGrey1 = pal.Grey1;
			_ColorGrey2 = pal.Grey2;
			_ColorGrey3 = pal.Grey3;
			_ColorGrey4 = pal.Grey4;
			_ColorWhite = pal.Highlight;
			_ColorGreen1 = pal.Saturated1;
			_ColorGreen2 = pal.Saturated2;
			_ColorGreen3 = pal.Saturated3;
			_ColorGreen4 = pal.Saturated4;
		}

        /// <summary>
        /// This runs before the first use of any static member, so the properties return the
        /// default colors even if no palette was ever loaded. An explicit first LoadColorPalette
        /// call still takes effect, because this constructor runs before it.
        /// </summary>
        static CooperColors()
		{
			LoadDefaultColorPalette();
		} 
 

		private static Color _ColorBlack;
		private static Color _ColorGrey1;
		private static Color _ColorGrey2;
		private static Color _ColorGrey3;
		private static Color _ColorGrey4;
		private static Color _ColorWhite;
		private static Color _ColorGreen1;
		private static Color _ColorGreen2;
		private static Color _ColorGreen3;
		private static Color _ColorGreen4;

		#region Color Properties
		/// <summary>
		/// These are getters only. The values change solely through LoadColorPalette and are the
		/// colors of whichever palette was loaded last.
		/// </summary>
		public static Color Black				{ get{ return _ColorBlack;	} }
		public static Color Grey1					{ get{ return _ColorGrey1;	} }
		public static Color Grey2						{ get{ return _ColorGrey2;	} }
	    public static Color Grey3					{ get{ return _ColorGrey3;	} }
		public static Color Grey4			{ get{ return _ColorGrey4;	} }
		public static Color White				{ get{ return _ColorWhite;	} }

		public static Color Green1				{ get{ return _ColorGreen1; }}
		public static Color Green2				{ get{ return _ColorGreen2; }}
		public static Color Green3				{ get{ return _ColorGreen3; }}
		public static Color Green4				{ get{ return _ColorGreen4; }}

		#endregion Color Properties
	}
}
