/*
 * MergeView is a fixed-size dialog that shows the studies to be merged in a single-select
 * worklist, so the user can pick the study to merge into. The caller sets SourceStudies, then
 * calls Initialize, which warns when the studies belong to different patients and then loads them
 * into the worklist. Pressing Merge raises OnMerge with the ids of all source studies and the id
 * of the selected target. The Layout handler places every control, and ShutDown shuts the worklist
 * down and drops every OnMerge subscriber. MergeWorkList adds nothing to
 * WorkListContentController.
 */
namespace ZenlaDex.QC
{
	using System;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using ZenlaDex;
	using ZenlaDex.Clinical.Data;
	using ZenlaDex.Framework;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.WorkList;
	using ZenlaDex.WorkListConstraints;
    using ZenlaDex.Pacs.Framework;

    /// <summary>
    /// This class provides the <c>WorkList</c> that will be used by the <c>MergeView</c>
    /// </summary>
    class MergeWorkList : WorkListContentController
    {
        // public constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MergeWorkList"/>
        /// </summary>
        public MergeWorkList() : base()
        {
        }
	}

	/// <summary>
	/// This class provides a view to initiate merge
	/// </summary>
	public class MergeView : BaseFormView
	{
		// class data members
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		// class event definitions
		/// <summary>
		/// The <see cref="RequestMergeDelegate"/> is sent before a merge is requested.
		/// </summary>
		public delegate void RequestMergeDelegate(object sender, GlobalStudyId[] studiesToMerge, GlobalStudyId gsid);

		/// <summary>
		/// The <see cref="RequestMergeDelegate"/> is sent when a merge is requested.
		/// </summary>
		public event RequestMergeDelegate OnMerge;	

		// control members

		private readonly System.Windows.Forms.Label headerLabel;
		private readonly System.Windows.Forms.Button mergeButton;
		private readonly System.Windows.Forms.Button cancelButton;
		private readonly System.Windows.Forms.Panel mergeWorklistPanel;
		private readonly MergeWorkList mergeWorklist;
		/// <summary>
		/// Stays null until the setter runs; Initialize and mergeButton_Click read its Count
		/// without a null check, so it must be set before Initialize.
		/// </summary>
		private List<ZenlaDex.Pacs.Framework.PacsStudy> sourceStudies = null;

