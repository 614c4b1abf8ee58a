namespace Reporting
{
    // Class for translating the words:
    // Standard standaard
    // Bold     vet
    // Underline onderlijnt
    // Italic   cursief
    // Capitals kapitalen
    abstract class AbstractTranslator
    {
        /// <summary>
        /// Translate the dutch text '(standaard)' to the selected language
        /// Do not use brackets
        /// </summary>
        /// <returns>the translated text</returns>
        abstract public string TranslateStandardText();

        /// <summary>
        /// Translate the dutch text '(vet')to the selected language
        /// Do not use brackets
        /// </summary>
        /// <returns>the translated text</returns>
        abstract public string TranslateBoldText();

        /// <summary>
        /// Translate the dutch text '(onderlijnt)' to the selected language
        /// Do not use brackets
        /// </summary>
        /// <returns>the translated text</returns>
        abstract public string TranslateUnderlineText();

        /// <summary>
        /// Translate the dutch text '(cursief)' to the selected language
        /// Do not use brackets
        /// </summary>
        /// <returns>the translated text</returns>
        abstract public string TranslateItalicText();

        /// <summary>
        /// Translate the dutch text '(kapitalen)' to the selected language
        /// Do not use brackets
        /// </summary>
        /// <returns>the translated text</returns>
        abstract public string TranslateCapitalsText();
    }
}
