/*
 * A finder combo box for filtering by document title. InitializeComboItems fills it with an "Any"
 * entry, the enumerated document titles, and an "Edit..." entry. Constraint turns the current
 * choice into a query condition on mtk_document_title.language_resource. Reading Constraint also
 * saves the chosen value to user preferences, which ApplyPreferences reads back to reselect it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
    public class DocumentTitleControl : FinderComboBox, ISimpleFinderItem
    {
        public DocumentTitleControl()
        {
            // Names the same column that Constraint filters on.
            attribute = "mtk_document_title.language_resource";

            label.Text = LR.GetString("LR_KEY_IMAGE_TITLE");

        }

        public virtual void InitializeComboItems()
        {
            // initialize the combo items
            combo.Sorted = false;
            // With sorting off, "Any" stays first and "Edit..." stays last. BeginUpdate and
            // EndUpdate batch the changes, and SelectedIndex 0 then picks "Any".
            combo.BeginUpdate();
            combo.Items.Clear();

            // add "Any"
            combo.Items.Add(new ComboItem(LR.GetString("LR_ANY_LOWER"), ""));

            // add the document titles
            List<EnumeratedAttribute> documentTitleList = DocumentTitleUtilities.GetEnumeratedDocumentTitleList();
            // A null list still leaves the combo with just "Any" and "Edit...".
            if (documentTitleList != null)
            {
                foreach (EnumeratedAttribute cae in documentTitleList)
                {
                    combo.Items.Add(new ComboItem(cae.DisplayString, cae.AttributeValue));
                }
            }

            // add "Edit..."
            string editString = LR.GetString("LR_EDIT") + "...";
            combo.Items.Add(new ComboItem(editString, editString));

            combo.SelectedIndex = 0;
            combo.EndUpdate();
        }
        /// <summary>
        /// Retrieves the constraint.
        /// </summary>
        public string Constraint
        {
            get
            {
                string constraint = "";
                string currentSelection = combo.Text;

                // Both the "Any" text and an empty text produce an empty constraint, meaning no
                // title filter.
                if (currentSelection == LR.GetString("LR_ANY_LOWER"))
                {
                    currentSelection = "";
                }
                else if (currentSelection.Length > 0)
                {
                    // Maps the shown text to the first item with that display text and uses its
                    // value. If no item matches, the text itself is used. Example: an item shown
                    // as "Report" with value "R1" gives mtk_document_title.language_resource =
                    // "R1".
                    for (int i = 0; i < combo.Items.Count; i++)
                    {
                        ComboItem theComboItem = combo.Items[i] as ComboItem;
                        if (theComboItem != null)
                        {
                            if (theComboItem.DisplayMember == currentSelection)
                            {
                                currentSelection = theComboItem.ValueMember;
                                break;
                            }
                        }
                    }

                    constraint = "mtk_document_title.language_resource = \"" + currentSelection + "\"";
                }

                // Reading the property has a side effect: it stores the resolved value, or an
                // empty string for "Any", as the sticky preference.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "DocumentTitleSticky", currentSelection, false);

                return constraint;
            }
        }

        public void ApplyPreferences()
        {
            string defaultString = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "DocumentTitleSticky", false,
                LR.GetString("LR_ANY_LOWER"));
            // When nothing is stored, the default is the localized "Any" text.
            FinderView.FindValueInACombo(combo, defaultString);
        }
    }
}
