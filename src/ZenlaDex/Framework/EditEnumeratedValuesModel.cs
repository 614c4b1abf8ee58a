using System;
using System.Collections;
using System.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.WorkListConstraints;


namespace ZenlaDex.Framework
{
	#region Class Definition: EditEnumeratedValuesModel

	public class EditEnumeratedValuesModel : BaseModel
	{
    #region Public Delegates

    public delegate void CurrentAttributeChangedHandler(EnumeratedValueAttribute newAttr);
    public delegate void GroupContentsChangedHandler(GroupedFavouriteItemValue groupThatChanged, ArrayList groupMembers);
    public delegate void AvailableGroupValuesChangedHandler(ArrayList availGroupVals);
    public delegate void AvailableFlatValuesChangedHandler(ArrayList availFlatVals);
    #endregion

    #region Private Member Variables

    private EnumeratedValueAttribute currentAttribute = null;
    private ArrayList availableAttributes;
    private ArrayList availableGroupValues;
    private ArrayList availableFlatValues;

    private readonly EnumeratedValuesData enumValDataSet;
    #endregion

    #region Constructors

    /// <summary>
    /// Assigning through the CurrentAttribute property, not the field, loads both value lists and
    /// fires all three events. The starting field is null, so the equality guard cannot
    /// short-circuit here. The lists are loaded only if currentAttribute is one of
    /// availableAttributes.
    /// </summary>
    public EditEnumeratedValuesModel(EnumeratedValuesData enumValDataSet, ArrayList availableAttributes, EnumeratedValueAttribute currentAttribute)
    {
      this.enumValDataSet = enumValDataSet;
      this.availableAttributes = availableAttributes;
      this.CurrentAttribute = currentAttribute;
    }
    #endregion

    #region Public Interface

    #region Properties
    

    public EnumeratedValueAttribute CurrentAttribute
    {
      get { return currentAttribute; }
      set
      {
        if (!availableAttributes.Contains(value
          )) return;   //we only want attributes that were passed in to the constructor

        // Reselecting the same attribute keeps the lists as they are, so unsaved in-memory edits
        // are not replaced by a reload.
        if (value.Equals(currentAttribute)) return;   //we already have it set..don't re-set it

        currentAttribute = value;
        // Both lists are rebuilt before any event fires, so listeners reading the properties from
        // a handler see the new attribute's values.
        AvailableGroupValues = FinderFavouriteUtilities.CreateGroupedFavouriteItemValueList(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, enumValDataSet);
        AvailableFlatValues = FinderFavouriteUtilities.CreateFavouriteItemValueList(CurrentAttribute, enumValDataSet);

        FireCurrentAttributeChangedEvent();
        FireAvailableGroupValuesChangedEvent();
        FireAvailableFlatValuesChangedEvent();
      }   //set
    }   //property CurrentAttribute

    /// <summary>
    /// Groups can be edited only for finder-favourite input types. The group-editing methods check
    /// this and return silently when it fails.
    /// </summary>
    public bool IsAvailableGroupListEditable
    {
      get
      {
        return InputTypeExtensions.IsFinderFavourite(currentAttribute.InputType);
      }
    }

    public bool IsAvailableFlatListEditable
    {
      get
      {
        return (currentAttribute.InputType == InputType.FinderFavouriteEditable ||
                currentAttribute.InputType == InputType.FinderFavourite ||
                currentAttribute.InputType == InputType.ComboBox ||
                currentAttribute.InputType == InputType.TypeableComboBox);
      }
    }

    public ArrayList AvailableAttributes
    {
      get { return availableAttributes; }
    }

    public ArrayList AvailableGroupValues
    {
      get { return availableGroupValues; }
      private set
      {
        availableGroupValues = value;
      }
    }

