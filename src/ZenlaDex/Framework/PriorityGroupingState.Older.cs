using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenlaDex.WorkList;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.Framework
{
  /// <summary>
  /// Contains the state of all the priority grouping buttons.
  /// </summary>
  public class PriorityGroupingState : ICloneable
  {
    /// <summary>
    /// Represents the button references from the Group By All, All Patients,
    /// All Time and All Status buttons
    /// </summary>
    public long WorklistRef = -1;

    /// <summary>
    /// Determines if the GroupBy or Worklist button has been locked.
    /// </summary>
    public bool Active;

    /// <summary>
    /// Indicates whether or not the worklist(s) for this state have been
    /// auto-cycled (enabled for any rule.)  This is set false when the user
    /// clicks the Group By All, All Patients, All Time or All Status button.
    /// It is set true when a level 1 rule sets this value true, which forces
    /// it to be shown in the GUI as locked.
    /// </summary>
    public bool AutoCycled;

    /// <summary>
    /// In the case where a new worklist will be needed, this is the worklist flag
    /// that must be used in order to cause the state to be auto-cycled.
    /// </summary>
    public GetWorklistFlags AutoCycleFlag;

    /// <summary>
    /// Indicates if the user has activated the "Group By"
    /// </summary>
    public bool GroupingActive = true;

    /// <summary>
    /// Indicates of the user has activated "Colors"
    /// </summary>
    public bool ColoringActive = true;

    /// <summary>
    /// Only valid if AutoCycled is true.  Indicates which top level rule references should be cycled
    /// when Auto-Cycling is turned off (by the user or by the pnometer.)
    /// </summary>
    public List<long> AutoCycledRuleRefs = new List<long>();

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="worklistRef"></param> Worklist ref
    /// <param name="active"></param> Button state
    /// <param name="groupingActive"></param> grouping state
    /// <param name="coloringActive"></param> coloring state
    public PriorityGroupingState( long worklistRef, bool active, bool groupingActive, bool coloringActive )
    {
      this.WorklistRef = worklistRef;
      this.Active = active;
      this.GroupingActive = groupingActive;
      this.ColoringActive = coloringActive;
    }


    /// <summary>
    /// Blank constructor.  Required for supporting serialization
    /// </summary>
    public PriorityGroupingState()
    {
    }
    #region ICloneable Members

    /// <summary>
    /// Need to provide an implementation of ICloneable for this class.  Implemented shallow copy for now,
    /// because so far it seems it won't be modified.
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      // The rule-reference list is copied so the clone and the original can change it
      // independently; every other field is a value.
      PriorityGroupingState state = new PriorityGroupingState()
      {
        WorklistRef = this.WorklistRef, 
        Active = this.Active, 
        GroupingActive = this.GroupingActive, 
        ColoringActive = this.ColoringActive,
        AutoCycled = this.AutoCycled,
        AutoCycleFlag = this.AutoCycleFlag,
        AutoCycledRuleRefs = new List<long>(this.AutoCycledRuleRefs)
      };
      return state;
    }
    #endregion
  }
  /// <summary>
  /// Manages the state of all priority grouping buttons.
  /// </summary>
  public class GroupingButtonStates
  {
    static readonly log4net.ILog log =
    log4net.LogManager.GetLogger(typeof(GroupingButtonStates));

    private List<PriorityGroupingState> allStates =
        new List<PriorityGroupingState>();

    /// <summary>
    /// Gets or sets the list of button state objects.
    /// </summary>
    public List<PriorityGroupingState> ButtonStates
    {
      get { return allStates; }
      // The setter replaces the list by reference, so the caller and this object then share one
      // list.
      set { allStates = value; }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public GroupingButtonStates()
    { }

    /// <summary>
    /// Constructor. Creates this object from an xml string. After deserializing,
    /// it will populate the button states with button states stored in xml.
    /// </summary>
    /// <param name="xml"></param> xml document string produced by ToXml

    public GroupingButtonStates(string xml)
    {
      FromXml(xml);
    }

    /// <summary>
    /// Serializes this object to an XML string
    /// </summary>
    /// <returns>XML serialized states</returns>
    public string ToXml()
    {
      try
      {
        return SerializationHelper.ToXml(this);
      }
      catch (Exception ex)
      {
        log.Error(string.Format("{0}Unable serialize the object to XML. ",
            "ToXml(): "), ex);
      }
      return "";
    }

    /// <summary>
    /// Add or replace a state.
    /// </summary>
    /// <param name="newState"></param> new state to add or replace with
    public void AddUpdateButtonState(PriorityGroupingState newState)
    {
      int index =
          GetButtonStateIndex(newState.WorklistRef);

      // Updates only Active, GroupingActive and ColoringActive; the AutoCycled fields of the
      // stored state are left as they were.
      if ((index > -1) && (index < allStates.Count))
      {
        PriorityGroupingState bsToModify = null;
        // Repeats the lookup by reference, so with duplicate references the first match is the one
        // updated.
        GetButtonState(newState.WorklistRef, ref bsToModify);
        if (bsToModify != null)
        {
          bsToModify.Active = newState.Active;
          bsToModify.GroupingActive = newState.GroupingActive;
          bsToModify.ColoringActive = newState.ColoringActive;
        }
      }
      else
      {
        // not been here before - just add it
        allStates.Add(newState);
      }
    }

    /// <summary>
    /// Cycle through saved button states and return the matching one.
    /// </summary>
    /// <param name="worklistRef"></param> reference to a worklist
    /// <param name="groupingButtonState"></param> returned matching button state, left unchanged if none matches.

    public void GetButtonState(long worklistRef,
        ref PriorityGroupingState groupingButtonState)
    {
      for (int i = 0; i < allStates.Count; i++)
      {
        if (allStates[i].WorklistRef == worklistRef)
        {
          // Returns the stored instance, so changes made by the caller affect the saved state.
          groupingButtonState = allStates[i];
          return;
        }
      }
    }

    /// <summary>
    /// Finds the index of the saved button state with matching worklist
    /// reference.
    /// </summary>
    /// <param name="worklistRef"></param>
    /// <returns></returns>
    protected int GetButtonStateIndex( long worklistRef )
    {
      int foundIndex = -1;    // assume we're not found

      for (int i = 0; i < allStates.Count; i++)
      {
        PriorityGroupingState currentState = allStates[i];
        if (currentState.WorklistRef == worklistRef)
        {
          foundIndex = i;
          break;
        }
      }
      return foundIndex;
    }

    /// <summary>
    /// Delete a saved button state.
    /// </summary>
    /// <param name="worklistRef"></param> reference of the state to delete
    public void DeleteSortButtonState(long worklistRef)
    {
      int index = GetButtonStateIndex(worklistRef);

      if ((index > -1) && (index < allStates.Count))
      {
        allStates.RemoveAt(index);
      }
    }

    /// <summary>
    /// Does the requested button state exist?
    /// </summary>
    /// <param name="worklistRef"></param>
    /// <returns></returns>
    public bool Exists( long worklistRef )
    {
      bool returnValue = false;
      foreach (PriorityGroupingState state in allStates)
      {
        if( state.WorklistRef == worklistRef )
        {
          returnValue = true;
          break;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Deserializes the xml string to button states.
    /// </summary>
    /// <param name="xml"></param>
    private void FromXml(string xml)
    {
      // Null or empty xml leaves the current states untouched.
      if (string.IsNullOrEmpty(xml))
      {
        return;
      }

      try
      {
        // Deserialising this type runs its default constructor, which starts with an empty list
        // that the serializer fills.
        GroupingButtonStates buttonStatesList =
            (GroupingButtonStates)SerializationHelper.FromXml(
            typeof(GroupingButtonStates), xml);

        // The existing states are cleared only after parsing succeeds, so bad xml keeps the
        // previous states.
        allStates.Clear();
        foreach (PriorityGroupingState buttonState in buttonStatesList.ButtonStates)
        {
          allStates.Add(buttonState);
        }
      }
      catch (Exception ex)
      {
        log.Error(
        string.Format("{0}Unable to deserialize object from xml string.",
        "FromXml(): "), ex);
      }
    }
  }
}
