/*
 * Builds search constraints for physician-name fields from an editable combo box that can hold
 * preset entries, favourite values and user-defined groups. Constraint takes the combo text and
 * turns placeholders into no constraint. It maps matched presets and favourites to ready-made
 * expressions and turns any other text into a LIKE pattern on the field's attribute; each read
 * also calls SetStickyValue. The referring and performing subclasses choose the attribute, fill
 * the combo and load the sticky value in their constructors, and ApplyPreferences later selects or
 * types that value back into the combo.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.SimpleFinder 
{
    /// <summary>
    /// Summary description for PhysicianControlBase.
    /// </summary>
    public abstract class PhysicianControlBase : FinderComboBox
    {
        /// <summary>
        /// Hook run at the end of every Constraint read; the physician subclasses override it to
        /// store the current combo text.
        /// </summary>
        protected virtual void SetStickyValue()
        {
        }
    }

    /// <summary>
    /// Summary description for PhysicianControl.
    /// </summary>
    public class PhysicianControl : PhysicianControlBase, ISimpleFinderItem
    {
        /// <summary>
        /// Sticky value read in the subclass constructors and applied by ApplyPreferences.
        /// </summary>
        protected string physicianValue;
        /// <summary>
        /// Column name without the table prefix, used when filling the favourite combo.
        /// </summary>
        protected string currentUserAttribute;

        /// <summary>
        /// For a selected grouped favourite, returns the group's Value and sets isAGroup to true;
        /// otherwise returns the visible combo text.
        /// </summary>
        public string PhysicianText(ref bool isAGroup)
        {
            var favValue = combo.SelectedItem as IFavouriteItemValue;
            if (favValue is GroupedFavouriteItemValue)
            {
                isAGroup = true;
                return favValue.Value;
            }
            isAGroup = false;
            return combo.Text;
        }

        public PhysicianControl()
            : base()
        {
            // DropDown lets the user type names that are not in the list, and Sorted false keeps
            // the order in which items were added.
            combo.DropDownStyle = ComboBoxStyle.DropDown;
            combo.Sorted = false;
        }

        #region ISimpleFinderItem Members

        public string Constraint
        {
            get
            {
                string constraint = "";
                string text = combo.Text;
                
                // Example: "SMITH " becomes "SMITH^" and, with no preset match, ends as LIKE
                // "SMITH^%".
                if (text.EndsWith(" "))
                {
                    // the code stripps the end space characters away, this is not what we want
                    // if the last characte is a space. We convert the space into an ^ because the
                    // names are searched splitted at ^-characters - and if the user supplies a
                    // name with ^'s the code is stripping the spaces here as well.
                    text = text.Trim();
                    text += "^";
                }
                
                text = text.Trim();

                // The "any" and "edit..." entries are placeholders and produce no constraint.
                if (text == LR.GetString("LR_ANY_LOWER") ||
                     text == LR.GetString("LR_EDIT") + "...")
                {
                    text = "";
                }
                else if (text.Length > 0)
                {
                    bool found = false;

                    for (int i = 0; i < combo.Items.Count; i++)
                    {
                        // look for preset values
                        var item = combo.Items[i] as NameValueComboItem;
                        // Presets match on their displayed text, and the first preset or favourite
                        // that yields an expression ends the scan.
                        if (item != null && item.DisplayValue == text)
                        {
                            // The unclaimed preset matches rows whose attribute is null or empty.
                            if (String.Compare(item.Value, "[UNCLAIMED]") == 0)
                            {
                                text = "(" + attribute + " is null or " + attribute + " = \"\")";
                                found = true;
                                break;
                            }

                            // For the current-user entry, the expression uses the part of the
                            // attribute after the dot, such as referring_physician_name for
                            // study.referring_physician_name. If building it throws, it falls back
                            // to equality with the session user name.
                            if (item.DisplayValue == LR.GetString("LR_CURRENT_USER"))
                            {
                                try
                                {
                                    if (attribute.Contains("."))
                                    {
                                        string[] attrParts = attribute.Split('.');

                                        text = "(((names(\"study\",\"" + attrParts[1] + "\",\"LIKE &#34;VALUE%&#34;\"))))";
                                    }
                                }
                                catch
                                {
                                    text = attribute + " = \"" + LoginSessionManager.GetDefaultSession().UserName + "\"";
                                }
                                found = true;
                                break;
                            }
                        }

                        // look for user defined groups
                        var dbgroup = combo.Items[i] as IFavouriteItemValue;
                        // A favourite or group matched by its display text turns its Value into a
                        // LIKE prefix and passes it to GetModifiedSqlConstraintString. A result
                        // containing "group" is used in parentheses; otherwise a plain LIKE is
                        // rebuilt from the Value, with * as % and a trailing %. A null Value gives
                        // no constraint.
                        if (dbgroup != null && dbgroup.DisplayValue == text)
                        {
                            text = dbgroup.Value;
                            string modifiedText = "";
                            if (text != null)
                            {
                                modifiedText = attribute + " LIKE \"" + text + "%\"";
                                text = dbgroup.GetModifiedSqlConstraintString(modifiedText);

                                if (text.IndexOf("group") != -1)
                                {
                                    text = "(" + text + ")";
                                }
                                else
                                {
                                    text = dbgroup.Value.Replace("*", "%");
                                    if (!text.EndsWith("%"))
                                        text += "%";

                                    text = attribute + " LIKE \"" + text + "\"";
                                }
                            }
                            else
                            {
                                text = "";
                            }

                            found = true;
                            break;
                        }
                    }

                    // Free text example: "Smith, John*" becomes "Smith^John%", then "SMITH^JOHN%"
                    // when not case sensitive, giving attribute LIKE "SMITH^JOHN%".
                    if (!found)
                    {
                        text = text.Replace(", ", "^");
                        text = text.Replace(",", "^");

                        text = text.Replace("*", "%");
                        text = text.Replace("\"", "\"\"");
                        if (!text.EndsWith("%"))
                            text += "%";

                        if (!caseSensitive)
                            text = text.ToUpper();

                        if (text.IndexOf("%") >= 0)
                        {
                            constraint = attribute + " LIKE \"" + text + "\"";
                        }
                        else
                        {
                            constraint = attribute + " = \"" + text + "\"";
                        }
                    }
                    else
                    {
                        // A matched entry already holds a full expression, or an empty string, and
                        // is used as it is.
                        constraint = text;
                    }
                }

                //Check if the user want to save this as a shortcut
                SetStickyValue();

                return constraint;
            }
        }

        /// <summary>
        /// An empty sticky value falls back to the "any" placeholder. Favourite items match on
        /// DisplayValue and plain string items on equality, and the first match is selected. With
        /// no match the selection is cleared and the value is typed into the editable combo as free
        /// text.
        /// </summary>
        public void ApplyPreferences()
        {
            if (physicianValue.Length == 0)
                physicianValue = LR.GetString("LR_ANY_LOWER");

            bool found = false;

            for (int i = 0; i < combo.Items.Count; i++)
            {
                var dbgroup = combo.Items[i] as IFavouriteItemValue;
                if (dbgroup!=null)
                {
                    if (dbgroup.DisplayValue == physicianValue)
                    {
                        found = true;
                        combo.SelectedIndex = i;
                        break;
                    }
                }
                else
                {
                    // no groups
                    string item = combo.Items[i] as string;
                    if (item != null && item == physicianValue)
                    {
                        found = true;
                        combo.SelectedIndex = i;
                        break;
                    }
                }
            }

            if (!found)
            {
                combo.SelectedIndex = -1;
                combo.Text = physicianValue;
            }
            
        }

        #endregion 
    }

    /// <summary>
    /// Summary description for ReferringPhysicianControl.
    /// </summary>
    public class ReferringPhysicianControl : PhysicianControl
    {
        public ReferringPhysicianControl()
            : base()
        {
            // Searches on the referring physician column and keeps its sticky value under its own
            // key.
            attribute = "study.referring_physician_name";
            currentUserAttribute = "referring_physician_name";

            label.Text = LR.GetString("LR_REFERRING_PHYSICIAN");

            // Fills the combo with favourites for the column, passing the "any" text as the
            // placeholder entry.
            Utilities.FillInAFavouriteCombo(combo, "study", currentUserAttribute, LR.GetString("LR_ANY_LOWER"));

            // read sticky value
            physicianValue = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "ReferringPhysicianSticky", false, LR.GetString("LR_ANY_LOWER"));
        }

        /// <summary>
        /// Stores an empty value for "any"; the "edit..." entry and empty text leave the stored
        /// value unchanged. Runs on every Constraint read.
        /// </summary>
        protected override void SetStickyValue()
        {
            base.SetStickyValue();

            if (combo.Text == LR.GetString("LR_ANY_LOWER"))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ReferringPhysicianSticky", "", false);
            else if (combo.Text != LR.GetString("LR_EDIT") + "..." &&
                    combo.Text.Length > 0)
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ReferringPhysicianSticky", combo.Text, false);
            }
        }
    }

    /// <summary>
    /// Summary description for PerformingPhysicianControl.
    /// </summary>
    public class PerformingPhysicianControl : PhysicianControl
    {
        public PerformingPhysicianControl()
            : base()
        {
            // Same as the referring control, but for the performing physician column and its own
            // sticky key.
            attribute = "study.performing_physician_name";
            currentUserAttribute = "performing_physician_name";

            label.Text = LR.GetString("LR_PERFORMING_PHYSICIAN");

            Utilities.FillInAFavouriteCombo(combo, "study", currentUserAttribute, LR.GetString("LR_ANY_LOWER"));

            // read sticky value
            physicianValue = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "PerformingPhysicianSticky", false, LR.GetString("LR_ANY_LOWER"));
        }

        /// <summary>
        /// Same storing rules as the referring control, under the performing key.
        /// </summary>
        protected override void SetStickyValue()
        {
            base.SetStickyValue();

            if (combo.Text == LR.GetString("LR_ANY_LOWER"))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PerformingPhysicianSticky", "", false);
            else if (combo.Text != LR.GetString("LR_EDIT") + "..." &&
                    combo.Text.Length > 0)
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PerformingPhysicianSticky", combo.Text, false);
            }
        }
    }
}
