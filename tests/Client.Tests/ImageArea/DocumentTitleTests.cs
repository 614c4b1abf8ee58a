/*
 * Each test swaps in a configuration of two titles, asks the key image controller for a title by
 * coding scheme and code value plus a modifier's scheme and value, and puts the old configuration
 * back. Find is the only path to the controller, and Title builds the configured entries.
 */
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using Xunit;

namespace Client.Tests.ImageArea
{
    /// <summary>
    /// The title a key image note gets from what the viewer names (KeyImageController.GetDocumentTitle): a configured
    /// title, with the named modifier only where the title offers it (else none); no modifier stands for the UNDEFINED one.
    /// </summary>
    [Collection("Login session")]
    public class DocumentTitleTests
    {
        /// <summary>
        /// Builds a title whose offered modifiers are the UNDEFINED one followed by the given
        /// modifiers, in that order.
        /// </summary>
        private static DocumentTitle Title(string codingScheme, string codeValue, string meaning, params CodingId[] modifiers)
        {
            var title = new DocumentTitle(new CodingId(codingScheme, codeValue, meaning, ""));
            // Added ahead of any extra modifier, so the 113000 title below offers two modifiers
            // and the 113001 title offers only this one.
            title.AddModifier(new CodingId("UNDEFINED", "UNDEFINED", "", ""));
            foreach (CodingId modifier in modifiers)
                title.AddModifier(modifier);
            return title;
        }

        private static DocumentTitle Find(string codingScheme, string codeValue, string modifierScheme, string modifierValue)
        {
            // The configuration is shared by all tests, so the list is kept here and restored
            // below, and later tests see it unchanged.
            List<DocumentTitle> kept = ApplicationConfiguration.Current.DocumentTitles;
            ApplicationConfiguration.Current.DocumentTitles = new List<DocumentTitle>
            {
                Title("DCM", "113000", "Of Interest", new CodingId("DCM", "113011", "Document Title Modifier", "")),
                Title("DCM", "113001", "Rejected for Quality Reasons")
            };
            // The finally block restores the list even when the lookup throws.
            try
            {
                return KeyImageController.GetDocumentTitle(codingScheme, codeValue, modifierScheme, modifierValue);
            }
            finally
            {
                ApplicationConfiguration.Current.DocumentTitles = kept;
            }
        }

        [Fact]
        public void AConfiguredTitleWithoutModifierGetsNone()
        {
            DocumentTitle title = Find("DCM", "113001", "", "");
            Assert.Equal("113001", title.CodingId.CodeValue);
            // Null rather than an empty list: with empty modifier strings, nothing is selected.
            Assert.Null(title.SelectedModifiers);
        }

        [Fact]
        public void AModifierTheTitleOffersIsSelected()
        {
            DocumentTitle title = Find("DCM", "113000", "DCM", "113011");
            Assert.Equal("113011", Assert.Single(title.SelectedModifiers).CodeValue);
        }

        [Fact]
        public void AModifierTheTitleDoesNotOfferIsLeftOut()
        {
            // 113011 is offered only by 113000, so asking for it with 113001 still finds the title
            // but drops the modifier.
            DocumentTitle title = Find("DCM", "113001", "DCM", "113011");
            Assert.Equal("113001", title.CodingId.CodeValue);
            Assert.Null(title.SelectedModifiers);
        }

        [Fact]
        public void AnUnknownTitleGivesNoTitle()
        {
            // 999999 is not among the two configured titles, so the result is null rather than an
            // exception.
            Assert.Null(Find("DCM", "999999", "", ""));
        }
    }
}
