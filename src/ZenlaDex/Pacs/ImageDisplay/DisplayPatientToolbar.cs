/*
 * Shows a close button, an optional text-area button and two dictation buttons for the current
 * worklist item, and turns their clicks into events that carry that item. Setting CurrentItem or
 * DictationState stores the dictation state and calls UpdateGuiOnStudyChange, which hides the
 * whole toolbar when there is no item and otherwise picks the buttons' visibility and labels from
 * the state. Initialize lays out and scales the buttons from ButtonPixelSize and reads
 * MonitorConfig, so that property has to be set before it runs. Feature clicks from the base
 * toolbar are tagged with the current study before being passed on.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;
using System.Resources;

using ZenlaDex;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.Clinical.Data;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Pacs.ImageDisplay {
	/// <summary>
	/// User toolbar for a patient.  Has the following pane:
	/// +-------------------------------+
	/// | [Close]  [Exam phase][close]  |   
	/// +-------------------------------+
    /// | [Started] [Completed]   		|
	/// |  			  [Close] 	|
	/// +-------------------------------+
	/// - DefaultButton
	/// - [Close]		Close the patient.
	/// </summary>
	public class DisplayPatientToolbar : DisplayBaseToolbar
	{
		#region dictation start/ complete events
		public delegate void DictationStart(object sender, IWorkListItem item);
		public event DictationStart DictationStartEvent;
		public delegate void DictationCompleted(object sender, IWorkListItem item);
		public event DictationCompleted DictationCompletedEvent;

		public delegate void ClosePatient(object sender, IWorkListItem item);
		public event ClosePatient ClosePatientEvent;

		public delegate void ShowText(object sender);
		public event ShowText ShowTextAreaEvent;

		public delegate void HideDelegate();
		#endregion

		#region private vars

		/// <summary>
		/// Feature id of the base toolbar's own dictate button, which Initialize hides and
		/// OnFeatureClick answers with a refresh.
		/// </summary>
		private const int DictateFeatureId = 2096;

		private System.Windows.Forms.Button CloseExam;
		private Button DictateStart;
		private Button DictateComplete;
		private Button ShowTextArea;

		/// <summary>
		/// Read only in Initialize; changing it later does not move or show the buttons again.
		/// </summary>
		private bool monitorConfig = false;

		private IWorkListItem currentItem = null;
		private PacsStudyStatus dictationState;
		/// <summary>
		/// Null whenever the current item is not a PacsStudy.
		/// </summary>
		PacsStudy study = null;
		#endregion
		#region Public properties
		public bool MonitorConfig
		{
			get
			{
				return monitorConfig;
			}

			set
			{
				monitorConfig = value;
			}
		}

		public IWorkListItem CurrentItem
		{
			get { return currentItem; }
			set 
			{
				currentItem = value;
				// When the item is null or not a PacsStudy, dictationState keeps its previous
				// value; the refresh below hides the toolbar for a null item.
				study = currentItem as PacsStudy;
				if (study != null)
				{
					// A study on CD offers no dictation, so its buttons are hidden and the state
					// is reset before the refresh.
					if (study.StudyIsOnCD)
					{
						// Unknown matches no case in UpdateGuiOnStudyChange, so the buttons hidden
						// here stay hidden.
						dictationState = PacsStudyStatus.Unknown;
						DictateStart.Hide();
						DictateComplete.Hide();
					}
					else
						dictationState = study.Status;
				}

				UpdateGuiOnStudyChange();
			}
		}
		
		/// <summary>
		/// Lets callers push a new dictation state without replacing the item, and refreshes the
		/// buttons to match.
		/// </summary>
		public PacsStudyStatus DictationState
		{
			get { return dictationState; }
			set
			{
				dictationState = value;
				UpdateGuiOnStudyChange();
			}
		}
		#endregion

		#region Initialize Component

		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(DisplayPatientToolbar));
			this.CloseExam = new System.Windows.Forms.Button();
			this.DictateStart = new System.Windows.Forms.Button();
			this.DictateComplete = new System.Windows.Forms.Button();
			this.ShowTextArea = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ShowTextArea
			// 
			this.ShowTextArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.ShowTextArea.Size = new System.Drawing.Size(36, 36);
			this.ShowTextArea.Location = new System.Drawing.Point(3, 4);
			this.ShowTextArea.Name = "ShowTextArea";
			this.ShowTextArea.Click += new System.EventHandler(this.ShowTextArea_Click);
			// 
			// CloseExam
			// 
			this.CloseExam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CloseExam.Location = new System.Drawing.Point(658, 0);
			this.CloseExam.Name = "CloseExam";
			this.CloseExam.Size = new System.Drawing.Size(32, 32);
			this.CloseExam.TabIndex = 2;
			this.CloseExam.Click += new System.EventHandler(this.CloseExam_Click);
			// 
			// DictateStart
			// 
			this.DictateStart.Image = ((System.Drawing.Image)(resources.GetObject("DictateStart.Image")));
			this.DictateStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DictateStart.Location = new System.Drawing.Point(42, 4);
			this.DictateStart.Name = "DictateStart";
			this.DictateStart.Size = new System.Drawing.Size(96, 32);
			this.DictateStart.TabIndex = 4;
			this.DictateStart.Text = "DictateStart";
			this.DictateStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.DictateStart.Click += new System.EventHandler( this.DictateStart_Click );
			
			// 
			// DictateComplete
			// 
			this.DictateComplete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.DictateComplete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DictateComplete.Location = new System.Drawing.Point(103, 4);
			this.DictateComplete.Name = "DictateComplete";
			this.DictateComplete.Size = new System.Drawing.Size(80, 32);
			this.DictateComplete.TabIndex= 5;
			this.DictateComplete.Text = "DictateComplete";
			this.DictateComplete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.DictateComplete.Click += new System.EventHandler( this.DictateComplete_Click );
			
			// 
			// DisplayPatientToolbar
			// 
			this.BackColor = System.Drawing.SystemColors.ActiveBorder;			
			this.Controls.Add( this.DictateComplete );
			this.Controls.Add( this.DictateStart );			
			this.Controls.Add(this.CloseExam);
			this.Controls.Add(this.ShowTextArea);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "DisplayPatientToolbar";
			this.Size = new System.Drawing.Size(696, 40);

			this.ResumeLayout(false);


		}
		#endregion Initialize Component

		/// <summary>
		/// Initializes the buttons.
		/// Called when we open the form.
		/// </summary>
		public override bool Initialize()
		{
			this.Dock = DockStyle.Fill;
			BackColor = GuiColors.ButtonBackColor;

			SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
				System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
				System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();  
			// For example, a ButtonPixelSize of 48 gives 1.5, so DictateComplete's 80x32 becomes
			// 120x48 and its X of 103 becomes 154.
			float SmallScale = Convert.ToSingle(DisplayBaseToolbar.ButtonPixelSize) / 32.0F;   // Current toolbar is scale for size 32.
			// Fixed at 1.25, so ShowTextArea's 36-pixel width always becomes 45.
			float ScaleWidth = Convert.ToSingle(40) / 32.0F;

			// Built from the font DictateComplete has at this point; it is assigned last to both
			// dictation buttons, replacing the SmallRegular font set below.
			Font SmallerFont = new Font(DictateComplete.Font.Name, DictateComplete.Font.Size * SmallScale);

			ShowTextArea.Font = GuiFonts.NormalBold(this);
			ShowTextArea.Text = LR.GetString("LR_TEXT");
			ShowTextArea.Image = ImpaxGraphics.GetBitmap("BMP_ANNOUNCEMENT_DRAWER_CLOSE", Color.Cyan);
			ShowTextArea.ImageAlign = ContentAlignment.MiddleRight;
			ShowTextArea.BackColor = GuiColors.ButtonBackColor;
			ShowTextArea.ForeColor = GuiColors.CaptionTextColor;
			// Uses DictateStart's height before it is scaled further down; scaling DictateStart
			// first would apply SmallScale twice here.
			ShowTextArea.Size = new Size((int)(ShowTextArea.Size.Width * ScaleWidth),
										 (int)(DictateStart.Size.Height * SmallScale));
			// Without the text area DictateStart moves to the left edge; with it, DictateStart
			// sits 10 pixels right of the already resized ShowTextArea.
			if (!monitorConfig)												 
			{
				ShowTextArea.Hide();
				DictateStart.Location = new Point((int)(3 * SmallScale), DictateStart.Location.Y);
			}
			else
			{
				ShowTextArea.Show();
				DictateStart.Location = new Point(ShowTextArea.Right + 10, DictateStart.Location.Y);
			}


            CloseExam.BackColor = GuiColors.ButtonBackColor;
            CloseExam.Image = ImpaxGraphics.GetScaledBitmap("BMP_close.bmp", BitmapScale, Color.Cyan);
			CloseExam.Size = new Size(DisplayBaseToolbar.ButtonPixelSize, DisplayBaseToolbar.ButtonPixelSize );
			// The close button goes to the right edge minus the border, and its Top|Right anchor
			// keeps it there when the docked toolbar resizes.
			CloseExam.Location = new Point( Size.Width - BorderWidth - DisplayBaseToolbar.ButtonPixelSize
											,BorderWidth);
			// The base toolbar's dictate feature button is hidden; DictateStart and
			// DictateComplete take its place.
			Button dictateBtn = Buttons[DictateFeatureId] as Button;
			dictateBtn.Hide();

			// Dictate start & complete buttons
			DictateStart.Font = GuiFonts.SmallRegular(this);
            DictateStart.BackColor = GuiColors.ButtonBackColor;
			DictateStart.ForeColor = GuiColors.ButtonForeColor;
			DictateComplete.Font = GuiFonts.SmallRegular(this);
			DictateComplete.ForeColor = GuiColors.ButtonForeColor;
			DictateComplete.BackColor = GuiColors.ButtonBackColor;
            DictateStart.Image = ImpaxGraphics.GetScaledBitmap("BMP_dictate.bmp", BitmapScale, Color.Cyan);
            DictateComplete.Image = ImpaxGraphics.GetScaledBitmap("BMP_dictate.bmp", BitmapScale, Color.Cyan);
			
			DictateComplete.Text = LR.GetString( "LR_DONE_HEADING" );
			DictateComplete.Size = new Size((int)(DictateComplete.Size.Width * SmallScale),
											(int)(DictateComplete.Size.Height * SmallScale));
			DictateComplete.Location = new Point((int)(DictateComplete.Location.X * SmallScale) ,DictateComplete.Location.Y ) ;
			DictateComplete.Font = SmallerFont;

			DictateStart.Size = new Size((int)(DictateStart.Size.Width * SmallScale),
										 (int)(DictateStart.Size.Height * SmallScale));
			DictateStart.Font = SmallerFont;
			return true;
		}

		/// <summary>
		/// Create the patient toolbar.
		/// </summary>
		public DisplayPatientToolbar()
			: base("PATIENT_TOOLBAR", false)
		{
			InitializeComponent();

		}

		/// <summary>
		/// Updating the GUI on a current item change. This method has to be called from the 
		/// viewer or need to be registered to the DisplayController.CurrentItemChangedEvent.
		/// </summary>
		private void UpdateGuiOnStudyChange()
		{
			// A null item hides the toolbar and resets the state to Unknown, so a later item that
			// is not a PacsStudy starts from Unknown.
			if (this.currentItem == null)
			{
				// Hide complete toolbar
				this.Hide();
				DictateComplete.Hide();
				DictateStart.Hide();

				dictationState = PacsStudyStatus.Unknown;

				return;
			}

			// Show complete toolbar
			this.Show();

			// Dictated shows a Dictate button alone, Draft shows Pause plus Done, Completed
			// disables the start button with a completed label; any other state changes nothing,
			// leaving the buttons as they were.
			switch (dictationState)
			{
				case PacsStudyStatus.Dictated:				
					{
						DictateComplete.Hide();
						DictateStart.Text = LR.GetString("LR_DICTATE");
						DictateStart.Show();
						DictateStart.Enabled = true;
						break;
					}

				case PacsStudyStatus.Draft:				
					{
						DictateComplete.Show();
						DictateComplete.Enabled = true;
						DictateStart.Show();
						DictateStart.Enabled = true;
						DictateStart.Text = LR.GetString("LR_PAUSE");
						break;
					}
                case PacsStudyStatus.Completed:
					{
						DictateStart.Enabled = false;
						DictateStart.Text = LR.GetString("LR_STUDY_COMPLETED_ABBREV");
						DictateComplete.Hide();
						break;
					}
			}
		}
		
		private void CloseExam_Click(object sender, System.EventArgs e)
		{
			// With no subscribers the click does nothing.
			if(ClosePatientEvent != null)
			{
				ClosePatientEvent(this, currentItem);
			}
		}

		private void ShowTextArea_Click(object sender, System.EventArgs e)
		{
			if(ShowTextAreaEvent != null)
			{
				ShowTextAreaEvent(this);
			}
		}

		/// <summary>
		/// Fire when feature should be executed or when handling mouse up in ugly button
		/// </summary>
		/// <param name="source"></param>
		/// <param name="eventArgs"></param>
		protected override void OnFeatureClick(object source, FeatureClickEventArgs eventArgs)
		{
            // The dictate feature refreshes the buttons before the base toolbar handles the click.
            if (eventArgs.FeatureID == DictateFeatureId)
			{
				UpdateGuiOnStudyChange();
			}

			// Set before the base call so its handling sees the study; null when the item is not a
			// PacsStudy.
			eventArgs.FeatureStudy = currentItem as PacsStudy;
			base.OnFeatureClick(source, eventArgs);
		}

		#region dictating buttons callback functions
		private void DictateComplete_Click(object sender, System.EventArgs e)
		{
			if (DictationCompletedEvent != null)
			{
				DictationCompletedEvent(this, currentItem);
			}
		}			

		private void DictateStart_Click(object sender, System.EventArgs e)
		{
			if (DictationStartEvent != null)
			{
				DictationStartEvent(this, currentItem);
			}
		}
		#endregion dictation start/ complete

	}
}
