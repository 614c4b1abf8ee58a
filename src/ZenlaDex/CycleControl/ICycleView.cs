using System;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;
using ZenlaDex.Scripting;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;


namespace ZenlaDex.CycleControl
{
    /// <summary>
    /// Carries no arguments, so handlers must read the new toolbar setting themselves.
    /// </summary>
    public delegate void RollawayToolbarSettingChangedEvent();

    /// <summary>
    /// The base for all views that work with the Cycle Control.
    /// </summary>
    public interface ICycleView : IControllerUser
    {
        event CycleView.CloseHandler OnCloseList;
        event InitLayout initLayout;
        event CycleView.PatientSetAsideEvent patientSetAsideEvent;
        event CycleView.PatientRemovedEvent patientRemovedEvent;
        event CycleView.ShowCycleListEvent showCycleListEvent;
        event CycleView.ShowStudyListEvent showStudyListEvent;
        event CycleView.ShowStudyListEvent showEprStudyListEvent;
        event CycleView.ActivePatientChangedEvent activePatientChangedEvent;
        event RollawayToolbarSettingChangedEvent rollawayToolbarSettingChanged;
        event CycleView.RestoreMruPatientHandler restoreMruPatient;

        /// <summary>
        /// Property to access the cycle control model.
        /// </summary>
        ICycleModel Model { set; }
        Font ViewFont { get; set; }

        int ControlHeight { get; set; }
        Control Parent { get; set; }


        /// <summary>
        /// Returns whether setup succeeded, so callers can skip showing a view that failed.
        /// </summary>
        bool Initialize();
        void ShutDown();
        /// <summary>
        /// Moves through the cycle list in the given direction.
        /// </summary>
        void NavigatePatient(NavigateDirections whichWay);
        /// <summary>
        /// Raises activePatientChangedEvent for the given patient.
        /// </summary>
        void FireActivePatientChanged(PatientStudyList patient);

        void ShowHistoryMenu(Control sender);
        void OnStudyAvailable(PacsStudy study);


        /// <summary>
        /// Triggers updating the caption texts.
        /// In IMPAX 6.4 RIS RP 2 a new comparing service was introduced that needs to right align
        /// the caption texts.
        /// </summary>
        void DoLayout();

        /// <summary>
        /// Replaces the studies shown by the view with the given list.
        /// </summary>
        void UpdateStudyList(List<PacsStudy> studies);

        /// <summary>
        /// Helper to invoke a delegate in the apropriate thread.
        /// </summary>
        object Invoke(Delegate method, params object[] args);
    }

    /// <summary>
    /// The sender is the view that raised the event.
    /// </summary>
    public delegate void InitLayout(object sender);
}
