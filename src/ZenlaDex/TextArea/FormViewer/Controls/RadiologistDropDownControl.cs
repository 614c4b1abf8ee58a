using System;
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// Radiologist specific dropdown control. Inherits from DropDownControl
	/// as was done for the DropDownControl from SentenceControl. Done this
	/// way because this control has no need for ValueControl methods, and
	/// rather than remove the things to cluttur the code of this, it was
	/// choosen to inherit from and customize the ANY selection.
	/// </summary>
	public class RadiologistDropDownControl : DropDownControl, ILabelText
	{
		/// <summary>
		/// Kept for read-only display, which shows this value even when it isn't one of the list
		/// items.
		/// </summary>
		private string preferredRadiologist;

        public RadiologistDropDownControl(ArrayList items)
            : base(items)
		{
			label.Text = LR.GetString("LR_RADIOLOGIST") + ": ";
			dropDownCombo.Sorted = true;
			// A null data value marks the ANY entry; it is inserted at 0 after Sorted is set.
			RadiologistDropDownItem anyEntry = new RadiologistDropDownItem(null);
			dropDownCombo.Items.Insert(0, anyEntry);
			sizeDropDownCombo();

			dropDownCombo.SelectionChangeCommitted += new System.EventHandler(dropDownCombo_SelectionChangeCommitted);
		}

		public override object SelectedItem
		{
			get
			{
				return selectedItem;
			}
			set
			{
				// Everything is cleared first so a previous selection never remains when the new
				// value has no match.
				readOnlyDropDownValue.Text = "";
				dropDownCombo.SelectedValue = "";
				dropDownCombo.SelectedIndex = -1; // deselect or it stays selected, even though SelectedItemIsStillInList is MANUALLY needed.
				selectedItem = value;
				this.preferredRadiologist = null;

				if (selectedItem != null)
				{
					// Any value that is not a string becomes null here and selects ANY.
					string preferredRadiologist = selectedItem as string;
					this.preferredRadiologist = preferredRadiologist;
					if (!string.IsNullOrEmpty(preferredRadiologist)) // not selected or ANY
					{
						readOnlyDropDownValue.Text = preferredRadiologist;
						bool foundMatch = false;
						foreach( RadiologistDropDownItem item in dropDownCombo.Items )
						{
							string radiologist = item.DataValue as string;
							if( (radiologist != null) && (radiologist == preferredRadiologist) )
							{
								dropDownCombo.SelectedItem = item;
								foundMatch = true;
								break;
							}
						}

						// A preferred radiologist missing from the list is added so it can still
						// be shown and selected.
						if ( ! foundMatch)
						{
							RadiologistDropDownItem existingPreferredRadiologist = new RadiologistDropDownItem(preferredRadiologist);
							dropDownCombo.Items.Add(existingPreferredRadiologist);
							dropDownCombo.SelectedItem = existingPreferredRadiologist;
						}
					}
					else
					{
						SelectDefaultAnyOption();
					}
				}
				else
				{
					SelectDefaultAnyOption();
				}

				UpdateSizeAndLocations();
            }
        }

		private void SelectDefaultAnyOption()
		{
			// Finds ANY by its null value and not by position, since sorting and added items can
			// move it.
			foreach (RadiologistDropDownItem item in dropDownCombo.Items)
			{
				if (item.DataValue == null)	// ANY entry
				{
					dropDownCombo.SelectedItem = item;
					break;
				}
			}
		}

        // User might be another radiologist, so make sure they have rights to edit
        public override StudyInfo StudyInfo
        {
            set
            {
                // Editing is allowed only with the shared workflow right, as the user may be
                // another radiologist.
                SetAuthorizedToEdit(value, "ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW");
                SetAppropriateLabel();
            }
        }

		#region ILabelText Members
		public string LabelText
		{
			set
			{
				label.Text = value;
				UpdateSizeAndLocations();
			}
			get { return label.Text; }
		}
		#endregion

		private void dropDownCombo_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			object selectedData = null;
			DropDownComboItem dataValue;
			dataValue = dropDownCombo.SelectedItem as DropDownComboItem;
			if ( dataValue != null )
			{
				// Choosing ANY raises the event with null.
				selectedData = dataValue.DataValue;
			}

			// even raise an event, when an invalid item was selected.
			RaiseSelectionChangeEvent( selectedData );
		}		

		protected override void SetReadOnlyValue()
		{
			readOnlyDropDownValue.Visible = true;
			dropDownCombo.Visible = false;

			if (preferredRadiologist != null)
			{
				readOnlyDropDownValue.Text = preferredRadiologist;
			}
			else
			{
				readOnlyDropDownValue.Text = "";
			}
		}
	}

	public class RadiologistDropDownItem : DropDownComboItem
	{
		public override string DisplayValue
		{
			get
			{
				if ( dataValue == null )
				{
					return LR.GetString("LR_ANY");
				}
				return dataValue as string;
			}
		}

        public RadiologistDropDownItem(object dataValue)
            : base(dataValue)
        {
        }
	}
}
