/*
 * Builds the base dialog for QC operations on a set of studies. It stacks a source strip of
 * studies, a destination search panel and a results grid, with QC and Cancel buttons below. The
 * caller sets SourceStudies, AllowedModalities and Model, then calls Initialize, which creates the
 * child controls in a fixed order and only then subscribes the layout handler that positions them.
 * A change of current study in the source updates the destination and clears the results. A search
 * request from the destination builds its columns through Model and runs in the results grid.
 * Subclasses replace the destination or results control and give the QC button its action.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using LR = ZenlaDex.LanguageResources.LR;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.QC
{
	public class QcDialog : BaseFormView
	{
		public delegate void ViewImages(object sender, ZenlaDex.Pacs.Framework.PacsStudy study);

		private System.ComponentModel.Container components;
		/// <summary>
		/// Re-read from the model on every RIS search for the current study.
		/// </summary>
		protected ZenlaDex.Pacs.Data.GlobalAeId broker;
		protected QcStudySource source;
		protected QcStudyDestination destination;
		protected QcSearchResults results;
		protected Button qcButton;
		private Button cancelButton;
		private Panel sourcePanel;
		private Panel destinationPanel;
		private Panel resultsPanel;

		/// <summary>
		/// Must be assigned before Initialize, because CreateSource hands it to the source control.
		/// </summary>
		private List<ZenlaDex.Pacs.Framework.PacsStudy> sourceStudies; 
		/// <summary>
		/// Seeded from the source control in CreateSource, updated on each current-study change,
		/// and used both as the destination's source study and for the RIS broker lookup.
		/// </summary>
		private ZenlaDex.Pacs.Framework.PacsStudy currentStudy;
        
        private ArrayList allowedModalities = new ArrayList();
        
        /// <summary>
        /// Must be set before the destination raises a search, because both search handlers call
        /// into it directly.
        /// </summary>
        private FixupModel model;

		public event ViewImages OnViewImages;

		public List<ZenlaDex.Pacs.Framework.PacsStudy> SourceStudies
		{
			set { sourceStudies = value; }
			get { return sourceStudies; }
		}

        public ArrayList AllowedModalities
        {
            set { allowedModalities = value; }
            get { return allowedModalities; }
        }
        
        public FixupModel Model
        {
            set { model = value; }
            get { return model; }
        }
        
        /// <summary>
		/// The constructor predominately deals with the static UI aspects of the form.
		/// </summary>
		/// <remarks>
		/// Any initialization that may be dependent on data passed in by the caller 
		/// should be performed in the Initialize() method.
		/// </remarks>
		public QcDialog()
		{
			InitializeComponent();

			// set the font from the graphics resources
			Font = GuiFonts.NormalRegular(this);
			// Overrides the 300 x 300 size set in InitializeComponent.
			base.Size = new System.Drawing.Size(1024, 768);
			// set the icon from graphics resources
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			// set up the dialog start position
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			BackColor = GuiColors.WorklistLightBackground;
            // KeyPreview lets the form see key presses before the focused child does, so ESC
            // triggers Cancel from anywhere in the dialog.
            KeyPreview = true;
            KeyPress += new System.Windows.Forms.KeyPressEventHandler(QcDialog_KeyPress);
		}

		/*****************************************************************
		 * The virtual method overrides that complete the implementation
		 * of the BaseFormView.
		 */

		public override bool Initialize()
		{
			// create controls
			CreateSource();
			// Order matters: SetDestinationProperties needs both the object from CreateDestination
			// and currentStudy from CreateSource. The Layout handler, subscribed last, reads every
			// panel and the QC button, so it must not run before they all exist.
			CreateDestination();
			SetDestinationProperties();
			CreateResults();
			SetResultsProperties();
			CreateDialogControls();

			// Subscribe to layout
			Layout += new LayoutEventHandler(QcDialog_Layout);

			return true;
		}

		public override void ShutDown()
		{
			// Each child is checked for null, so ShutDown also works if Initialize never ran or
			// stopped early.
			if (destination != null)
			{
				destination.ShutDown();
				destination.Dispose();
			}
			if (source != null)
			{
				source.ShutDown();
				source.Dispose();
			}
			if (results != null)
			{
				results.ShutDown();
				results.Dispose();
			}

			// Drops every external subscriber so none is called after shutdown.
			OnViewImages = null;
		}


		private void CreateSource()
		{
			sourcePanel = new Panel();
			source = new QcStudySource();
			source.OnCurrentStudyChanged += new QcStudySource.CurrentStudyChanged(source_OnCurrentStudyChanged);
			source.OnViewImages += new QcStudySource.ViewImages(source_OnViewImages);
			source.Dock = DockStyle.Fill;
			source.SourceStudies = sourceStudies;
			source.Initialize();
			// The first current study comes from the source after its Initialize.
			currentStudy = source.CurrentStudy;
			sourcePanel.Controls.Add(source);
			Controls.Add(sourcePanel);
		}

		/// <summary>
		/// Virtual so a subclass can supply a different destination control;
		/// SetDestinationProperties then configures whatever this created.
		/// </summary>
		protected virtual void CreateDestination()
		{
			destination = new QcStudyDestination();
		}

		private void SetDestinationProperties()
		{
			// Panel
			destinationPanel = new Panel();
			// Control
			destination.SourceStudy = currentStudy;
			destination.AllowedModalities = allowedModalities;
			destination.OnSearchRis += new QcStudyDestination.SearchRis(destination_OnSearchRis);
			destination.OnSearchPacs += new QcStudyDestination.SearchPacs(destination_OnSearchPacs);
			destination.Initialize();
			destination.Dock = DockStyle.Fill;
			destinationPanel.Controls.Add(destination);
			Controls.Add(destinationPanel);
		}

		/// <summary>
		/// Virtual for the same reason as CreateDestination; SetResultsProperties docks and hosts
		/// whatever this returns.
		/// </summary>
		protected virtual void CreateResults()
		{
			results = new QcSearchResults();
		}

		private void SetResultsProperties()
		{
			resultsPanel = new Panel();
			results.Dock = DockStyle.Fill;
			resultsPanel.Controls.Add(results);
			Controls.Add(resultsPanel);
		}

		private void CreateDialogControls()
		{
			// QC buttons
			qcButton = new System.Windows.Forms.Button();
			qcButton.ForeColor = GuiColors.ButtonForeColor;
			qcButton.BackColor = GuiColors.ButtonBackColor;
			qcButton.Click += new System.EventHandler(qcButton_Click);
			Controls.Add(qcButton);

			cancelButton = new System.Windows.Forms.Button();
			cancelButton.ForeColor = GuiColors.ButtonForeColor;
			cancelButton.BackColor = GuiColors.ButtonBackColor;
			cancelButton.Text = LR.GetString("LR_CANCEL");
			GuiUtilities.SizeButton(this, cancelButton);
			cancelButton.Click += new System.EventHandler(cancelButton_Click);
			Controls.Add(cancelButton);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor.
		/// The Forms designer might not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			//
            // QcDialog
			//
            Size = new System.Drawing.Size(300, 300);
            Text = "QCDialog";
		}
		#endregion

		/// <summary>
		/// Stacks the panels with a 10 px margin. The source panel is 8 text lines tall on screens
		/// under 1000 px high and 5 lines otherwise; for example, an "Aq" height of 16 px gives 128
		/// or 80 px. The results panel takes what is left: with a client height of 740,
		/// destinationPanel.Bottom of 230 and a button height of 23, it gets 740 - 230 - 23 - 30 =
		/// 457 px.
		/// </summary>
		private void QcDialog_Layout(object sender, LayoutEventArgs e)
		{
			// SuspendLayout and ResumeLayout bracket all the bound changes so they are applied as
			// one pass.
			SuspendLayout();
			sourcePanel.Location = new Point(10, 10);
			using (Graphics g = CreateGraphics())
			{
				if (Screen.FromControl(this).Bounds.Height < 1000)
				{
					sourcePanel.Size = new Size(ClientSize.Width - 20, Convert.ToInt32(g.MeasureString("Aq", sourcePanel.Font).Height * 8.0f));
				}
				else
				{
					sourcePanel.Size = new Size(ClientSize.Width - 20, Convert.ToInt32(g.MeasureString("Aq", sourcePanel.Font).Height * 5.0f));
				}
			}
            destinationPanel.Location = new Point(10, sourcePanel.Bottom + 5);
			destinationPanel.Size = new System.Drawing.Size(sourcePanel.Width, destination.ControlHeight);
			resultsPanel.Location = new Point(10, destinationPanel.Bottom + 2);
			resultsPanel.Size = new System.Drawing.Size(destinationPanel.Width, ClientSize.Height - destinationPanel.Bottom - qcButton.Height - 30);
			// buttons are already sized on init
			qcButton.Location = new Point(resultsPanel.Left, resultsPanel.Bottom + 10);
			cancelButton.Location = new Point(qcButton.Right + 10, qcButton.Top);

			Invalidate();
			ResumeLayout();
		}

		/// <summary>
		/// Does nothing in the base dialog; subclasses override it to perform their QC action.
		/// </summary>
		protected virtual void qcButton_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// source.RemoveStudy reports whether any studies remain. When the last one goes, the
		/// dialog closes itself after restoring the normal cursor.
		/// </summary>
		public void RemoveStudy(ZenlaDex.Pacs.Framework.PacsStudy study)
		{
			bool studiesRemaining = false;
			studiesRemaining = source.RemoveStudy(study);
			Cursor = Cursors.Default;
			if (!studiesRemaining)
			{
				Close();
			}
		}

		#region Destination delegate functions
		private void destination_OnSearchRis(object sender, string constraint)
		{
			// The broker is looked up per search from whichever study is current at that moment.
			broker = model.GetHisAeTitle(currentStudy);
            log.Debug("destination_OnSearchRis(): seearching RIS with broker: " +
                      broker + " and constraint: " + constraint);
			// The model chooses the columns, and the results control runs the query with them.
			string [] columns = model.BuildColumnsForRisQuery();
            results.SearchRis(constraint, columns, broker);
		}

        private void destination_OnSearchPacs(object sender, string constraint)
        {
            log.Debug("destination_OnSearchPacs(): seearching PACS with constraint: " + constraint);
            string [] columns = model.BuildColumnsForPacsQuery();
            results.SearchPacs(constraint, columns);
        }

		#endregion

		#region Source delegate functions

		/// <summary>
		/// Earlier results belong to the previous study, so they are cleared when the current study
		/// changes.
		/// </summary>
		private void source_OnCurrentStudyChanged(object sender, ZenlaDex.Pacs.Framework.PacsStudy study, int row)
		{
			currentStudy = study;
			if (destination != null)
			{
				destination.SourceStudy = study;
				results.ClearResults();
			}
		}

		/// <summary>
		/// Re-raises the source's request with the dialog as sender and the source's current study.
		/// </summary>
		private void source_OnViewImages(object sender)
		{
			if (this.OnViewImages != null)
			{
				this.OnViewImages(this, source.CurrentStudy);
			}
		}

		#endregion
        #region Button functions
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
            // Cancel advances to the next study instead of closing. The dialog closes only when
            // MoveNext reports none left, and shows a wait cursor while it does.
            bool studiesRemaining = source.MoveNext();
            if (!studiesRemaining)
            {
	            Cursor = Cursors.WaitCursor;
	            Close();
            }
		}
		#endregion
        private void QcDialog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Passes null EventArgs, which cancelButton_Click does not read.
            if (e.KeyChar == (char) 27) // ESC key
            {
                cancelButton_Click(this, null);
            }
        }
        
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QcDialog));
	} // class QcDialog
} // namespace ZenlaDex.QC
