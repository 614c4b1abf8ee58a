/*
 * Supplies the English words for the keywords of AbstractTranslator: standard text and the bold,
 * underline, italic and capitals styles. Each override returns a fixed string, and the class holds
 * no state.
 */
using System;
namespace Reporting
{
	/// <summary>
	/// Summary description for TranslatorEnglish.
	/// </summary>
	internal class TranslatorEnglish : AbstractTranslator
	{
		public override String TranslateStandardText() 
		{			
			return " standard text";
		}
	
		public override String TranslateBoldText() 
		{
			return " bold";
		}
		
		public override String TranslateUnderlineText() 
		{
			return " underline";
		}
		
		public override String TranslateItalicText() 
		{
			return "italic";
		}
		
		public override String TranslateCapitalsText() 
		{
			return "capitals";
		}
		
		public TranslatorEnglish()
		{
		}
	}
}
