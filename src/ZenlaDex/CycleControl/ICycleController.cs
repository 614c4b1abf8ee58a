/*
 * Declares the contract for a controller that holds patients' studies in a cycle list and a
 * set-aside list, tracks the current patient and the studies in view, and raises events when the
 * current patient changes, patients or items are removed, or the worklist is cleared. Callers add
 * and remove studies, open list dialogs and move between patients through it. It also extends
 * IPatientList. The enums below name a close scope, the list a patient was found in, and how an
 * added study is placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.Instrumentation;
using log4net;

namespace ZenlaDex.CycleControl
{
  /// <summary>
  /// Names the scope of a close: the cycle list, the set-aside list, or both through All.
  /// </summary>
  public enum CloseWhat
  {
    Cycle,
    Setaside,
    All
  }

  /// <summary>
  /// FindPatient returns this type to tell which list holds a given patient.
  /// </summary>
  public enum CycleType
  {
    Cycle,
    SetAside,
    Any
  }

  /// <summary>
  /// These are bit flags for AddItem and AddItems, so values combine with |; for example
  /// InSeparateTab | Activate is 3 and Activate | Flash is 6.
  /// </summary>
  [Flags]
  public enum AddItemAction
  {
    /// <summary>
    /// Zero means that no flag is set, so (action &amp; ToCycleList) != 0 is always false; test for
    /// this case by comparing the whole value to ToCycleList.
    /// </summary>
    ToCycleList = 0,
    InSeparateTab = 1,
    Activate = 2,
    Flash = 4,
  }

  public interface ICycleController : IPatientList
  {
    int CycleListCount { get; }
    int TabListCount { get; }
    VisibleStudyInfo[] StudiesInView { get; set; }
    string PendingStudyUID { get; set; }
    PatientStudyList CurrentPatient { get; set; }

    /// <summary>
    /// CycleList and TabList are untyped ArrayLists, so callers must cast their elements; the two
    /// typed lists hold PatientStudyList entries.
    /// </summary>
    ArrayList CycleList { get; }
    List<PatientStudyList> SetAsidePatientStudyList { get; }
    List<PatientStudyList> CycledPatientStudyList { get; }

    Font ViewFont { get; set; }
    Control ComponentContainer { get; set; }
    Int32 ControlHeight { get; set; }
    ArrayList TabList { get; }
      
    void RemoveItems(List<PacsStudy> studies);
    bool RemovePatient(PatientStudyList patientToRemove, bool forceActivate);
    bool RemoveItem(PacsStudy study);
    bool RemoveItemForced(PacsStudy study);
    void ClearAllLists();
    void NewStudyInView();

    PacsStudy GetStudyByAttributes(string studyUid, PatientIdentifier patientId, string accessionNumber);
    PacsStudy GetStudy(GlobalStudyId gsid);

    event CycleController.RequestCurrentPatientUpdateHandler RequestCurrentPatientUpdate;
    event ZenlaDex.Framework.ApplicationEventHandler ApplicationEvent;

    void ShowStudyListDialog(Control sender, PatientStudyList patient, int screenNumber);
    void ShowStudyListEprDialog(Control sender, PatientStudyList patient, PacsStudy currentStudy, int screenNumber);
    void ShowCycleListDialog(PatientStudyList patient, PacsStudy currentStudy, int screenNumber, bool useEmptySlot);
    void ShowHistory(Control sender);
    void CloseCycleList();
    void ClearTabList();

    bool Initialize();
    bool ActivateItem(IWorkListItem item, ZenlaDex.Framework.EventContext context);
    void NavigatePatient(NavigateDirections whichWay);

    void ShowItem(IWorkListItem item);
    void ShowItem(IWorkListItem item, ZenlaDex.Framework.EventContext showItemContext);

    bool UpdateStudy(PacsStudy study);
    bool UpdateStudyPriority(PacsStudy study);

    void RequestPersonalCycleWorklistUpdate();
    void ActivateFirstPatientInCycleListIfNoneActive();
    void ActivateLastPositionIfPriorityBumped();

    PatientStudyList GetPatient(PatientIdentifier patientId);

    event CycleController.CurrentPatientChangedEvent currentPatientChanged;
    event CycleController.BeforePatientChangeOrCloseEvent beforePatientChangeOrClose;
    event CycleController.PatientRemovedEvent patientRemovedEvent;
    event CycleController.AllPatientsRemovedEventDelegate AllPatientsRemoved;
    event CycleController.ItemRemovedEvent itemRemovedEvent;
    event CycleController.WorklistCleared worklistCleared;
    event CycleController.ShowStudyOnScreen showStudyOnScreen;
    event CycleController.RefreshStudy refreshStudy;
    event RollawayToolbarSettingChangedEvent rollawayToolbarSettingChanged;

    /// <summary>
    /// The overload without a context takes the same flags; AddItems applies one AddItemAction to
    /// the whole batch of studies.
    /// </summary>
    bool AddItem(PacsStudy study, AddItemAction addItemAction);
    bool AddItem(PacsStudy study, AddItemAction addItemAction, ZenlaDex.Framework.EventContext context);
    bool AddItems(List<PacsStudy> studies, AddItemAction addItemAction, ZenlaDex.Framework.EventContext context);

    /// <summary>
    /// These two checks take a single PatientIdentifier, while FindPatient takes a whole
    /// PatientStudyList and answers with a CycleType.
    /// </summary>
    bool IsPatientCycled(PatientIdentifier patientId);
    bool IsPatientSetAside(PatientIdentifier patientId);

    void ActivateFirstCycleItem();
    
    void ShutDown();
    void BlankDisplay();
    void OnStudyAvailable(PacsStudy study);
    CycleType FindPatient(PatientStudyList patient);
    void RemoveItemsForced(List<PacsStudy> studies, ZenlaDex.Framework.EventContext eventContext);
    void FireActivePatientChanged(PatientStudyList patient);
    void LayoutCycleView();
  }
}
