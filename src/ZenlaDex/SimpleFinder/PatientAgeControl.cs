/*
 * A combo for patient age at study. Each item carries a serialized DateData holding only a mode.
 * Constraint deserializes the selected item and builds day-count bounds on
 * study_location_view.age_at_study. ApplyPreferences reads the stored serialized data and rebuilds
 * its constraint. BuildComboText then parses that constraint back into a label and adds it as a
 * new selected item. Reading Constraint saves the selected serialized value, or "" when nothing is
 * selected.
 */
using System;
using ZenlaDex.Framework;
using ZenlaDex.WorkListConstraints;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class PatientAgeControl : FinderComboBox, ISimpleFinderItem
	{
		public PatientAgeControl()
		{
			attribute = "study_location_view.age_at_study";
			label.Text = LanguageResources.LR.GetString("LR_PATIENT_AGE");
			combo.Sorted = false;
			combo.BeginUpdate();
			combo.Items.Clear();
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_ANY_LOWER"), ""));
			DateData dd = new DateData();
			dd.DateMode = DateModes.AgeIs;
			// These fixed items hold only a mode and no ages, so BuildConstraint on them depends
			// on what DateControl returns for empty data.
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_AGE_IS") + "...", dd.Serialize()));
		 	 dd = new DateData();
			dd.DateMode = DateModes.AgeAtMost;
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_AT_MOST") + "...", dd.Serialize()));
			dd = new DateData();
			dd.DateMode = DateModes.AgeAtLeast;
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_AT_LEAST") + "...", dd.Serialize()));
			dd = new DateData();
			dd.DateMode = DateModes.AgeRange;
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_AGE_BETWEEN") + "...", dd.Serialize()));
			combo.EndUpdate();
		}

		public string Constraint
		{
			get
			{
				string s = "";
				string sp = "";
				ComboItem ci = combo.SelectedItem as ComboItem;
				if (ci != null)
				{
					if (ci.ValueMember.Length > 0)
					{
						DateData dd = DateData.Deserialize(ci.ValueMember);
						s = BuildConstraint(dd);
					}
					sp = ci.ValueMember;
				}
				// Runs even with no selection, storing "".
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PatientAgeSticky", sp, false);
				return s;
			}
		}

		public void ApplyPreferences()
		{
			string val = "";
			// The stored element's InnerXml is the serialized DateData saved by Constraint.
			System.Xml.XmlElement xe = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "PatientAgeSticky", false);
			if (xe != null)
				val = xe.InnerXml;
			if (string.IsNullOrEmpty(val))
				return;
			DateData dd = DateData.Deserialize(val);
			string item = BuildComboText(BuildConstraint(dd));
			// A new item is appended and selected on each call; existing items are not searched.
			int idx = combo.Items.Add(new ComboItem(item, val));
			combo.SelectedIndex = idx;
		}

		/// <summary>
		/// Parses a string in BuildConstraint's format back into a label. The +3 offsets skip the
		/// operator and its trailing space. For example, "... &gt;= 365 AND ... &lt;= 729" gives
		/// 365 and 729. With no operator, or with both operators but no " AND ", the result is the
		/// "any" text. A parse error returns "".
		/// </summary>
		public string BuildComboText(string date)
		{
			try
			{
				string item = LanguageResources.LR.GetString("LR_ANY_LOWER");
				bool atMost = false;
				bool atLeast = false;

				int iPosLEQ = date.IndexOf("<=");
				if( iPosLEQ>-1 ) atMost = true;
				
				int iPosGEQ = date.IndexOf(">=");
				if( iPosGEQ>-1 ) atLeast = true;
				
				int iPosAND = date.IndexOf(" AND " );
				if( atMost && atLeast )
				{
					if( iPosAND>-1 )
					{
						int ageMin = Convert.ToInt32( date.Substring(iPosGEQ+3, iPosAND-iPosGEQ-3) );
						int ageMax = Convert.ToInt32( date.Substring(iPosLEQ+3) );
						// The "age is" label is chosen when any of these checks passes, with units
						// of 365, 30 or 7. Otherwise the range is labelled "between".
						if( Utilities.IsThisAnExactAgeMatch( ageMin, ageMax, 365 ) ||
							Utilities.IsThisAnExactAgeMatch( ageMin, ageMax, 30 ) ||
							Utilities.IsThisAnExactAgeMatch( ageMin, ageMax, 7 ) )
						{
							item = LanguageResources.LR.GetString("LR_AGE_IS") + "... " + Utilities.FormatAgeConstraint( date, true, true );
						}
						else
						{
							item = LanguageResources.LR.GetString("LR_AGE_BETWEEN") + "... " + Utilities.FormatAgeConstraint( date, true, false );
						}
					}
				}
				else
				if( atMost )
				{
					// Only "<=" is present, so the whole tail after "<= " is the maximum.
					string ageMax = date.Substring(iPosLEQ+3);
					item = LanguageResources.LR.GetString("LR_AT_MOST") + "... " + Utilities.FormatAgeConstraint( ageMax, false, true );
				}
				else
				if( atLeast )
				{
					string ageMin = date.Substring(iPosGEQ+3);
					item = LanguageResources.LR.GetString("LR_AT_LEAST") + "... " + Utilities.FormatAgeConstraint( ageMin, false, true );
				}
				
				return item;
			}
			catch(Exception )
			{
				return "";
			}
		}

		/// <summary>
		/// A temporary DateControl, disposed after use, turns the data into a "min-max" day string.
		/// For example, "365-729" splits into sv[0]="365" and sv[1]="729". Single-bound modes use
		/// only sv[0]. An empty string, or a mode not listed below, yields "".
		/// </summary>
		public string BuildConstraint(DateData dateData)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			using (DateControl dc = new DateControl())
			{
				dc.SetData(dateData);
				string s = dc.GetValueInDays();
				if (s.Length > 0)
				{
					string[] sv = s.Split(new[] {'-'});
					switch (dateData.DateMode)
					{
						case DateModes.AgeRange:
						// "Age is" is also sent as a closed range, the same as a between range.
						case DateModes.AgeIs:
							sb.Append("study_location_view.age_at_study");
							sb.Append(" >= ");
							sb.Append(sv[0]);
							sb.Append(" AND ");
							sb.Append("study_location_view.age_at_study");
							sb.Append(" <= ");
							sb.Append(sv[1]);
							break;
						case DateModes.AgeAtLeast:
							sb.Append("study_location_view.age_at_study");
							sb.Append(" >= ");
							sb.Append(sv[0]);
							break;
						case DateModes.AgeAtMost:
							sb.Append("study_location_view.age_at_study");
							sb.Append(" <= ");
							sb.Append(sv[0]);
							break;
					}
				}
			}
			return sb.ToString();
		}
	}
}
