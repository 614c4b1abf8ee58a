/*
 * A drop-down finder item for patient.patient_sex. Its condition uses the selected ComboItem's
 * ValueMember, while the preference keeps the displayed text.
 */
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  public class PatientSexControl : FinderComboBox, ISimpleFinderItem
  {
    #region Public Methods

    /// <summary>
    /// Default Constructor
    /// </summary>
    public PatientSexControl()
      : base()
    {
      attribute = "patient.patient_sex";
      this.label.Text = LR.GetString("LR_PATIENT_SEX");
    }

    #endregion

    #region ISimpleFinderItem implementation

    /// <summary>
    /// Gets the SQL constraint based on the input for this control
    /// </summary>
    public string Constraint
    {
      get
      {
        string result = "";

        string anyAsString = LR.GetString("LR_ANY_LOWER");
        string inputValue = combo.Text;

        // "Any" clears both the constraint and the stored preference.
        if (inputValue == anyAsString)
        {
          inputValue = "";
        }
        else if (inputValue.Length > 0)
        {
          // Text with no selected ComboItem produces no constraint, although the text is still
          // saved.
          ComboItem sexItem = combo.SelectedItem as ComboItem;
          if (sexItem != null)
          {
            result = "patient.patient_sex = \"" + sexItem.ValueMember + "\"";
          }
        }

        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PatientSexSticky", inputValue, false);
        return result;
      }
    }

    public void ApplyPreferences()
    {
        // Restores the selection by display text, defaulting to "any".
        string preferred = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "PatientSexSticky", false, LR.GetString("LR_ANY_LOWER"));

        FinderView.FindValueInACombo(combo, preferred);
    }

    #endregion

  }
}
