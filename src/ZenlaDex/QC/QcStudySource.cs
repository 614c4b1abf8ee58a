/*
 * A WinForms panel for QC work that shows source studies in a worklist built from the default QC
 * columns. The base control shows one study at a time. It has previous/next buttons, an "N of M"
 * label, an open-images button and a verified-study notice. Navigate loads the study at
 * currentStudyIndex, either fresh from PacsStudyCache or as stored, shows it and raises
 * OnCurrentStudyChanged. SplitDetailSource and SegmentDetailSource reuse this panel with stored
 * studies and row selection. They forward worklist selection changes together with the row number.
 * SourceStudies must be assigned before Initialize.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using System.Linq;
using C1.Win.C1FlexGrid;
using log4net;

namespace ZenlaDex.QC {
	public class QcStudySource : BaseQCControl {

		public delegate void ViewImages(object sender);

		public delegate void CurrentStudyChanged(object sender, PacsStudy currentStudy, int row);

		private readonly System.Windows.Forms.Label sourceLabel;
		protected System.Windows.Forms.Button previousButton;
		protected System.Windows.Forms.Button nextButton;
		private readonly System.Windows.Forms.Label studyCountLabel;
		protected System.Windows.Forms.Button viewImagesButton;
		protected System.Windows.Forms.Label viewImagesLabel;
		protected System.Windows.Forms.Label unverifiedLabel;

		private readonly System.Windows.Forms.Panel sourceWorklistPanel;
		protected QcSourceWorkList sourceWorklist;
        private readonly System.Collections.ArrayList qcSourceWorklistColumns;

		/// <summary>
		/// Set through SourceStudies before Initialize. Initialize, Navigate and the derived
		/// classes index into it without a null check.
		/// </summary>
		protected System.Collections.Generic.List<PacsStudy> sourceStudies;
		/// <summary>
		/// Zero-based position in sourceStudies of the study being shown. The click handlers clamp
		/// it and RemoveStudy wraps it so it stays in range.
		/// </summary>
		private int currentStudyIndex;

		public event ViewImages OnViewImages;
		/// <summary>
		/// Virtual so SplitDetailSource can declare its own event, which it raises from worklist
		/// selection changes.
		/// </summary>
		public virtual event CurrentStudyChanged OnCurrentStudyChanged;

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.QC.QcStudySource");

		/// <summary>
		/// Copied to the worklist in Initialize, so derived classes must set it before calling
		/// base.Initialize.
		/// </summary>
		protected bool showLuckyCharms;
		/// <summary>
		/// When true, Navigate fetches the study again from PacsStudyCache. When false, it shows
		/// the object stored in sourceStudies as it is.
		/// </summary>
		protected bool refreshStudyInfo;

		private System.ComponentModel.Container components = null;

		public QcStudySource() {
			InitializeComponent();

			// One column list feeds both the worklist definition and BuildColumnsForQuery, so the
			// fetched column data matches what the grid displays.
			qcSourceWorklistColumns = FixupController.DefaultQcColumns();

			refreshStudyInfo = true;

			sourceLabel = new System.Windows.Forms.Label();
			sourceLabel.Text = LR.GetString("LR_SOURCE");
			sourceLabel.AutoSize = true;
			sourceLabel.ForeColor = GuiColors.QcLabelForeColor;

			previousButton = new System.Windows.Forms.Button();
			previousButton.Click += new EventHandler(previousButton_Click);
			previousButton.ForeColor = GuiColors.ButtonForeColor;
			previousButton.BackColor = GuiColors.ButtonBackColor;
            previousButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", Color.Cyan);
			GuiUtilities.SizeButton(this, previousButton);

			nextButton = new System.Windows.Forms.Button();
			nextButton.Click += new EventHandler(nextButton_Click);

			nextButton.ForeColor = GuiColors.ButtonForeColor;
			nextButton.BackColor = GuiColors.ButtonBackColor;
            nextButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", Color.Cyan);
			GuiUtilities.SizeButton(this, nextButton);

			studyCountLabel = new System.Windows.Forms.Label();
			studyCountLabel.AutoSize = true;
			studyCountLabel.ForeColor = GuiColors.QcSearchLabelForeColor;

			viewImagesButton = new System.Windows.Forms.Button();
			viewImagesButton.ForeColor = GuiColors.ButtonForeColor;
			viewImagesButton.BackColor = GuiColors.ButtonBackColor;
            viewImagesButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_view_image.bmp", Color.Cyan);
			viewImagesButton.Click += new EventHandler(viewImagesButton_Click);
			viewImagesButton.Size = new System.Drawing.Size(28, 22);

			viewImagesLabel = new System.Windows.Forms.Label();
			viewImagesLabel.AutoSize = true;
			viewImagesLabel.ForeColor = GuiColors.QcSearchLabelForeColor;
			viewImagesLabel.Text = LR.GetString("LR_OPEN_IMAGES");

			unverifiedLabel = new System.Windows.Forms.Label();
			unverifiedLabel.AutoSize = true;
			unverifiedLabel.ForeColor = GuiColors.QcLabelUnverifiedStudyColor;
			unverifiedLabel.Text = LR.GetString("LR_STUDY_ALREADY_VERIFIED");
			unverifiedLabel.Visible = false;


			sourceWorklistPanel = new System.Windows.Forms.Panel();
            sourceWorklistPanel.Font = GuiFonts.NormalRegular(this);

			WorkListMetaData wlmData = new WorkListMetaData();
			wlmData.WorkListName = "QCSource";
			wlmData.WorkListType = Clinical.Data.WorkListTypes.QC;
			wlmData.ListRef = 0;
			wlmData.WorkListCaption = "";
			wlmData.ActiveSort = false;
			wlmData.WorkListColumns = qcSourceWorklistColumns;

			sourceWorklist = new QcSourceWorkList();
			sourceWorklist.AllowColumnResize = true;
			sourceWorklist.AllowSorting = AllowSortingEnum.None;
			sourceWorklist.ComponentContainer = sourceWorklistPanel;
			// The base panel only shows the current study, so row selection is off.
			// SplitDetailSource turns it back on.
			sourceWorklist.DisableSelect = true;
			sourceWorklist.ShowContextMenu = false;
			sourceWorklist.SingleSelect = true;
			sourceWorklist.AllowColumnCustomize = false;
			sourceWorklist.PerformSort = false;
			sourceWorklist.WorkListControllerType = WorkListControllerTypes.Normal;
			sourceWorklist.WorkListDefinition = wlmData;

			this.Controls.Add(sourceLabel);
			this.Controls.Add(previousButton);
			this.Controls.Add(nextButton);
			this.Controls.Add(studyCountLabel);
			this.Controls.Add(viewImagesButton);
			this.Controls.Add(viewImagesLabel);
			this.Controls.Add(unverifiedLabel);
			this.Controls.Add(sourceWorklistPanel);

			// Positions are set in the layout handler because the auto-sized labels change width
			// with their localized text.
			Layout += new LayoutEventHandler(QcStudySource_Layout);
		}

		public List<PacsStudy> SourceStudies {
			get { return this.sourceStudies; }
			set { this.sourceStudies = value; }
		}

		/// <summary>
		/// Reads the first item currently held by the worklist, not
		/// sourceStudies[currentStudyIndex]. Returns null when the worklist is empty or that item
		/// is not a PacsStudy.
		/// </summary>
		public PacsStudy CurrentStudy {
			get {
				if ( sourceWorklist != null ) {
					List<IWorkListItem> list = sourceWorklist.GetCurrentDataItems();
					if ( list.Count > 0 ) {
						PacsStudy s = list[0] as PacsStudy;
						return s;
					}
				}
				return null;
			}
		}

		public override bool Initialize() {
			BackColor = GuiColors.WorklistLightBackground;

			sourceWorklist.ShowLuckyCharms = showLuckyCharms;
			sourceWorklist.Initialize();

			// Navigation controls appear only when there is more than one study. With exactly one,
			// only the study itself is shown.
			bool visible = this.sourceStudies.Count > 1;

			previousButton.Visible = visible;
			nextButton.Visible = visible;
			studyCountLabel.Visible = visible;

			Navigate();

			return true;
		}

		public override void ShutDown() {
			// Dropping the subscribers means the control no longer holds references to the
			// handlers' owners after shutdown.
			OnViewImages = null;
			OnCurrentStudyChanged = null;
		}

		/// <summary>
		/// Matches by StudyUid. Returns false only when the list becomes empty, and true otherwise,
		/// including when no study matched.
		/// </summary>
		public bool RemoveStudy(PacsStudy studyToRemove) {
			log.Debug("RemoveStudy(): removing study with uid: " + studyToRemove.GlobalStudyId.StudyUid);

			foreach ( PacsStudy study in this.sourceStudies ) {
				if ( study != null && study.GlobalStudyId.StudyUid == studyToRemove.GlobalStudyId.StudyUid ) {
					// Removing from the list inside the foreach is tolerated only because the loop
					// returns or breaks right after. Continuing to iterate would throw
					// InvalidOperationException.
					sourceStudies.Remove(study);
					if ( sourceStudies.Count == 0 ) {
						log.Debug("RemoveStudy(): no more studies left");
						return false;
					}

					// Keeps the index in range after the removal. For example, with three studies
					// and index 2, removing one leaves a count of 2, and 2 % 2 = 0 wraps to the
					// first study. Index 1 with a count of 2 stays 1.
					currentStudyIndex = currentStudyIndex % sourceStudies.Count;

					Navigate();

					break;
				}
			}

			log.Debug("RemoveStudy(): still some studies here");

			return true;
		}

		/// <summary>
		/// Returns false on the last study. Otherwise it advances through the same path as the next
		/// button, which also clamps and renavigates.
		/// </summary>
		public bool MoveNext() {
			if ( this.sourceStudies.Count == 1 || (currentStudyIndex) == this.sourceStudies.Count - 1 ) {
				return false;
			}
			else {
				nextButton_Click(this, null);

				return true;
			}
		}
			
		protected virtual void Navigate() {
			// Passes a 1-based position: index 0 of 3 studies gives the arguments "1" and "3".
			studyCountLabel.Text = LR.GetString("LR_BLAH_OF_BLAH", (currentStudyIndex + 1).ToString(), sourceStudies.Count.ToString());
			log.Debug("Navigate(): navigating to study " + studyCountLabel.Text);

			PacsStudy pacsStudy = null;
			if ( refreshStudyInfo ) {
				// A null entry leaves pacsStudy null, so nothing is shown and the error branch
				// logs it.
				if ( this.sourceStudies[currentStudyIndex] != null ) {
					// The query asks only for the columns the worklist displays, in the order
					// given by BuildColumnsForQuery.
					pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(this.sourceStudies[currentStudyIndex].GlobalStudyId, BuildColumnsForQuery());
				}
			}
			else {
				pacsStudy = this.sourceStudies[currentStudyIndex];
			}

			if ( pacsStudy != null ) {
				log.Debug("Navigate(): showing study with uid: " + pacsStudy.GlobalStudyId.StudyUid);

				sourceWorklist.SetWorkListManually(pacsStudy);

				// The column value is parsed as an integer string, and the label shows when it is
				// above zero. If the column is null, the label keeps its previous visibility. A
				// non-numeric string makes Convert.ToInt32 throw FormatException.
				if ( pacsStudy.ColumnData["study.date_time_verified"] != null ) {
					string verified = pacsStudy.ColumnData["study.date_time_verified"] as string;
					var isVerified = Convert.ToInt32(verified, System.Globalization.NumberFormatInfo.InvariantInfo);
					unverifiedLabel.Visible = isVerified > 0;
				}

				// The row argument is always 1 here, because the base panel shows a single study.
				if ( OnCurrentStudyChanged != null ) OnCurrentStudyChanged(this, pacsStudy, 1);
			}
			else {
				log.Error("Navigate(): could not find study");
			}
		}

		protected override void Dispose(bool disposing) {
			if ( disposing ) {
				if ( components != null ) {
					components.Dispose();
				}

				// The bitmaps loaded in the constructor belong to this control, so they are
				// disposed together with it.
				if ( previousButton.Image != null ) {
					previousButton.Image.Dispose();
				}

				if ( nextButton.Image != null ) {
					nextButton.Image.Dispose();
				}

				if ( viewImagesButton.Image != null ) {
					viewImagesButton.Image.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Returns one entry per column, in column order. Data columns give their Mapping and
		/// action columns give an empty string. Any other column type leaves null in its slot.
		/// </summary>
		private string[] BuildColumnsForQuery() {
            var columns = new string[this.qcSourceWorklistColumns.Count];
			var i = 0;
            foreach ( WrappedDataGridColumn wrappedColumn in this.qcSourceWorklistColumns ) {
				if ( wrappedColumn is WorkListDataColumn ) {
					var wlc = wrappedColumn as WorkListDataColumn;
					columns[i] = wlc.Mapping;
				}
				if ( wrappedColumn is WorkListActionColumn ) {
					columns[i] = "";
				}
				i++;
			}
			return columns;
		}

		private void QcStudySource_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			this.SuspendLayout();

			// Controls are chained left to right, each placed relative to the Right of the one
			// before it. The worklist panel sits below them at x = 20, and its width of
			// ClientSize.Width - 30 leaves a 10-pixel right margin.
			sourceLabel.Location = new System.Drawing.Point(0, 0);
			previousButton.Location = new System.Drawing.Point(sourceLabel.Right + 20, sourceLabel.Top);
			nextButton.Location = new System.Drawing.Point(previousButton.Right + 1, previousButton.Top);
			studyCountLabel.Location = new System.Drawing.Point(nextButton.Right + 5, nextButton.Top);

			viewImagesButton.Location = new System.Drawing.Point(studyCountLabel.Right + 40, studyCountLabel.Top);
			viewImagesLabel.Location = new System.Drawing.Point(viewImagesButton.Right + 5, viewImagesButton.Top);

			unverifiedLabel.Location = new System.Drawing.Point(viewImagesLabel.Right + 20, viewImagesLabel.Top);

			sourceWorklistPanel.Location = new System.Drawing.Point(20, sourceLabel.Bottom + 10);
			sourceWorklistPanel.Size = new System.Drawing.Size(ClientSize.Width - 30, ClientSize.Height - sourceWorklistPanel.Top);
			this.ResumeLayout();
		}

		private void previousButton_Click(object sender, System.EventArgs e) {
			this.currentStudyIndex--;
			// If there is no more study to go to, stay where you are
			if ( this.currentStudyIndex < 0 ) {
				this.currentStudyIndex = 0;
			}
			this.Navigate();
		}

		private void nextButton_Click(object sender, System.EventArgs e) {
			this.currentStudyIndex++;
			// If there is no more study to go to, stay where you are
			if ( this.currentStudyIndex > this.sourceStudies.Count - 1 ) {
				this.currentStudyIndex = this.sourceStudies.Count - 1;
			}
			this.Navigate();
		}

		/// <summary>
		/// Does nothing when no handler is attached. Opening the images is left entirely to the
		/// subscriber.
		/// </summary>
		private void viewImagesButton_Click(object sender, System.EventArgs e) {
			if ( OnViewImages != null ) {
				log.Debug("viewImagesButton_Click(): opening study with images");
				OnViewImages(this);
			}
		}
	}

	public class SplitDetailSource : QcStudySource {

		/// <summary>
		/// Raised from sourceWorklist_itemChangedEvent with the real row number of the selected
		/// item.
		/// </summary>
		public override event CurrentStudyChanged OnCurrentStudyChanged;

		public SplitDetailSource()
			: base() {
			BackColor = GuiColors.WorklistLightBackground;
		}

		public override bool Initialize() {
			// These are set before base.Initialize so that Navigate shows the stored study and the
			// worklist receives showLuckyCharms and enables selection.
			this.refreshStudyInfo = false;
			this.showLuckyCharms = true;
			this.sourceWorklist.DisableSelect = false;

			this.sourceWorklist.itemChangedEvent += new ZenlaDex.WorkList.WorkListContentController.ItemChangedEvent(sourceWorklist_itemChangedEvent);

			base.Initialize();

			// Hidden after base.Initialize because Navigate may have made the verified notice
			// visible.
			this.unverifiedLabel.Visible = false;
			this.viewImagesButton.Visible = false;
			this.viewImagesLabel.Visible = false;

			// Selects the first study, so sourceStudies must contain at least one entry.
			this.sourceWorklist.SelectRow(sourceStudies[0].GlobalStudyId);

			return true;
		}

		public override void ShutDown() {
			OnCurrentStudyChanged = null;
			base.ShutDown();
		}

		/// <summary>
		/// Reports whichever worklist item became current, with its row number, to this class's
		/// subscribers.
		/// </summary>
		void sourceWorklist_itemChangedEvent(object sender, IWorkListItem newItem) {
			if ( OnCurrentStudyChanged != null ) {
				int rowNumber = sourceWorklist.GetRowNumber(newItem);
				OnCurrentStudyChanged(this, newItem as PacsStudy, rowNumber);
			}
		}

	}

	public class SegmentDetailSource : SplitDetailSource {

		public override bool Initialize() {
			// Runs the full SplitDetailSource setup first, then hides the navigation buttons,
			// since all studies are listed at once.
			base.Initialize();

			this.BackColor = GuiColors.WorklistLightBackground;
			previousButton.Visible = false;
			nextButton.Visible = false;

			return true;
		}

		/// <summary>
		/// Loads every study into the worklist at once and selects the first. It ignores
		/// currentStudyIndex and refreshStudyInfo and does not update the count label.
		/// </summary>
		protected override void Navigate() {
			sourceWorklist.SetWorkListManually(sourceStudies.Cast<IWorkListItem>().ToList());
			sourceWorklist.DeselectAll();
			sourceWorklist.SelectRow(sourceStudies[0].GlobalStudyId);
		}
	}
}
