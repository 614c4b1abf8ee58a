using System.Drawing;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// CooperFonts holds the fonts of the user-drawn (non-Windows) controls. The host loads its own
	/// font palette; until then the system's default font is used in three sizes.
	/// </summary>
	public class CooperFonts
	{
		public CooperFonts() {}

		public class FontPalette
		{
			public Font SmallRegular;
			public Font SmallBold;
			public Font SmallBoldUnderline;
			public Font NormalRegular;
			public Font NormalBold;
			public Font NormalBoldUnderline;
			public Font LargeRegular;
			public Font LargeBold;
			public Font ExtraRegular;

			/// <summary>
			/// Starts from the default fonts, so a new FontPalette is never left uninitialised.
			/// </summary>
			public FontPalette()
			{
				FontFamily family = SystemFonts.DefaultFont.FontFamily;
				SmallRegular = new Font(family, 7.5f, FontStyle.Regular);
				SmallBold = new Font(family, 7.5f, FontStyle.Bold);
				SmallBoldUnderline = new Font(family, 7.5f, FontStyle.Bold | FontStyle.Underline);
				NormalRegular = new Font(family, 8.25f, FontStyle.Regular);
				NormalBold = new Font(family, 8.25f, FontStyle.Bold);
				NormalBoldUnderline = new Font(family, 8.25f, FontStyle.Bold | FontStyle.Underline);
				LargeRegular = new Font(family, 10f, FontStyle.Regular);
				LargeBold = new Font(family, 10f, FontStyle.Bold);
				ExtraRegular = new Font(family, 12f, FontStyle.Regular);
			}
		}

		private static FontPalette _palette = new FontPalette();

		/// <summary>
		/// Replaces the shared fonts for every user at once.
		/// </summary>
		public static void LoadFontPalette(FontPalette palette)
		{
			_palette = palette;
		}

		public static Font SmallRegular			{ get{ return _palette.SmallRegular; } }
		public static Font SmallBold			{ get{ return _palette.SmallBold; } }
		public static Font SmallBoldUnderline	{ get{ return _palette.SmallBoldUnderline; } }
		public static Font NormalRegular		{ get{ return _palette.NormalRegular; } }
		public static Font NormalBold			{ get{ return _palette.NormalBold; } }
		public static Font NormalBoldUnderline	{ get{ return _palette.NormalBoldUnderline; } }
		public static Font LargeRegular			{ get{ return _palette.LargeRegular; } }
		public static Font LargeBold			{ get{ return _palette.LargeBold; } }
		public static Font ExtraRegular			{ get{ return _palette.ExtraRegular; } }
	}
}
