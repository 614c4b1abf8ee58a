using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Represents a control of checked (or non-checked) studies (displayed as a list of items)
	/// Used for selecting various studies in display configurations, layouts, etc..
	/// <seealso cref="CheckedListControl">CheckedListControl</seealso>
	/// </summary>
	public class CheckedStudyListBox : CheckedListControl
	{
		/// <summary>
		/// Context initial study
		/// </summary>
		private PacsStudy m_studyContext = null;
		/// <summary>
		/// Array of studies
		/// </summary>
		private readonly ArrayList m_arrayStudies = new ArrayList();
		/// <summary>
		/// Array of disabled studies
		/// </summary>
		public ArrayList m_arrayStudiesDisabled = new ArrayList();

		/// <summary>
		/// Property (Get/Set) for initial context study
		/// </summary>
		public PacsStudy ContextStudy
		{
			get
			{
				return m_studyContext;
			}
			set
			{
				m_studyContext = value;
			}
		}

		/// <summary>
		/// Property for getting the existence of any study 
		/// (in the list of all studies). Function checks the list and in case if any of 
		/// all studies (m_arrayStudies} is enabled returns true, otherwise false.
		/// </summary>
		public bool AnyStudyForSelection
		{
			get
			{
				// This compares counts only, so it assumes every disabled study is also in
				// m_arrayStudies.
				if (m_arrayStudies.Count > m_arrayStudiesDisabled.Count)
				{
					return true;
				}				
				return false;
			}
		}

		/// <summary>
		/// Function enables/disables the study (from the list). In case if the study 
		/// is not exist it does nothing, otherweise enables or disables.
		/// A disabled study is also checked.
		/// </summary>
		/// <param name="study">PacsStudy</param>
		/// <param name="bEnable">bool value</param>
		public void EnableStudy(PacsStudy study, bool bEnable)
		{
			// Studies not previously added are ignored.
			if (IsStudyExist(study, m_arrayStudies))
			{
				if (bEnable)
				{
					RemoveStudyFromList(study, m_arrayStudiesDisabled);
				}
				else
				{
					AddStudyToList(study, m_arrayStudiesDisabled);
					// Disabling forces the study to be checked. Because its row is disabled, a
					// user click cannot uncheck it.
					CheckStudy(study, true);
				}
				// enable or disable the item of the study
				foreach (CheckedListItem item in Items)
				{
					// Matching uses PacsStudy.Equals, so the comparison follows whatever equality
					// that type defines.
					if (study.Equals(item.Data))
					{
						item.Enabled = bEnable;
						break;
					}
				}

			}
		}

		/// <summary>
		/// Add study to the end of the studies list
		/// </summary>
		/// <param name="study">Study</param>
		public void AddStudy(PacsStudy study)
		{
			// Duplicates by Equals are skipped. m_arrayStudies and Items stay parallel, with index
			// i in one matching index i in the other.
			if (!IsStudyExist(study, m_arrayStudies))
			{
				m_arrayStudies.Add(study);
				string studyTextLine = FormatStudyString(study);
				CheckedListItem item = new CheckedListItem(studyTextLine, study);
				Items.Add(item);
			}
		}

		/// <summary>
		/// Add studies to the end of the studies list
		/// </summary>
		/// <param name="list">list of studies</param>
		public void AddStudy(ArrayList list)
		{
			foreach (PacsStudy study in list)
			{
				AddStudy(study);
			}
		}

		/// <summary>
		/// Get checked studies from the list
		/// </summary>
		/// <returns>list of checked studies</returns>
		public List<PacsStudy> GetCheckedStudies()
		{
			List<PacsStudy> checkedStudies = new List<PacsStudy>();
			foreach (CheckedListItem item in Items)
			{
				if (item.Checked)
				{
					// Returned in display order, so after SortStudies the context study comes
					// first.
					checkedStudies.Add(item.Data);
				}
			}
			return checkedStudies;
		}

		/// <summary>
		/// Update the list of checked studies
		/// </summary>
		/// <param name="list">list of studies</param>
		public void UpdateCheckedStudies(ArrayList list)
		{
			ArrayList arrayStudiesDisabledPrev = new ArrayList();
			arrayStudiesDisabledPrev.AddRange(m_arrayStudiesDisabled);
			// The disabled list is emptied and then restored around the check loop. The previous
			// disabled studies are added back unchanged.
			m_arrayStudiesDisabled.Clear();

			// All studies are unchecked first; disabled studies are checked again afterwards.
			UncheckAllStudies();
			// mark the given studies
			foreach (PacsStudy study in list)
			{
				// Studies that are not in the control are ignored.
				CheckStudy(study, true);
			}

			m_arrayStudiesDisabled.AddRange(arrayStudiesDisabledPrev);
			foreach (PacsStudy study in m_arrayStudiesDisabled)
			{
				CheckStudy(study, true);
			}
		}

		/// <summary>
		/// Check the study
		/// </summary>
		/// <param name="study">study to check</param>
		/// <param name="bCheck">true = check the study, false = uncheck the study</param>
		public void CheckStudy(PacsStudy study, bool bCheck)
		{
			for (int i = 0; i < m_arrayStudies.Count; ++i)
			{
				if (study.Equals(m_arrayStudies[i]))
				{
					// This relies on Items and m_arrayStudies having the same order and length.
					Items[i].Checked = bCheck;

					break;
				}
			}
		}

		/// <summary>
		/// Get all studies in the control
		/// </summary>
		/// <returns>all studies</returns>
		public ArrayList GetAllStudies()
		{
			// Returns the live internal list, not a copy, so changes made by callers affect the
			// control.
			return m_arrayStudies;
		}

		/// <summary>
		/// Clear all studies and subordinated disabled studies
		/// </summary>
		public void ClearStudies()
		{
			m_arrayStudies.Clear();
			m_arrayStudiesDisabled.Clear();
			Items.Clear();
		}

		/// <summary>
		/// Sorting function: checked items go first, the context study at the very top
		/// </summary>
		public void SortStudies()
		{
            if (m_arrayStudies.Count > 0)
            {				
				// Sorting happens only when the control is hosted directly in the dictation menu;
				// otherwise the order stays as it is.
				DisplayToolbarButtonDictationMenu menu = Parent as DisplayToolbarButtonDictationMenu;
				
				// update only the items from dictation sub-menu
				if (menu != null)
				{					
					ArrayList arraySelectedStudies = new ArrayList();

					int i = 0;
					// Iterates backwards so that RemoveAt does not shift indexes that have not
					// been visited yet. As a result, arraySelectedStudies holds the checked
					// studies in reverse display order.
					for (i = Items.Count - 1; i >= 0; --i)
					{
						if (Items[i].Checked)
						{
							arraySelectedStudies.Add(m_arrayStudies[i]);
							Items.RemoveAt(i);
							m_arrayStudies.RemoveAt(i);
						}
					}
					
					PacsStudy studyContext = null; 
					
					//other checked studies are inserted first
					foreach (PacsStudy study in arraySelectedStudies)
					{						
						// The context study is held back so that it can be inserted last and end
						// up at index 0.
						if (study.Equals(m_studyContext))
						{
							studyContext = study;
						}
						else
						{
							// Inserting a reversed list at index 0 puts the checked studies back
							// in their original relative order, ahead of the unchecked ones.
							m_arrayStudies.Insert(0, study);
							// Each recreated item keeps the enabled state of its study. Each
							// insert also raises CollectionChanged and re-measures all rows.
							CheckedListItem item = new CheckedListItem(FormatStudyString(study), study);
							item.Enabled = !IsStudyExist(study, m_arrayStudiesDisabled);
							item.Checked = true;							
							Items.Insert(0, item);
						}
					}

					//and context study - after, so it ends up on top
					if (studyContext != null)
					{
						m_arrayStudies.Insert(0, studyContext);
						CheckedListItem item = new CheckedListItem(FormatStudyString(studyContext), studyContext);
						item.Enabled = !IsStudyExist(studyContext, m_arrayStudiesDisabled);
						item.Checked = true;
						Items.Insert(0, item);
					}
				}
            }
		}


		/// <summary>
		/// Function format the study attribute by the way they are displayed 
		/// in the application yet. Now it displays:
		/// Study description, study date and time (#accession number)
		/// </summary>
		/// <param name="study">PacsStudy study</param>
		/// <returns>string attribtes of study</returns>
		private string FormatStudyString(PacsStudy study)
		{
			// The same localized placeholder stands in for a missing description, a missing
			// accession number, or a missing date or time.
			string emptyString = LR.GetString("LR_EMPTY");	

			string studyDescription = (study.ColumnData["study.study_description"] as string);
			if (string.IsNullOrEmpty(studyDescription))
			{
				studyDescription = emptyString;
			}

			string accNumber = (study.ColumnData["study.accession_number"] as string);
			if (string.IsNullOrEmpty(accNumber))
			{
				accNumber = emptyString;				
			}

			string studyDate;
			string stringStudyDateTime = null;
			string stringStudyDate = null;
			string stringStudyTime = null;

			// study date
			string studyDateRaw = (study.ColumnData["study.study_date"] as string);
			if (!string.IsNullOrEmpty(studyDateRaw))
			{
				stringStudyDate = Utilities.FormatData(DataTypes.Date, studyDateRaw);
			}
			
			// study time
			string studyTimeRaw = (study.ColumnData["study.study_time"] as string);
			if (!string.IsNullOrEmpty(studyTimeRaw))
			{
				stringStudyTime = Utilities.FormatData(DataTypes.Time, studyTimeRaw);
			}

			// If only one of the date and time is present, both are shown as the placeholder.
			// Example result: "CT Head 01.02.2020 10:15 (#A123)".
			if (stringStudyDate == null || stringStudyTime == null )
			{
				studyDate = emptyString;
			}
			else 
			{
				studyDate = stringStudyDate + " " + stringStudyTime;
			}

			string textLine = studyDescription + " " + studyDate + " (#" + accNumber + ")";
			return textLine;
		}

		/// <summary>
		/// Function unchecks all the studies
		/// </summary>
		private void UncheckAllStudies()
		{
			foreach (CheckedListItem item in Items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Function checks the study existance
		/// </summary>
		/// <param name="studyNew">PacsStudy (study that is checked)</param>
		/// <param name="list">array of studies list</param>		
		/// <returns>true if study is exist in the list, false otherwise.</returns>
		private bool IsStudyExist(PacsStudy studyNew, ArrayList list)
		{
			foreach (PacsStudy study in list)
			{
				if (studyNew.Equals(study))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Function makes adding the study to the studies List, if study is already exist 
		/// in the list nothing happens, if it is compleatly new than study is 
		/// adding to the list.
		/// </summary>
		/// <param name="study">PacsStudy (study that is checked)</param>
		/// <param name="list">Array of studies list</param>
		private void AddStudyToList(PacsStudy study, ArrayList list)
		{
			if (!IsStudyExist(study, list))
			{				
				list.Add(study);
			}
		}

		/// <summary>
		/// Function removes the study from the studies List, if study is not exist 
		/// in the list nothing happens.
		/// </summary>
		/// <param name="study">PacsStudy (study that is checked)</param>
		/// <param name="list">Array of studies list</param>
		private void RemoveStudyFromList(PacsStudy study, ArrayList list)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (study.Equals(list[i]))
				{
					list.RemoveAt(i);

					break;
				}
			}
		}

	}
}
