/*
 * A drop-down finder item for study.modality. It lists "any" plus the allowed modalities given at
 * construction, turns a chosen modality into an equality condition, and keeps the choice as a
 * sticky preference.
 */
using System.Collections;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  public class ModalityControl : FinderComboBox, ISimpleFinderItem
  {
    #region Public Methods

    /// <summary>
    /// Constructor
    /// </summary>
    public ModalityControl(ArrayList allowedModalities)
      : base()
    {
      attribute = "study.modality";
      label.Text = LR.GetString("LR_MODALITY");
      combo.BeginUpdate();
      combo.Items.Clear();
      combo.Items.Add(LR.GetString("LR_ANY_LOWER"));
      // A null list leaves only the "any" entry.
      if (allowedModalities != null)
      {
        foreach (string modality in allowedModalities)
        {
          combo.Items.Add(modality);
        }
      }
      combo.EndUpdate();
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

        // "Any" gives no constraint and is saved as an empty string. Other text is compared
        // exactly; for example, CT gives study.modality = "CT".
        if (inputValue == anyAsString)
        {
          inputValue = "";
        }
        else if (inputValue.Length > 0)
        {
          result = "study.modality = \"" + inputValue + "\"";
        }

        // Saved on every read of Constraint, including empty values.
        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ModalitySticky", inputValue, false);
        return result;
      }
    }

    public void ApplyPreferences()
    {
      // Defaults to "any" when nothing is stored; matching the stored text to an item is left to
      // FinderView.FindValueInACombo.
      string preferred = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "ModalitySticky", false, LR.GetString("LR_ANY_LOWER"));
      FinderView.FindValueInACombo(combo, preferred);
    }

    #endregion
  }
}