		/// <summary>
		/// Gets or sets the studies that will be merged
		/// </summary>
		public List<ZenlaDex.Pacs.Framework.PacsStudy> SourceStudies
		{
			get
			{
				return sourceStudies;
			}

			set
			{
				sourceStudies = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MergeView"/>
		/// </summary>
		public MergeView() : base()
		{
			InitializeComponent();

			// fonts
			this.Font = GuiFonts.NormalRegular(this);

			// window characteristics
			Size = new System.Drawing.Size(800, 400);
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			KeyPreview = true;
			// KeyPreview makes the form see key presses before the focused child, so Escape closes
			// the dialog even while the worklist has focus.
			KeyPress += new KeyPressEventHandler(MergeView_KeyPress);

			//Header Label
			headerLabel = new Label();
			headerLabel.AutoSize = true;
			headerLabel.Text = LR.GetString("LR_MERGE_HEADER");
			headerLabel.ForeColor = GuiColors.QcSearchLabelForeColor; 
			this.Controls.Add(headerLabel);

			// Merge WorkList
			mergeWorklistPanel = new Panel();
			Controls.Add(mergeWorklistPanel);
			WorkListMetaData mergeWorklistDef = new WorkListMetaData();
			mergeWorklistDef.WorkListName = "Merge";
			mergeWorklistDef.WorkListType = WorkListTypes.Merge;
			mergeWorklistDef.ListRef = 0;
			mergeWorklistDef.WorkListCaption = "";
			mergeWorklistDef.ActiveSort = false;
			// The columns come from the default QC column set rather than a user-customized list.
			mergeWorklistDef.WorkListColumns = FixupController.DefaultQcColumns();
			mergeWorklist = new MergeWorkList();
			mergeWorklist.AllowColumnResize = true;
			mergeWorklist.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			mergeWorklist.ComponentContainer = mergeWorklistPanel;
			mergeWorklist.DisableSelect = false;
			mergeWorklist.ShowContextMenu = false;
			// Sorting and column customizing are off and only one row can be selected, because
			// mergeButton_Click uses only the first selected item as the merge target.
			mergeWorklist.SingleSelect = true;
			mergeWorklist.AllowColumnCustomize = false;
			mergeWorklist.WorkListControllerType = WorkListControllerTypes.Research;
			mergeWorklist.WorkListDefinition = mergeWorklistDef; 

			// Merge button
			mergeButton = new Button();
			mergeButton.Text = LR.GetString("LR_MERGE");
			mergeButton.ForeColor = GuiColors.ButtonForeColor;
			mergeButton.BackColor = GuiColors.ButtonBackColor;
			mergeButton.Click += new EventHandler(mergeButton_Click);
			ZenlaDex.Framework.GuiUtilities.SizeButton(this, mergeButton);
			Controls.Add(mergeButton);

			// Cancel button
			cancelButton = new Button();
			cancelButton.Text = LR.GetString("LR_CANCEL");
			cancelButton.ForeColor = GuiColors.ButtonForeColor;
			cancelButton.BackColor = GuiColors.ButtonBackColor;
			cancelButton.Click += new EventHandler(cancelButton_Click);
			ZenlaDex.Framework.GuiUtilities.SizeButton(this, cancelButton);
			Controls.Add(cancelButton);
			// Controls get no positions here; MergeView_Layout places them on each layout pass,
			// including after a resize.
			Layout += new LayoutEventHandler(MergeView_Layout);
		}

		// public methods

		//---------------------------------------------------------------
		// Method:	Initialize 
		// Purpose: initialize myself
		//---------------------------------------------------------------		
		/// <summary>
		/// Initializes the <c>MergeView</c>
		/// </summary>
		public override bool Initialize() 
		{
			// initialize components
			BackColor = GuiColors.WorklistLightBackground;
			Text	   = LR.GetString("LR_MERGE");

			// A patient mismatch only shows a warning, and the worklist is still filled and
			// merging is still allowed.
			VerifyPatientIDs();

			// restart work list
			mergeWorklist.Initialize();
			// The worklist is initialized first, then filled directly with the source studies
			// instead of being filled by a query.
			mergeWorklist.SetWorkListManually(sourceStudies);

			return true;
		}

		//---------------------------------------------------------------
		// Method:	ShutDown 
		// Purpose: shut myself down
		//---------------------------------------------------------------		
		public override void ShutDown() 
		{
			// Shut down our work list
			if(mergeWorklist != null)
			{
				// Clearing OnMerge after this means that no merge can be raised after shutdown.
				mergeWorklist.ShutDown();
			}
			
			// don't listen for events
			OnMerge = null;
		}

		private void InitializeComponent()
		{
			this.Name = "MergeView";
		}

		private void VerifyPatientIDs()
		{
			bool match = true;
			// An empty list leaves match true, so no warning is shown; otherwise each study is
			// compared with the first study's patient id and the loop stops at the first
			// difference.
			if (sourceStudies.Count > 0)
			{
				ZenlaDex.Framework.PatientIdentifier patientId = sourceStudies[0].PatientId;
				foreach (PacsStudy thisStudy in sourceStudies)
				{
					ZenlaDex.Framework.PatientIdentifier thisPatientId = thisStudy.PatientId;
					if (!patientId.Equals(thisPatientId))
					{
						match = false;
						break;
					}
				}
			}

			if (!match)
			{
				GenericDialog.Show(
					this.Parent,
					LR.GetString("LR_MERGE_PATIENT_ID_WARNING"),
					LR.GetString("LR_MERGE"),
					GenericDialog.GenericDialogButtons.OK,
					MessageBoxIcon.Warning);
			}
		}

		private void MergeView_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();

			headerLabel.Location = new System.Drawing.Point(10, 10);
			mergeWorklistPanel.Location = new System.Drawing.Point(10, headerLabel.Bottom + 5);
			// For example, with a 784x362 client area, a panel top of 30 and a 23-pixel-high
			// button, the panel is 734 wide and 362-30-23-20 = 289 high, which leaves room for the
			// buttons 10 pixels below it.
			mergeWorklistPanel.Size =
				new System.Drawing.Size(this.ClientSize.Width - 50, this.ClientSize.Height - mergeWorklistPanel.Top - mergeButton.Height - 20); 
			
			// get button locations from the panel
			cancelButton.Location = new System.Drawing.Point(mergeWorklistPanel.Right - cancelButton.Width, mergeWorklistPanel.Bottom + 10);
			// Cancel's right edge lines up with the panel's right edge, and Merge sits 10 pixels
			// to its left on the same row.
			mergeButton.Location = new System.Drawing.Point(cancelButton.Left - mergeButton.Width - 10, cancelButton.Top);

			ResumeLayout();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		//---------------------------------------------------------------
		// Method:	mergeButton_Click 
		// Purpose: initiate merge
		//---------------------------------------------------------------	
		private void mergeButton_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			// The array has one slot per source study; a null study leaves its slot null, and that
			// slot is still passed on in the OnMerge call.
			GlobalStudyId[] studiesToMerge = new GlobalStudyId[sourceStudies.Count];
			log.Debug("mergeButton_Click(): building list of studies to merge from: " + studiesToMerge.Length + " studies");
			for (int i = 0; i < sourceStudies.Count; i++)
			{
				PacsStudy thisPacsStudy = sourceStudies[i];
				if (thisPacsStudy != null)
				{
					studiesToMerge[i] = thisPacsStudy.GlobalStudyId;
					log.Debug("mergeButton_Click(): merging uid: " + studiesToMerge[i].StudyUid);
				}
			}
			
			List<IWorkListItem> selectedItems = mergeWorklist.SelectedWorkListItems;
			GlobalStudyId targetGsid = null;
			if (selectedItems.Count > 0)
			{
				// Only the first selected item counts; if it is not a PacsStudy, targetGsid stays
				// null and no merge is raised.
				PacsStudy thisPacsStudy = selectedItems[0] as PacsStudy;
				if (thisPacsStudy != null)
				{
					targetGsid = thisPacsStudy.GlobalStudyId;
				}
			}

			// The merge is raised only when there is a target, at least one source study and a
			// subscriber; otherwise the click only resets the cursor, with no message. The dialog
			// is not closed here in either case.
			if (targetGsid != null && studiesToMerge.Length > 0 && this.OnMerge != null)
			{
				log.Debug("mergeButton_Click(): merging into uid: " + targetGsid.StudyUid);
				OnMerge(this, studiesToMerge, targetGsid);
			}
			// This runs after OnMerge returns, so the wait cursor covers the subscriber's work.
			Cursor = Cursors.Default;
		}

		//---------------------------------------------------------------
		// Method:	MergeView_KeyPress 
		// Purpose: handle key input
		//---------------------------------------------------------------							
		private void MergeView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// if key is 'escape'
			if (e.KeyChar == (char)27)
			{
				// close form
				Close();
			}
		}
	}
}
