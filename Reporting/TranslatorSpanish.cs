/*
 * Returns fixed Spanish labels for the five formatting words; two start with a space and one is
 * upper case, and callers receive them exactly as written.
 */
namespace Reporting
{
	class TranslatorSpanish : AbstractTranslator
	{
		public override string TranslateStandardText()
		{
			return " texto estandard";
		}

		public override string TranslateBoldText()
		{
			return " negrita";
		}

		public override string TranslateUnderlineText()
		{
			return "SUBRAYADO";
		}

		public override string TranslateItalicText()
		{
			return "cursiva";
		}

		public override string TranslateCapitalsText()
		{
			return "majusculas";
		}
	}
}
