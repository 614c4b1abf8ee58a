using System.Collections.Generic;
using System.Text;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// The purpose of this class is to provide a DocumentTitle class object as the items to
    /// add to a combobox list. The .ToString method of the DocumentTitle class does not provide
    /// the formatting necessary to display the text as the document title and the modifier concatenated
    /// and without the embedded XML.
    /// </summary>
    public class GuiFormattedTitle:DocumentTitle
    {
        /// <summary>
        /// Copies the references, not the lists, so changes to the modifier lists are shared with
        /// dtParam.
        /// </summary>
        public GuiFormattedTitle(DocumentTitle dtParam)
        {
            CodingId = dtParam.CodingId;
            Modifiers = dtParam.Modifiers;
            SelectedModifiers = dtParam.SelectedModifiers;
        }

        /// <summary>
        /// Builds a title with no modifiers. The separator entry is created this way.
        /// </summary>
        public GuiFormattedTitle(CodingId codingIdParam)
        {
            CodingId = codingIdParam;
            Modifiers = new List<CodingId>();
            SelectedModifiers = new List<CodingId>();
        }

        public override string ToString()
        {
            // Unlike GetTitleAndModifier, this also treats a null LRConstant as absent. The
            // modifier is joined with "/" and no spaces, and only the first one is shown, for
            // example "Chest/Left".
            string title = !string.IsNullOrEmpty(CodingId.LRConstant) 
                ? LR.GetString(CodingId.LRConstant) 
                : CodingId.CodeMeaning;

            if (SelectedModifiers != null && SelectedModifiers.Count > 0)
            {
                title += "/";
                title += !string.IsNullOrEmpty(SelectedModifiers[0].LRConstant) 
                    ? LR.GetString(SelectedModifiers[0].LRConstant) 
                    : SelectedModifiers[0].CodeMeaning;
            }

            return title;
        }
    }
}
