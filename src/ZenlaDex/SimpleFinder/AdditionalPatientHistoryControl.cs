/*
 * A text-box finder item that turns free text into a substring LIKE condition on
 * study.additional_patient_history and remembers the raw text as a sticky preference.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  public class AdditionalPatientHistoryControl : FinderTextBox, ISimpleFinderItem
  {
    #region Construction / Destruction

    /// <summary>
    /// Default Constructor
    /// </summary>
    public AdditionalPatientHistoryControl()
      : base()
    {
      label.Text = LR.GetString("LR_ADDITIONAL_PATIENT_HISTORY_CONTAINS");
      attribute = "study.additional_patient_history";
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
        // Empty or whitespace input gives an empty constraint.
        string result = "";

        string inputValue = textBox.Text.Trim();
        if (inputValue.Length > 0)
        {
          if (!inputValue.EndsWith("*"))
          {
            inputValue = inputValue + "*";
          }
          if (!inputValue.StartsWith("*"))
          {
            inputValue = "*" + inputValue;
          }

          // The text is wrapped in '*' on both ends, then every '*' becomes '%'. So "lung" gives
          // LIKE "%lung%", and "a*b" gives "%a%b%".
          inputValue = inputValue.Replace("*", "%");

          result = "study.additional_patient_history LIKE \"" + EscapeQuotes(inputValue) + "\"";
        }

        // The untrimmed text is saved on every read of Constraint, so reading the property has a
        // side effect; ApplyPreferences restores this value.
        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "AdditionalPatientHistorySticky", textBox.Text, false);
        return result;
      }
    }

    public void ApplyPreferences()
    {
      textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "AdditionalPatientHistorySticky", false, "");
    }

    #endregion

    private static string EscapeQuotes(string value)
    {
      // Doubling a double quote is how it is embedded inside the double-quoted literal built by
      // Constraint.
      return value.Replace("\"", "\"\"");
    }
  }
}
