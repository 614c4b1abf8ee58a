namespace Reporting
{
	/// <summary>
	/// Translates the standard texts into the French correspondent translations.
	/// </summary>
	internal class TranslatorFrench: AbstractTranslator
	{
		public override string TranslateStandardText()
		{
			return " texte standard";
		}

		public override string TranslateBoldText()
		{
			return " gras";
		}

		public override string TranslateUnderlineText()
		{
			return "souligner";
		}

		public override string TranslateItalicText()
		{
			return "italique";
		}

		public override string TranslateCapitalsText()
		{
			return "majuscules";
		}
	}
}
