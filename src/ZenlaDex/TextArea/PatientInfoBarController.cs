/*
 * Controller for the patient information bar. It holds a model and a view, wires them through the
 * base text-area controller, and mostly forwards properties and calls straight to the view.
 * Initialize loads the patient-info form definitions into the view, copies the close-button flag
 * and subscribes to the view's hide button. Clicks on that button are raised as a
 * ShowTextAreaEventArgs application event. Task data updates go to the model with false as the
 * second argument.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.FormViewer;

namespace ZenlaDex.TextArea
{
	public class PatientInfoBarController : TextAreaBaseController
	{
        #region Members

        /// <summary>
        /// Copied to the view only in Initialize, so it must be set before Initialize to take
        /// effect.
        /// </summary>
        private bool showTextAreaCloseButton;

		private PatientInfoBarModel		patInfoBarModel;
		private PatientInfoBarView		patInfoBarView;
        private readonly TaFormDefinitions formDefinitions;

		#endregion

		#region Properties

        public bool ShowTextAreaCloseButton
        {
            get { return showTextAreaCloseButton; }
            set { showTextAreaCloseButton = value; }
        }

        public string CycleCount
        {
            get { return patInfoBarView.CycleCount; }
            set { patInfoBarView.CycleCount = value; }
        }

        public bool LockButtonPressed
        {
            // Write-only; ignored when there is no view.
            set { if (patInfoBarView != null) patInfoBarView.LockButtonPressed = value; }
        }
        #endregion

		#region Public methods

        public void UpdateViewLayout()
        {
            if (patInfoBarView != null)
            {
                patInfoBarView.PerformLayout();
            }
        }

        public PatientInfoBarController(
			IEventAggregator eventAggregator, PatientInfoBarModel model, PatientInfoBarView view,
			TaFormDefinitions formDefinitions)
			: base(eventAggregator, model, view)
		{
			// Model and view are required. formDefinitions is not checked here but is dereferenced
			// in Initialize.
			if (model == null)
				throw new ArgumentNullException("model");

			if (view == null)
				throw new ArgumentNullException("view");

			patInfoBarModel = model;
			patInfoBarView = view;
            this.formDefinitions = formDefinitions;
		}


		public override bool Initialize()
		{
			// Assigns the base Model before InitializeView. The view is then registered under the
			// name "PatientInfo", the same name EmbedView uses.
			Model = patInfoBarModel;

            patInfoBarView.FormDefsForThisView = formDefinitions.GetFormDefinitionSet(FormDefViews.PatientInfoView);
            patInfoBarView.ShowTextAreaCloseButton = showTextAreaCloseButton;
            patInfoBarView.TextAreaHideButtonClicked += OnTextAreaHideButtonClickedInView;

			return InitializeView(patInfoBarView, "PatientInfo", patInfoBarModel);
		}

		public override bool EmbedView()
		{
			// Returns false when no view is held; otherwise returns the base embed result.
			if (patInfoBarView != null)
				return EmbedView(patInfoBarView, "PatientInfo");

			return false;
		}


        public void UpdateData (TaskData taskDataContainer)
		{
			patInfoBarModel.UpdateData (taskDataContainer, false);
		}

        public bool ShownStudyIsInSync
        {
			get { return patInfoBarView.ShownStudyIsInSync; }
			set { patInfoBarView.ShownStudyIsInSync = value; }
        }	
		
		public ViewSchemas ActiveViewSchema
		{
			get	{	return patInfoBarView.ActiveViewSchema;}
			set	{ patInfoBarView.ActiveViewSchema = value; }
		}

		public string ActiveItemUid
		{
			get	{ return patInfoBarView.ActiveItemUid; }
			set	{ patInfoBarView.ActiveItemUid = value; }
		}

		public void UpdateTeachingFileInfoBar ( string patientName, string patientAge, string patientSex, string specialty,
			string bodyPart, string modality, string stationName, string tfStudyUid )
		{
			patInfoBarView.UpdateTeachingFileInfoBar ( patientName, patientAge, patientSex, specialty, 
				bodyPart, modality, stationName, tfStudyUid );
		}

		public void ClearTeachingFileInfoBar ()
		{
			patInfoBarView.ClearTeachingFileInfoBar ();
		}

        private void OnTextAreaHideButtonClickedInView(object sender, EventArgs e)
        {
            // The sender passed on is this controller, not the view.
            FireApplicationEvent(this, new ShowTextAreaEventArgs());
        }
        #endregion

        /// <summary>
        /// Showing and hiding the cycle count are handled by the view, as is the CycleCount text.
        /// </summary>
        public void HideCycleCount()
        {
            patInfoBarView.HideCycleCount();
        }
        public void ShowCycleCount()
        {
            patInfoBarView.ShowCycleCount();
        }
    }
}
