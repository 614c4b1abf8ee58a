/*
 * Drop-down for choosing the performing physician, where each person's name is shown in the
 * variant picked by cjkRepresentation: single-byte, ideographic or phonetic. The constructor adds
 * an empty item whose DataValue is null, and it shows as the "any" choice. Assigning SelectedItem
 * takes the name in the current variant and selects the list item whose name compares equal. If
 * there is none, it appends a new item, and it also fills the read-only text that SetReadOnlyValue
 * shows later. When the user commits a choice, the handler merges that person's current-variant
 * name with the other two variants of the last assigned SelectedItem and raises the selection
 * change event with the result.
 */
using System;
using System.Collections;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using PossibleNameTypes = ZenlaDex.TextArea.TaskData.PossibleNameTypes;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// Description:    A control for processing performing physician
    /// </summary>
    public class PerformingPhysicianControl : DropDownControl, ILabelText
    {
        private NameType preferredName;

        /// <summary>
        /// Constructor, sets the view.
        /// </summary>
        /// <param name="items"></param>
        public PerformingPhysicianControl(ArrayList items)
            : base(items)
        {
            // Set the label.
            label.Text = LR.GetString("LR_PERFORMING_PHYSICIAN") + ": ";

            // Sort the list of items.
            this.dropDownCombo.Sorted = true;

            // Add an empty item to the list.
            PerformingPhysicianDropDownItem item = new PerformingPhysicianDropDownItem(null);
            // The empty item is later found by its null DataValue, not by its position, so the
            // sorted list may place it anywhere.
            this.dropDownCombo.Items.Insert(0, item);
            sizeDropDownCombo();

            // SelectionChangeCommitted is raised for user choices, not for SelectedItem
            // assignments in code, so the setter below does not re-raise the selection event.
            this.dropDownCombo.SelectionChangeCommitted += new EventHandler(dropDownCombo_SelectionChangeCommitted);
        }

        /// <summary>
        /// Returns the selected item.
        /// </summary>
        public override object SelectedItem
        {
            get { return selectedItem; }
            // Everything is cleared first so that a previous name never stays visible whichever
            // branch follows.
            set
            {
                // Clear the combo boxes.
                this.readOnlyDropDownValue.Text = "";
                this.dropDownCombo.SelectedValue = "";
                this.dropDownCombo.SelectedIndex = -1;

                this.selectedItem = value;
                // Reset so that SetReadOnlyValue shows an empty box unless a usable name variant
                // is found below.
                this.preferredName = null;

                if (this.selectedItem != null)
                {
                    // Find the version of this name for the current client cJK representation
                    // if the CJk specific variation does not exist, but there IS another
                    // variant (the client cjk variant is not supported).
                    PersonType performingPhysician = this.selectedItem as PersonType;
                    // A value that is not a PersonType returns here with the combo cleared and
                    // without the layout update at the end.
                    if (performingPhysician == null) return;
                    // This can be null when the person has no name in the current variant, which
                    // leads to the empty-item branch.
                    this.preferredName = this.getAppropriateNameElement(performingPhysician.Name);

                    // In read only mode, use an read only textbox.
                    this.readOnlyDropDownValue.Text = PersonControl.AssembleNameDisplayString(this.preferredName);

                    // A person without a name in the current variant is shown as the empty "any"
                    // item.
                    if (preferredName == null)
                    {
                        // select the empty element.
                        foreach (PerformingPhysicianDropDownItem dropDownItem in this.dropDownCombo.Items)
                        {
                            if (dropDownItem.DataValue == null)
                            {
                                this.dropDownCombo.SelectedItem = dropDownItem;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Each item's name is taken in the same variant before comparing, and the
                        // first item whose NameComparer result is 0 wins. For example, in Phonetic
                        // mode only the phonetic names are compared. The empty item is skipped
                        // because its DataValue is not a PersonType.
                        bool foundAMatch = false;
                        foreach (PerformingPhysicianDropDownItem dropDownItem in this.dropDownCombo.Items)
                        {
                            PersonType itemValue = dropDownItem.DataValue as PersonType;
                            if (itemValue != null)
                            {
                                NameType itemNameToEvaluate = this.getAppropriateNameElement(itemValue.Name);
                                NameComparer comparer = new NameComparer();
                                int match = comparer.Compare(itemNameToEvaluate, this.preferredName);
                                // Select the item with the same name.
                                if (match == 0)
                                {
                                    this.dropDownCombo.SelectedItem = dropDownItem;
                                    foundAMatch = true;
                                    break;
                                }
                            }
                        }

                        // No listed item has this name, so an item for the assigned person is
                        // appended and selected. A later assignment with the same name matches
                        // this item in the loop above and does not add another.
                        if (!foundAMatch)
                        {
                            PerformingPhysicianDropDownItem dropDownItem = new PerformingPhysicianDropDownItem(this.selectedItem);
                            // The item shows its text in the same variant that was used for
                            // matching.
                            dropDownItem.DisplayNameType = this.cjkRepresentation;
                            this.dropDownCombo.Items.Add(dropDownItem);
                            this.dropDownCombo.SelectedItem = dropDownItem;
                        }
                    }
                }
                else
                {
                    // select the empty element.
                    foreach (PerformingPhysicianDropDownItem dropDownItem in this.dropDownCombo.Items)
                    {
                        if (dropDownItem.DataValue == null)
                        {
                            this.dropDownCombo.SelectedItem = dropDownItem;
                            break;
                        }
                    }
                }
                // Reached after each branch except the early return for a value that is not a
                // PersonType.
                this.UpdateSizeAndLocations();
            }

        }
        
        /// <summary>
        /// This method processes the security and read only flags.
        /// </summary>
        public override StudyInfo StudyInfo
        {
            set
            { 
                // Edit rights come from this permission string, and the label is refreshed after
                // they are applied.
                this.SetAuthorizedToEdit(value, "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PERFORMING_PHYSICIAN"); 
                this.SetAppropriateLabel();
            }
        }

        #region ILabelText Members

        /// <summary>
        /// ILabel property for changing text.
        /// </summary>
        public string LabelText
        {
            get { return this.label.Text; }
            set 
            {
                this.label.Text = value;
                // Relayout is needed because the label's width can change with its text.
                this.UpdateSizeAndLocations();
            }
        }
        #endregion //ILabelText Members

        #region Internal Implementation

        /// <summary>
        /// Returns the name for the current language.
        /// </summary>
        /// <param name="personsName"></param>
        /// <returns></returns>
        private NameType getAppropriateNameElement(PersonNameType personsName)
        {
            // Returns the PersonNameType's variant for the current representation, and unknown
            // values fall back to the single-byte name. The result may be null, and personsName
            // itself must not be null.
            NameType name;
            switch (this.cjkRepresentation)
                {
                    case PossibleNameTypes.SingleByte:
                        name = personsName.SingleByteName;
                        break;
                    case PossibleNameTypes.Ideographic:
                        name = personsName.IdeographicName;
                        break;
                    case PossibleNameTypes.Phonetic:
                        name = personsName.PhoneticName;
                        break;
                    default:
                        name = personsName.SingleByteName;
                        break;
                }
            return name;
        }

        /// <summary>
        /// This method creates a version of the name based on the cjk representation
        /// and language display settings.
        /// </summary>
        /// <returns></returns>
        private object AssembleNameObject(object selectedName)
        {                      
            // Builds a new PersonType that has only Name set. The variant for the current
            // representation comes from the chosen person, and the other two come from the last
            // assigned SelectedItem. For example, in Ideographic mode, choosing B while A is set
            // gives B's ideographic name with A's single-byte and phonetic names. Choosing the
            // empty item gives a null ideographic name with A's other two.
            PersonType assembledName = new PersonType();
            PersonNameType newName = new PersonNameType();
            PersonType selectedNameValue = selectedName as PersonType;
            PersonType performingPhysicianValue = this.selectedItem as PersonType;
            
            // With no PersonType assigned there is nothing to merge into, so the chosen DataValue,
            // which may be null, is passed on unchanged.
            if (performingPhysicianValue == null) return selectedName;
            switch (this.cjkRepresentation)
            {
                case PossibleNameTypes.Ideographic:
                    if (selectedNameValue != null)
                    {
                        newName.IdeographicName = selectedNameValue.Name.IdeographicName;
                    }
                    else
                    {
                        newName.IdeographicName = null;
                    }
                    newName.SingleByteName = performingPhysicianValue.Name.SingleByteName;
                    newName.PhoneticName = performingPhysicianValue.Name.PhoneticName;
                    break;
                case PossibleNameTypes.Phonetic:
                    if (selectedNameValue != null)
                    {
                        newName.PhoneticName = selectedNameValue.Name.PhoneticName;
                    }
                    else
                    {
                        newName.PhoneticName = null;
                    }
                    newName.SingleByteName = performingPhysicianValue.Name.SingleByteName;
                    newName.IdeographicName = performingPhysicianValue.Name.IdeographicName;
                    break;
                case PossibleNameTypes.SingleByte:
                // Single-byte and any unknown representation share this branch, which matches the
                // fallback in getAppropriateNameElement.
                default:
                    if (selectedNameValue != null)
                    {
                        newName.SingleByteName = selectedNameValue.Name.SingleByteName;
                    }
                    else
                    {
                        newName.SingleByteName = null;
                    }
                    newName.IdeographicName = performingPhysicianValue.Name.IdeographicName;
                    newName.PhoneticName = performingPhysicianValue.Name.PhoneticName;
                    break;
            }            
            assembledName.Name = newName;
            return assembledName;

        }

        #endregion //Internal Implementation
        #region Event Processing

        private void dropDownCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            object modifiedPersonValue = null;
            // This local hides the field of the same name. The field is not changed here, so every
            // merge in this handler uses the value last assigned through SelectedItem.
            DropDownComboItem selectedItem = this.dropDownCombo.SelectedItem as DropDownComboItem;
            if (selectedItem != null)
            {
                modifiedPersonValue  = selectedItem.DataValue;
            }                    
            object assembledName = this.AssembleNameObject(modifiedPersonValue);
            // Listeners get the merged PersonType, not the combo item's own DataValue.
            this.RaiseSelectionChangeEvent(assembledName);
        }

        /// <summary>
        /// Reimplement the classname text output from the person control.
        /// to display name in a read-only mode.
        /// </summary>
        protected override void SetReadOnlyValue()
        {
            // The text comes from preferredName as the last SelectedItem assignment left it, not
            // from the combo's current selection.
            this.readOnlyDropDownValue.Visible = true;            
            // Uses the name chosen by the last set of SelectedItem.
            if (preferredName != null)
            {
                this.readOnlyDropDownValue.Text =
                    PersonControl.AssembleNameDisplayString(preferredName);
            }
            else
            {
                this.readOnlyDropDownValue.Text = "";
            }
        }

        #endregion //Event Processing



    }


}
