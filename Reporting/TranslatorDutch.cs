namespace Reporting
{
	/// <summary>
	/// Translates the standard texts into the Dutch correspondent translations.
	/// </summary>
	internal class TranslatorDutch: AbstractTranslator
	{
		/// <summary>
		/// The leading space in this and the bold label is part of the returned text; the other
		/// labels have none.
		/// </summary>
		public override string TranslateStandardText()
		{
			return " standaardtekst";
		}

		public override string TranslateBoldText()
		{
			return " vetjes";
		}

		public override string TranslateUnderlineText()
		{
			return "onderlijnen";
		}

		public override string TranslateItalicText()
		{
			return "cursief";
		}

		public override string TranslateCapitalsText()
		{
			return "hoofdletters";
		}
	}
}
