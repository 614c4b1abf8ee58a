/*
 * A text box for other patient IDs. Input with a wildcard becomes a LIKE match and plain input
 * becomes an exact match; the raw text is saved as sticky.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class OtherPatientIdsControl : FinderTextBox, ISimpleFinderItem
	{
		public OtherPatientIdsControl()
		{
			label.Text = LanguageResources.LR.GetString("LR_OTHER_PATIENT_IDS");
			attribute = "patient.other_patient_ids";
		}

		public string Constraint
		{
			get
			{
				string ocidConstraint = "";
				string ocid = textBox.Text.Trim();
				if (ocid.Length > 0)
				{
					ocid = ocid.Replace("*", "%");
					ocid = ocid.Replace("\"", "\"\"");
					if (!caseSensitive)
						ocid = ocid.ToUpper();
					// "%" decides the operator: "AB*" gives LIKE "AB%", while "AB12" gives =
					// "AB12". A "%" typed by the user also selects LIKE.
					bool wc = ocid.IndexOf("%") >= 0;
					ocidConstraint = "patient.other_patient_ids" + (wc ? " LIKE \"" + ocid + "\"" : " = \"" + ocid + "\"");
				}
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "OtherPatientIdsSticky", textBox.Text, false);
				return ocidConstraint;
			}
		}
		public void ApplyPreferences()
		{
			textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "OtherPatientIdsSticky", false, "");
		}
	}
}
