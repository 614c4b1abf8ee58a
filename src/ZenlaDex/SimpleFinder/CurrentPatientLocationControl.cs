/*
 * An editable combo finder item for patient.current_patient_location, filled with favourites. Its
 * constraint depends on whether the typed text matches a favourite's display value. A matching
 * favourite supplies its own value and may rewrite the condition; any other text becomes a prefix
 * LIKE match. Reading Constraint also stores the combo text as a sticky preference, and
 * ApplyPreferences restores it by selecting a matching item or typing the text in.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.SimpleFinder
{
  public class CurrentPatientLocationControl : FinderComboBox, ISimpleFinderItem
  {
    /// <summary>
    /// Default Constructor
    /// </summary>
    public CurrentPatientLocationControl()
      : base()
    {
      attribute = "patient.current_patient_location";
      label.Text = LR.GetString("LR_CURRENT_PATIENT_LOCATION");

      // Uses DropDown instead of the base class's DropDownList, so users can type locations that
      // are not in the list.
      combo.DropDownStyle = ComboBoxStyle.DropDown;
      Utilities.FillInAFavouriteCombo(combo, "patient",
        "current_patient_location", LR.GetString("LR_ANY_LOWER"));
    }

    #region ISimpleFinderItem implementation

    /// <summary>
    /// Gets the SQL constraint based on the input for this control
    /// </summary>
    public string Constraint
    {
      get
      {
        string result = "";

        string inputValue = combo.Text.Trim();
        // The "any" entry and the edit entry both mean no constraint.
        if (inputValue == LR.GetString("LR_EDIT") + "..." ||
          inputValue == LR.GetString("LR_ANY_LOWER"))
        {
          inputValue = "";
        }
        else if (inputValue.Length > 0)
        {
          // Find name matched between combobox text and combobox values
          bool isPredefinedFavorite = false;
          // Linear scan: the first item whose display value equals the text wins. Plain string
          // items are ignored in this loop.
          for (int i = 0; i < combo.Items.Count; i++)
          {
            IFavouriteItemValue favouriteItemValueObj = combo.Items[i]
              as IFavouriteItemValue;
            if (favouriteItemValueObj != null
              && favouriteItemValueObj.DisplayValue == inputValue)
            {
              inputValue = favouriteItemValueObj.Value;
              string resultCondition = "";

              if (inputValue != null)
              {
                resultCondition = "patient.current_patient_location LIKE \"" 
                  + inputValue + "%\"";
                // The favourite may rewrite the basic LIKE condition. If the result contains
                // "group", it is used as-is in parentheses; otherwise the condition is rebuilt
                // from the favourite's value as a prefix match.
                inputValue = favouriteItemValueObj.GetModifiedSqlConstraintString(resultCondition);

                if (inputValue.IndexOf("group") != -1)
                {
                  // There is a group in the result condition, so skip adding
                  // the extra prefix and postfix conditions on the combobox text
                  inputValue = "(" + inputValue + ")";
                }
                else
                {
                  // No grouping in the results, assume the input value needs adding to
                  inputValue = favouriteItemValueObj.Value.Replace("*", "%");
                  if (!inputValue.EndsWith("%"))
                  {
                    inputValue += "%";
                  }
                  inputValue = "patient.current_patient_location LIKE \"" 
                    + EscapeQuotes(inputValue) + "\"";
                }
              }

              isPredefinedFavorite = true;
              break;
            }
          }

          // Do a wildcard matching to be backward compatible
          inputValue = (inputValue ?? "").Replace("*", "%");
          // Free text is always given a trailing '%'. For example, "ward*3" becomes "ward%3%", and
          // then "WARD%3%" when not case sensitive, producing LIKE "WARD%3%".
          if (!isPredefinedFavorite)
          {
            if (!inputValue.EndsWith("%"))
            {
              inputValue += "%";
            }

            if (!caseSensitive)
            {
              inputValue = inputValue.ToUpper();
            }
            if (inputValue.IndexOf("%") >= 0)
            {
              result = "patient.current_patient_location LIKE \"" +
                EscapeQuotes(inputValue) + "\"";
            }
            else
            {
              result = "patient.current_patient_location = \"" +
                EscapeQuotes(inputValue) + "\"";
            }
          }
          else
          {
            result = inputValue;
          }
        }

        // if it is ANY, set an empty string in the userprefs
        if (combo.Text == LR.GetString("LR_ANY_LOWER"))
        {
          UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "LocationSticky", "", false);
        }
        // otherwise record then entered text unless it is edit
        else if (combo.Text != LR.GetString("LR_EDIT") + "..." && combo.Text.Length > 0)
        {
          UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "LocationSticky", combo.Text, false);
        }
        return result;
      }
    }

    public void ApplyPreferences()
    {
      string preferred = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "LocationSticky", false, LR.GetString("LR_ANY_LOWER"));
      // An empty stored value maps back to "any".
      if (preferred.Length == 0)
      {
        preferred = LR.GetString("LR_ANY_LOWER");
      }

      bool foundPreferred = false;
      // Favourites are matched by display value and plain strings by equality. If nothing matches,
      // the text is set directly, which works because the combo style is DropDown.
      for (int i = 0; i < combo.Items.Count; i++)
      {
        IFavouriteItemValue favouriteItem = combo.Items[i] as IFavouriteItemValue;
        if (favouriteItem != null)
        {
          if (favouriteItem.DisplayValue != preferred)
          {
            continue;
          }
          foundPreferred = true;
          combo.SelectedIndex = i;
          break;
        }

        string stringItem = combo.Items[i] as string;
        if (stringItem != null && stringItem == preferred)
        {
          foundPreferred = true;
          combo.SelectedIndex = i;
          break;
        }
      }

      if (!foundPreferred)
      {
        combo.SelectedIndex = -1;
        combo.Text = preferred;
      }
    }
    #endregion

    private static string EscapeQuotes(string value)
    {
      return value.Replace("\"", "\"\"");
    }
  }
}
