/*
 * Builds the AVI export options panel and runs the export. The constructor creates the controls,
 * lays them out from measured text sizes, wires the Browse button and then fills in defaults.
 * SetInitialPath proposes a target made of the last-used export directory, a folder named after
 * the selected study and a file name. The text box's change handler keeps defaultFilename in step
 * with whatever file name the user types. Export turns the text box contents into a full .avi
 * path, creates its directory, stores the base directory in user preferences and passes the path,
 * square frame size and frame rate to SelectionInterface.ExportSelectionToAvi.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using LR = ZenlaDex.LanguageResources.LR;


namespace ZenlaDex.AVIDlg
{
	/// <summary>
	/// Export option dialog for saving the current selection as an AVI movie.
	/// </summary>
	public class AVIDlgView : ExportOptionDlg
	{
		#region Laying everything out

		/// <summary>
		/// Field initializers run before the constructor body, so this value is already set when
		/// the constructor picks the dialog font for that screen.
		/// </summary>
		int screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		/// <summary>
		/// iSpacing is both the outer margin and the gap between controls; iPathWidth fixes the
		/// text box width and, together with the Browse button, the group box and dialog widths.
		/// </summary>
		private const int iSpacing	= 10;
		private const int iPathWidth= 280;
		private const int iUpDownArrowWidth = 25;
		private const int iRadioButtonWidth	= 25;

		private AVIDlgModel Model;
		/// <summary>
		/// Browse and Export rebuild full paths from these three pieces: the base directory, the
		/// per-study subfolder and the file name.
		/// </summary>
		private string defaultFilename;
		private string defaultStudyFolder;
		private string defaultExportPath;

		private System.Windows.Forms.NumericUpDown updnFrameRate;
		private System.Windows.Forms.Label lblFrameRate;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox cboxPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.GroupBox grpSelector;
		private System.Windows.Forms.RadioButton rbtn256x256;
		private System.Windows.Forms.RadioButton rbtn512x512;
		private System.Windows.Forms.RadioButton rbtn1024x1024;
		private System.ComponentModel.Container components = null;

		public AVIDlgView(AVIDlgModel model)
		{	
			//
			// Required for Windows Form Designer support
			//
			this.Font = GuiFonts.NormalRegular(screenIndex);
			// The font is set above before any child control exists, so the controls created next
			// inherit it and LayoutAllControls measures text in it.
			Model = model;
			InitializeComponent();
			// Controls must exist before layout can measure them; CreateAllControls also hooks the
			// text box's TextChanged handler and applies the localized captions that the layout
			// measures.
			CreateAllControls();
 
			this.SuspendLayout();

			// Layout runs between SuspendLayout and ResumeLayout, so the many position and size
			// changes are applied in a single pass.
			LayoutAllControls();

			this.ResumeLayout(true);
			HookUpEvents();
			Name = "AVIDlgView";

			// Defaults are filled last, after TextChanged is hooked, so setting the initial path
			// also runs exportPathChanged.
			InitControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Only creates the container that Dispose releases; the controls themselves are built in
		/// CreateAllControls.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Places controls top to bottom from a running point: the frame-size group box, then the
		/// frame-rate label and up-down, then the path label, then the path text box with Browse to
		/// its right. It finally sizes the dialog around them.
		/// </summary>
		private void LayoutAllControls()
		{
 			int iTxtWidth = 0;
			int iTxtHeight = 0;
			{
				// gotta use a Graphics object to determine how big this static text will be
				// (the browse button's, as below: under Mono a view whose own window is made before it has a parent
				// stays a window of its own, never shown in the export dialog)
				using (Graphics g = System.Drawing.Graphics.FromHwnd(btnBrowse.Handle))
				{
					// "Aq" has both a capital and a descender, so its height serves as one line of
					// text for the up-down, the text box and the radio buttons' top offset.
					SizeF size = g.MeasureString("Aq", Font);
					iTxtHeight = System.Convert.ToInt32(size.Height);

					// Leaves room for a three-digit value plus the spin arrows; the range set in
					// InitControls only goes up to 24.
					size = g.MeasureString("999", Font);
					iTxtWidth = System.Convert.ToInt32(size.Width) + iUpDownArrowWidth;
				}
			}

			lblFrameRate.AutoSize	= true; 
			lblPath.AutoSize		= true;

			Point ptNewLocation = new Point(iSpacing, iSpacing);
			
			{
				Graphics g;
			
				using (g = System.Drawing.Graphics.FromHwnd(btnBrowse.Handle))
				{
					SizeF size = g.MeasureString(btnBrowse.Text, btnBrowse.Font);
					// The button gets 20 pixels of horizontal padding and iSpacing of vertical
					// padding around its localized caption.
					btnBrowse.Size = new System.Drawing.Size(((int)size.Width)+20, ((int)size.Height) + iSpacing);
				}

				grpSelector.Location	= ptNewLocation;
				// The group box is as wide as the text box plus the gap plus Browse, so its right
				// edge lines up with the button below.
				grpSelector.Width		= iPathWidth + iSpacing + btnBrowse.Width;

	 			{
					// Locations are relative to the group box; the first button starts one text
					// height plus a margin down, below the group caption.
					Point ptRadioButtonLocation = new Point(iSpacing, iSpacing + iTxtHeight);

					using (g = System.Drawing.Graphics.FromHwnd(rbtn256x256.Handle))
					{
						rbtn256x256.Location	= ptRadioButtonLocation;
						rbtn256x256.AutoSize	= true;

						// Each radio button sits one button height plus iSpacing below the
						// previous one.
						ptRadioButtonLocation.Offset(0, rbtn256x256.Height + iSpacing);

						rbtn512x512.Location	= ptRadioButtonLocation;
						rbtn512x512.AutoSize	= true;

						ptRadioButtonLocation.Offset(0, rbtn512x512.Height +iSpacing);

						rbtn1024x1024.Location = ptRadioButtonLocation;
						rbtn1024x1024.AutoSize = true;
 
						ptRadioButtonLocation.Offset(0, rbtn1024x1024.Height + iSpacing);

					}

					// After the third button the running Y already includes a trailing iSpacing,
					// which becomes the group box's bottom margin.
					grpSelector.Height = ptRadioButtonLocation.Y;
				}

				ptNewLocation.Y = grpSelector.Bottom + 20;

				lblFrameRate.Location = ptNewLocation;

				// The labels were autosized from their captions, so Right reflects the localized
				// text width.
				updnFrameRate.Location = new Point(lblFrameRate.Right + iSpacing, ptNewLocation.Y);
				updnFrameRate.Size = new Size(iTxtWidth, iTxtHeight);

				ptNewLocation.Offset(0, updnFrameRate.Height + 20);

				lblPath.Location = ptNewLocation;

				ptNewLocation.Offset(0, lblPath.Height + iSpacing);

				cboxPath.Location = ptNewLocation;
				cboxPath.Size = new Size(iPathWidth, iTxtHeight);

				btnBrowse.Location	=	new Point(cboxPath.Right+iSpacing, ptNewLocation.Y);

				// dialog sized appropriately
				this.Width	=	iPathWidth + iSpacing*3 + btnBrowse.Width;
				// Width is 280 + 3×10 + button width, covering the left margin, text box, gap,
				// button and right margin; height leaves two spacings below the button.
				this.Height	=	btnBrowse.Bottom + iSpacing*2;
			}
		}
 
		/// <summary>
		/// The base directory starts as an AVI folder under the startup directory and is replaced
		/// by the stored LastAviExportDirectory preference when one exists. The text box is filled
		/// only when the selection has a STUDY node. The folder is the cleaned study description,
		/// or the localized LR_STUDY word, joined to gsid_study_ref by an underscore. For example,
		/// "CT Head" and "77" give &lt;base&gt;\CT Head_77\study.avi if the cleaning leaves the
		/// text unchanged. Otherwise the text box stays empty and defaultStudyFolder stays null.
		/// </summary>
		private void SetInitialPath()
		{
			// Get from the UserPreferences
			defaultExportPath = Path.Combine(Application.StartupPath , "AVI\\");
			defaultFilename = string.Empty;

			XmlNode exportPath = UserPreferences.Get("zenlaDex-PreferencesImpaxExportDialogSticky", "LastAviExportDirectory", true);
			if(exportPath != null)
			{
				defaultExportPath = exportPath.InnerText;
			}

			// check for presence of the IMAGE_SELECTION_DESCRIPTION node.  If present the current selection is at least a study.
			XmlDocument doc = Model.XmlDescription;
			XmlNode selectionNode;
			// A bare name evaluated on the XmlDocument matches only a root element with that name.
			selectionNode = doc.SelectSingleNode("IMAGE_SELECTION_DESCRIPTION");
			if (selectionNode != null)
			{
				// check for presence of study-level STUDY node
				XmlNode studyNode;
				studyNode = selectionNode.SelectSingleNode("STUDY");
				if (studyNode != null)
				{
					string studyDescription = LR.GetString("LR_STUDY");
					if (studyNode.Attributes["study_description"] != null)
					{
						studyDescription = studyNode.Attributes["study_description"].Value;
					}
					string gsid = (studyNode.Attributes["gsid_study_ref"].Value);
					defaultStudyFolder = ReplaceInvalidFolderSymbols(studyDescription) + "_" + gsid;
					defaultFilename = "study.avi";
					string exportPathAndFilename = Path.Combine( defaultExportPath, defaultStudyFolder);
					exportPathAndFilename = Path.Combine(exportPathAndFilename, defaultFilename);
					cboxPath.Text = exportPathAndFilename;
				}
			}
		}

		private void InitControls()
		{
			updnFrameRate.TextAlign	= HorizontalAlignment.Center;
			// Value is set before the range; 10 lies inside both the default range and 1–24.
			// ReadOnly leaves the arrows as the only way to change it.
			updnFrameRate.Value		= new decimal(10);
			updnFrameRate.Minimum	= new decimal(1);
			updnFrameRate.Maximum	= new decimal(24);
			updnFrameRate.ReadOnly = true;

			// 256 is also the size Export uses when neither larger button is checked.
			rbtn256x256.Checked = true;
 
			SetInitialPath();
		}

		private void HookUpEvents()
		{
			btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
		}
		#endregion

		#region Event Handlers
 
		/// <summary>
		/// Keeps defaultFilename equal to the last path segment typed, so Browse preserves a
		/// user-chosen file name; text ending in a separator yields an empty name.
		/// </summary>
		private void exportPathChanged(object sender, System.EventArgs e)
		{
			defaultFilename = Path.GetFileName(cboxPath.Text);
		}

		/// <summary>
		/// Opens a folder picker at the current text, or at the startup AVI folder when the text is
		/// empty. The text is then replaced by the picked folder, the study subfolder and the
		/// current file name; picking D:\Out gives D:\Out\CT Head_77\study.avi.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			string path = cboxPath.Text;
			if (path.Length == 0)
			{
				path = Path.Combine(Application.StartupPath, "AVI");
			}
			// With Desktop as the root, the whole file system can be browsed.
			dlg.RootFolder = Environment.SpecialFolder.Desktop;
			dlg.SelectedPath = path;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string exportPath = dlg.SelectedPath;
				exportPath += "\\" + defaultStudyFolder + "\\" + defaultFilename;
				cboxPath.Text = exportPath;
			}
		}
		#endregion

		//====================================================================
		// CreateAllControls, ApplyLabels, ApplyColors
		//====================================================================
		#region CreateAllControls, ApplyLabels, ApplyColors

		private void CreateAllControls()
		{
			this.lblFrameRate	= new System.Windows.Forms.Label();
			this.lblPath		= new System.Windows.Forms.Label();
			this.updnFrameRate	= new System.Windows.Forms.NumericUpDown();
			this.cboxPath		= new System.Windows.Forms.TextBox();
			this.grpSelector	= new System.Windows.Forms.GroupBox();
			this.btnBrowse		= new System.Windows.Forms.Button();
			this.rbtn1024x1024	= new System.Windows.Forms.RadioButton();
			this.rbtn512x512	= new System.Windows.Forms.RadioButton();
			this.rbtn256x256	= new System.Windows.Forms.RadioButton();

			// Because the radio buttons are children of the group box, they form one mutually
			// exclusive set and are positioned relative to it.
			this.grpSelector.Controls.Add(this.rbtn256x256);
			this.grpSelector.Controls.Add(this.rbtn512x512);
			this.grpSelector.Controls.Add(this.rbtn1024x1024);


			this.Controls.Add(this.grpSelector);
			this.Controls.Add(this.lblFrameRate);
			this.Controls.Add(this.updnFrameRate);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.cboxPath);
			this.Controls.Add(this.btnBrowse);
			
			cboxPath.TextChanged += new EventHandler(exportPathChanged);

			// Captions are applied before layout so that the autosized labels and the measured
			// Browse caption use the localized text.
			ApplyLabels();  
			ApplyColors();
		}

		private void ApplyColors()
		{
			Color backColor = Color.FromArgb(51, 51, 51);
			Color foreColor = Color.FromArgb(204, 204, 204);

			cboxPath.BackColor = backColor;
			cboxPath.ForeColor = foreColor;

			updnFrameRate.BackColor = backColor;
			updnFrameRate.ForeColor = foreColor;
		}

		private void ApplyLabels()
		{
			lblPath.Text	= ZenlaDex.LanguageResources.LR.GetString("LR_PATH") + ":";

			lblFrameRate.Text	= ZenlaDex.LanguageResources.LR.GetString("LR_FRAME_RATE");
			btnBrowse.Text		= ZenlaDex.LanguageResources.LR.GetString("LR_BROWSE_ABBREV") + "...";
			grpSelector.Text	= ZenlaDex.LanguageResources.LR.GetString("LR_FRAME_SIZE");

			rbtn1024x1024.Text	= "1024 x 1024";
			rbtn512x512.Text	= "512 x 512";
			rbtn256x256.Text	= "256 x 256";

		}
		#endregion

		#region Export Methods
 
		/// <summary>
		/// Turns the text box contents into a full .avi path, creates its directory, records the
		/// base directory preference and then exports under a wait cursor. Any exception is logged
		/// and makes the result false.
		/// </summary>
		public override bool Export()
		{
			bool success = true;
			try
			{
 				string path = cboxPath.Text;
				// A path ending in a separator names only a folder, so a timestamped file name in
				// year.month.day.hour.minute.second form is appended.
				if (Path.GetFileName(path).Length == 0)
				{
					// no filename was specified - use datetime
					string timestamp = System.DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss");  
					path = path + "\\export-" + timestamp +  "-.avi";
				}
				// "movie" becomes "movie.avi"; a different extension is kept and .avi is added
				// after it, so "movie.mp4" becomes "movie.mp4.avi".
				if (!Path.HasExtension(path))
				{
					if (Path.GetFileName(path).Length > 0)
					{
						path = path + ".avi";
					}
				}
				else
				{
					// The extension comparison ignores case, so "x.AVI" is kept as it is.
					if (string.Compare(Path.GetExtension(path), ".avi", StringComparison.OrdinalIgnoreCase) != 0)
					{
						if (Path.GetFileName(path).Length > 0)
						{
							path = path + ".avi";
						}
					}
				}

				string exportPath = Path.GetDirectoryName(path);
				// CreateDirectory also creates any missing parent directories.
				if (!Directory.Exists(exportPath))
				{
					Directory.CreateDirectory(exportPath);
				}

				// Save the export path that was used for this export
				int index = string.IsNullOrEmpty(defaultStudyFolder) ? -1 : exportPath.IndexOf(defaultStudyFolder);
				// When the study folder appears after the start of the directory, only the part
				// before it is stored, e.g. C:\AVI\CT Head_77 stores C:\AVI\. Otherwise the whole
				// directory plus a separator is stored.
				if (index > 0)
				{
					exportPath = exportPath.Substring(0, index);
				}
				else
				{
					exportPath = exportPath + "\\";
				}
				// Compare default values against page defaults and update if anything changed.
				if (defaultExportPath != exportPath)
				{
					// The preference is written only when the base differs from the one the dialog
					// started with or last saved.
					UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastAviExportDirectory", exportPath, true);
					defaultExportPath = exportPath;
				}

				int iFrameSize = 256;
				if (rbtn512x512.Checked)
				{
					iFrameSize = 512;
				}
				else if (rbtn1024x1024.Checked)
				{
					iFrameSize = 1024;
				}

				// display the hour-glass
				Cursor.Current = Cursors.WaitCursor;

				// now call the exportSelection method
				int frameRatePerSecond = System.Convert.ToInt32(updnFrameRate.Value);
				// The frame is square, so the chosen size is passed as both width and height.
				SelectionInterface.ExportSelectionToAvi(path, iFrameSize, iFrameSize, frameRatePerSecond);

				// display the normal cursor
				Cursor.Current = Cursors.Arrow;
			}
			catch (System.Exception e)
			{
				// The wait cursor may already be showing when the export throws, so it is reset
				// here too.
				Cursor.Current = Cursors.Arrow;
				ExceptionLogger.LogException(e, "Export: the AVI export failed", true);
				success = false;
			}

			return success;
		}
		#endregion
	}
}