    public ArrayList AvailableFlatValues
    {
      get { return availableFlatValues; }
      private set
      {
        availableFlatValues = value;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds the value to the list and to the EnumeratedValues table. A value already in the list is
    /// ignored, so no duplicate row is added.
    /// </summary>
    public void AddFlatValue(FavouriteItemValue valToAdd)
    {
      if (!AvailableFlatValues.Contains(valToAdd))
      {
        AvailableFlatValues.Add(valToAdd);
        enumValDataSet.EnumeratedValues.AddEnumeratedValuesRow(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, valToAdd.Value, null);

        FireAvailableFlatValuesChangedEvent();
      }
    }

    /// <summary>
    /// Removes each value's row and every group link that points to it. Each group loses one member
    /// per removed link, and the group event fires only if some count changed.
    /// </summary>
    public void RemoveFlatValues(ArrayList valsToRemove)
    {
      bool groupsChanged = false;
      ArrayList rowsToDelete = new ArrayList();

      foreach (IFavouriteItemValue currentValue in valsToRemove)
      {
       EnumeratedValuesData.EnumeratedValuesRow row = enumValDataSet.EnumeratedValues.FindByAttributeClassAttributeNameAttributeValue(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, currentValue.Value);

        // If no row matches Value, the lookup is retried with DisplayValue. A value matching
        // neither is left in the list, but its group links are still removed.
        if (row == null) //a hack for data in an inconsistent state
        {
          row = enumValDataSet.EnumeratedValues.FindByAttributeClassAttributeNameAttributeValue(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, currentValue.DisplayValue);
        }

        if (row != null)
        {
          //make sure we tidy up here (if the row was added we want to remove it forever!!
          if (row.RowState == DataRowState.Added)
            row.RejectChanges();
          else
            row.Delete();

          AvailableFlatValues.Remove(currentValue);
        }

        // Links are only collected in this loop. Rolling back an Added row removes it from the
        // table, which would break the enumeration if done while iterating.
        foreach (EnumeratedValuesData.EnumeratedValueGroupsRow groupRow in enumValDataSet.EnumeratedValueGroups)
        {
          if ((groupRow.RowState != DataRowState.Deleted) && //skip rows that have already been deleted
            groupRow.AttributeClass==CurrentAttribute.AttrClass && groupRow.AttributeName == CurrentAttribute.AttrName &&  //check we're in the right attribute
            groupRow.AttributeValue == currentValue.Value)  //and that the group links this attribute
          {
            foreach (GroupedFavouriteItemValue groupVal in availableGroupValues)    //we will need to change the number of values in the group, start by looping through groups
            {
              if (groupVal.GroupName == groupRow.GroupName)
              {
                // Decremented once per matching link. A group absent from availableGroupValues
                // keeps its count, but its link is still deleted.
                groupVal.NumberOfMembers--;
                groupsChanged = true;
                break;
              }
            }   //foreach groupval
            rowsToDelete.Add(groupRow);
          }   //if this link is for this row
        } //foreach row in table
      }   //foreach valToRemove

      //now delete the rows (to remove them from iteration)
      foreach (DataRow rowToDelete in rowsToDelete)
      {
        if (rowToDelete.RowState == DataRowState.Added)
          rowToDelete.RejectChanges();
        else
          rowToDelete.Delete();
      }

      FireAvailableFlatValuesChangedEvent();
      if (groupsChanged) FireAvailableGroupValuesChangedEvent();
    }

    /// <summary>
    /// Renames a flat value in the table, in every group link that uses it, and in the model list.
    /// A value not in the list is ignored.
    /// </summary>
    public void ChangeFlatValue(FavouriteItemValue valToChange, FavouriteItemValue newVal)
    {
      int indexOfVal = availableFlatValues.IndexOf(valToChange);
      if (indexOfVal == -1) return;

      //we need to update the enumerated values table
      EnumeratedValuesData.EnumeratedValuesRow row = enumValDataSet.EnumeratedValues.FindByAttributeClassAttributeNameAttributeValue(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, valToChange.Value);
      // If no row matches Value, the lookup is retried with DisplayValue, as in RemoveFlatValues.
      if (row == null) //a hack for data in an inconsistent state
      {
        row = enumValDataSet.EnumeratedValues.FindByAttributeClassAttributeNameAttributeValue(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, valToChange.DisplayValue);
      }
      row.AttributeValue = newVal.Value;
      
      //and the enumerated value groups table
      foreach (EnumeratedValuesData.EnumeratedValueGroupsRow groupRow in enumValDataSet.EnumeratedValueGroups)
      {
        if ((groupRow.RowState != DataRowState.Deleted) && //skip rows that have already been deleted
          groupRow.AttributeClass == CurrentAttribute.AttrClass && groupRow.AttributeName == CurrentAttribute.AttrName &&  //check we're in the right attribute
          groupRow.AttributeValue == valToChange.Value)  //and that the group links this attribute
        {
          groupRow.AttributeValue = newVal.Value;
        }   //if this link is for this row
      } //foreach row in table

      //and we need to update this model
      availableFlatValues[indexOfVal] = new FavouriteItemValue(newVal.Value, CurrentAttribute.DataFormat);

      FireAvailableFlatValuesChangedEvent();
    }

    /// <summary>
    /// Only the model list changes here; no table row is written. A group is stored only as link
    /// rows, so it reaches the dataset once AddItemToGroup gives it a member.
    /// </summary>
    public void AddGroupValue(GroupedFavouriteItemValue newVal)
    {
      if (!IsAvailableGroupListEditable) return;   //nothing to do: we can't edit the groups atm.

      if (!availableGroupValues.Contains(newVal))
      {
        availableGroupValues.Add(newVal);

        FireAvailableGroupValuesChangedEvent();
      }
    }

    /// <summary>
    /// Every link row of the old group name is moved to the new name. The model's existing group
    /// object is then renamed in place, so other holders of that object see the change.
    /// </summary>
    public void ChangeGroupValue(GroupedFavouriteItemValue valToChange, GroupedFavouriteItemValue newValue)
    {
      if (!IsAvailableGroupListEditable) return;   //nothing to do: we can't edit the groups atm.

      int indexOfVal = availableGroupValues.IndexOf(valToChange);
      if (indexOfVal == -1) return;

      //we need to update the enumerated value groups table
      foreach (EnumeratedValuesData.EnumeratedValueGroupsRow groupRow in enumValDataSet.EnumeratedValueGroups)
      {
        if ((groupRow.RowState != DataRowState.Deleted) && //skip rows that have already been deleted
          groupRow.AttributeClass == currentAttribute.AttrClass && groupRow.AttributeName == currentAttribute.AttrName &&  //check we're in the right attribute
          groupRow.GroupName == valToChange.GroupName)  //and that the row belongs to this group
        {
          groupRow.GroupName = newValue.GroupName;
        }   //if this link is for this row
      } //foreach row in table

      //and update this model
      GroupedFavouriteItemValue groupToUpdate = (GroupedFavouriteItemValue)availableGroupValues[indexOfVal];
      groupToUpdate.GroupName = newValue.GroupName;

      FireAvailableGroupValuesChangedEvent();
    }

    /// <summary>
    /// Each group is dropped from the list, and all its link rows for the current attribute are
    /// rolled back or deleted. The flat values themselves stay.
    /// </summary>
    public void RemoveGroupValues(ArrayList valsToRemove)
    {
      if (!IsAvailableGroupListEditable) return;   //nothing to do: we can't edit the groups atm.

      foreach (IFavouriteItemValue val in valsToRemove)
      {
        //remove it from our available group values
        availableGroupValues.Remove(val);

        //and remove all the group-value links from the db
        ArrayList rowsToDelete = new ArrayList();
        foreach (EnumeratedValuesData.EnumeratedValueGroupsRow groupRow in enumValDataSet.EnumeratedValueGroups)
        {
          if ((groupRow.RowState != DataRowState.Deleted) && //skip rows that have already been deleted
            groupRow.AttributeClass == CurrentAttribute.AttrClass && groupRow.AttributeName == CurrentAttribute.AttrName &&  //check we're in the right attribute
            groupRow.GroupName == val.Value)  //and that the row belongs to this group
          {
            rowsToDelete.Add(groupRow);
          }   //if this group needs deleted
        } //foreach row in table

        foreach (DataRow rowToDelete in rowsToDelete)
        {
          if (rowToDelete.RowState == DataRowState.Added)
            rowToDelete.RejectChanges();
          else
            rowToDelete.Delete();
        }
      }

      FireAvailableGroupValuesChangedEvent();
    }

    /// <summary>
    /// Links an item to a group. The item must already be in the flat list, and an existing link is
    /// not duplicated, so NumberOfMembers rises only when a row is actually added.
    /// </summary>
    public void AddItemToGroup(GroupedFavouriteItemValue groupToAddTo, IFavouriteItemValue itemToAdd)
    {
      if (!IsAvailableGroupListEditable) return;   //nothing to do: we can't edit the groups atm.

      int indexOfGroup = availableGroupValues.IndexOf(groupToAddTo);
      if (indexOfGroup == -1) return;   //the group is not in this model

      // The instance held by the list is used, so the count change is made on the object that
      // listeners already have.
      groupToAddTo = (GroupedFavouriteItemValue)availableGroupValues[indexOfGroup];

      if (AvailableFlatValues.Contains(itemToAdd))
      {
        if (enumValDataSet.EnumeratedValueGroups.FindByGroupNameAttributeClassAttributeNameAttributeValue(
          groupToAddTo.GroupName, 
          CurrentAttribute.AttrClass, CurrentAttribute.AttrName, 
          itemToAdd.Value) == null)
        {
          enumValDataSet.EnumeratedValueGroups.AddEnumeratedValueGroupsRow(groupToAddTo.GroupName,
            CurrentAttribute.AttrClass, CurrentAttribute.AttrName, 
            itemToAdd.Value);

          groupToAddTo.NumberOfMembers++;
          FireGroupContentsChangedEvent(groupToAddTo);
        }
      }
    }

    /// <summary>
    /// Removing an item that is not linked to the group changes nothing and fires no event.
    /// </summary>
    public void RemoveItemFromGroup(GroupedFavouriteItemValue groupToRemoveFrom, IFavouriteItemValue itemToRemove)
    {
      if (!IsAvailableGroupListEditable) return;   //nothing to do: we can't edit the groups atm.

      int indexOfGroup = availableGroupValues.IndexOf(groupToRemoveFrom);
      if (indexOfGroup == -1) return;   //the group is not in this model

      // As in AddItemToGroup, the list's own instance is updated so the decremented count is
      // visible through AvailableGroupValues.
      groupToRemoveFrom = (GroupedFavouriteItemValue)availableGroupValues[indexOfGroup];

      EnumeratedValuesData.EnumeratedValueGroupsRow rowToRemove = enumValDataSet.EnumeratedValueGroups.FindByGroupNameAttributeClassAttributeNameAttributeValue(
        groupToRemoveFrom.GroupName, 
        CurrentAttribute.AttrClass, currentAttribute.AttrName, 
        itemToRemove.Value);

      if (!ReferenceEquals(rowToRemove, null))
      {
        rowToRemove.Delete();
        groupToRemoveFrom.NumberOfMembers--;

        FireGroupContentsChangedEvent(groupToRemoveFrom);
      }
    }

    /// <summary>
    /// Returns a new list of new items built from the non-deleted link rows for this group name
    /// under the current attribute. It is empty when the group has no links.
    /// </summary>
    public ArrayList GetGroupItems(GroupedFavouriteItemValue group)
    {
      ArrayList items = new ArrayList();
      foreach (EnumeratedValuesData.EnumeratedValueGroupsRow groupRow in enumValDataSet.EnumeratedValueGroups)
      {
        if (groupRow.RowState != DataRowState.Deleted &&
          groupRow.AttributeClass == CurrentAttribute.AttrClass &&
          groupRow.AttributeName == CurrentAttribute.AttrName &&
          groupRow.GroupName == group.GroupName)
        {
          items.Add(new FavouriteItemValue(groupRow.AttributeValue, CurrentAttribute.DataFormat));
        }
      }

      return items;
    }
    #endregion
    #endregion
    #region Events

    public event CurrentAttributeChangedHandler CurrentAttributeChangedEvent;
    public event AvailableGroupValuesChangedHandler AvailableGroupValuesChangedEvent;
    public event AvailableFlatValuesChangedHandler AvailableFlatValuesChangedEvent;
    public event GroupContentsChangedHandler GroupContentsChangedEvent;

    #region Event Firing Interface

    /// <summary>
    /// Each Fire method checks for subscribers first, because raising an event that has no handlers
    /// would throw.
    /// </summary>
    private void FireCurrentAttributeChangedEvent()
    {
      if (CurrentAttributeChangedEvent != null)
        CurrentAttributeChangedEvent(currentAttribute);
    }

    private void FireAvailableGroupValuesChangedEvent()
    {
      if (AvailableGroupValuesChangedEvent != null)
        AvailableGroupValuesChangedEvent(AvailableGroupValues);
    }

    private void FireAvailableFlatValuesChangedEvent()
    {
      if (AvailableFlatValuesChangedEvent != null)
        AvailableFlatValuesChangedEvent(AvailableFlatValues);
    }

    /// <summary>
    /// The group's members are read from the table at the time of firing, so the listener gets the
    /// state after the change.
    /// </summary>
    private void FireGroupContentsChangedEvent(GroupedFavouriteItemValue groupThatChanged)
    {
      if (GroupContentsChangedEvent != null)
        GroupContentsChangedEvent(groupThatChanged, GetGroupItems(groupThatChanged));
    }

    #endregion

    #endregion
  }
	#endregion

}
