/*
 * Builds a dialog panel where the user picks image scaling, JPEG quality and a target folder, then
 * writes the selected images as JPEG files. The constructor creates the controls from the model's
 * image sizes, stacks them vertically, and fills the path box from the saved export folder plus a
 * per-study subfolder. Browse and Export both use the shared defaultStudyFolder, so the study
 * subfolder is kept when the user picks another parent folder and stripped again when the parent
 * is remembered. Export chooses between the key-image and selection exports based on the model's
 * key object reference.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.JPEGDlg
{
	/// <summary>
	/// Export option dialog for saving the current selection (or the key images of a key object)
	/// as JPEG files in a folder, at a chosen size and quality.
	/// </summary>
	public class JPEGDlgView : ExportOptionDlg
	{
		/// <summary>
		/// Read from the application configuration when the instance is created, before the
		/// constructor body runs, so the font below can be chosen for the screen that shows the
		/// list.
		/// </summary>
		int screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		private const int iSpacing	= 10;
		private const int iPathWidth= 280;
		private const int iUpDownWidth = 60;

		/// <summary>
		/// Supplies the image size range, the selection description XML and the key object
		/// reference; it must be set before CreateAllControls, which reads it.
		/// </summary>
		private JPEGDlgModel Model;
		/// <summary>
		/// Stays empty until SetInitialPath finds a study with a reference; while empty, Browse
		/// keeps the chosen folder as is and Export treats the whole path as the parent.
		/// </summary>
		private string defaultStudyFolder = string.Empty;
		/// <summary>
		/// The parent folder last stored in preferences; Export compares against it so the
		/// preference is written only when the folder changes.
		/// </summary>
		private string defaultExportPath;

		private System.Windows.Forms.Label lblImageSize;
		private System.Windows.Forms.Label lblScaling;
		private System.Windows.Forms.NumericUpDown updnScaling;
		private System.Windows.Forms.Label lblQuality;
		private System.Windows.Forms.NumericUpDown updnQuality;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox cboxPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.ComponentModel.Container components = null;

		public JPEGDlgView(JPEGDlgModel model)
		{
			this.Font = GuiFonts.NormalRegular(screenIndex);
			Model = model;
			components = new System.ComponentModel.Container();
			// The controls must exist before layout and before SetInitialPath writes to the path
			// box.
			CreateAllControls();

			this.SuspendLayout();
			LayoutAllControls();
			this.ResumeLayout(true);

			btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			Name = "JPEGDlgView";

			SetInitialPath();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void CreateAllControls()
		{
			lblImageSize = new Label();
			lblScaling = new Label();
			updnScaling = new NumericUpDown();
			lblQuality = new Label();
			updnQuality = new NumericUpDown();
			lblPath = new Label();
			cboxPath = new TextBox();
			btnBrowse = new Button();

			Controls.Add(lblImageSize);
			Controls.Add(lblScaling);
			Controls.Add(updnScaling);
			Controls.Add(lblQuality);
			Controls.Add(updnQuality);
			Controls.Add(lblPath);
			Controls.Add(cboxPath);
			Controls.Add(btnBrowse);

			Size minSize, maxSize;
			Model.GetMinMaxImageSize(out minSize, out maxSize);
			// Shows one size when all images match, otherwise a range such as "512 x 512 - 1024 x
			// 1024".
			lblImageSize.Text = LR.GetString("LR_IMAGE_SIZE") + ": " + (minSize == maxSize ?
				minSize.Width + " x " + minSize.Height :
				minSize.Width + " x " + minSize.Height + " - " + maxSize.Width + " x " + maxSize.Height);
			lblScaling.Text = LR.GetString("LR_SCALING") + " (%)";
			lblQuality.Text = LR.GetString("LR_QUALITY") + " (%)";
			lblPath.Text = LR.GetString("LR_PATH") + ":";
			btnBrowse.Text = LR.GetString("LR_BROWSE_ABBREV") + "...";

			// Both values are percentages limited to 10 to 100; scaling starts at full size and
			// quality at 90.
			updnScaling.Minimum = 10;
			updnScaling.Maximum = 100;
			updnScaling.Value = 100;
			updnScaling.Increment = 10;
			updnQuality.Minimum = 10;
			updnQuality.Maximum = 100;
			updnQuality.Value = 90;
			updnQuality.Increment = 5;

			Color backColor = Color.FromArgb(51, 51, 51);
			Color foreColor = Color.FromArgb(204, 204, 204);
			cboxPath.BackColor = updnScaling.BackColor = updnQuality.BackColor = backColor;
			cboxPath.ForeColor = updnScaling.ForeColor = updnQuality.ForeColor = foreColor;
		}

		private void LayoutAllControls()
		{
			lblImageSize.AutoSize = lblScaling.AutoSize = lblQuality.AutoSize = lblPath.AutoSize = true;
			btnBrowse.AutoSize = true;

			// pt walks down the panel; each row moves it by that row's height plus spacing, with
			// double spacing after the size and quality rows.
			Point pt = new Point(iSpacing, iSpacing);
			lblImageSize.Location = pt;
			pt.Offset(0, lblImageSize.PreferredHeight + 2 * iSpacing);

			lblScaling.Location = pt;
			// The up-down boxes sit in a column 150 pixels right of the left margin, level with
			// their labels.
			updnScaling.Location = new Point(iSpacing + 150, pt.Y);
			updnScaling.Width = iUpDownWidth;
			pt.Offset(0, updnScaling.Height + iSpacing);

			lblQuality.Location = pt;
			updnQuality.Location = new Point(iSpacing + 150, pt.Y);
			updnQuality.Width = iUpDownWidth;
			pt.Offset(0, updnQuality.Height + 2 * iSpacing);

			lblPath.Location = pt;
			pt.Offset(0, lblPath.PreferredHeight + iSpacing);

			cboxPath.Location = pt;
			cboxPath.Width = iPathWidth;
			btnBrowse.Location = new Point(cboxPath.Right + iSpacing, pt.Y);

			// With the 280-wide path box the width is 280 + 30 plus the button's preferred width,
			// leaving one spacing on each side and one between box and button.
			this.Width	= iPathWidth + iSpacing * 3 + btnBrowse.PreferredSize.Width;
			this.Height	= btnBrowse.Top + btnBrowse.PreferredSize.Height + iSpacing * 2;
		}

		/// <summary>
		/// The folder is the last one used (user preference) or "JPEG" under the startup path,
		/// with a folder per study named after its description and reference.
		/// </summary>
		private void SetInitialPath()
		{
			defaultExportPath = Path.Combine(Application.StartupPath, "JPEG\\");
			XmlNode exportPath = UserPreferences.Get("zenlaDex-PreferencesImpaxExportDialogSticky", "LastJpegExportDirectory", true);
			if (exportPath != null)
			{
				defaultExportPath = exportPath.InnerText;
			}

			string path = defaultExportPath;
			XmlNode studyNode = Model.XmlDescription.SelectSingleNode("IMAGE_SELECTION_DESCRIPTION/STUDY");
			if (studyNode != null && studyNode.Attributes["gsid_study_ref"] != null)
			{
				string studyDescription = LR.GetString("LR_STUDY");
				if (studyNode.Attributes["study_description"] != null)
				{
					studyDescription = studyNode.Attributes["study_description"].Value;
				}
				// The folder name joins the cleaned description and the study reference with an
				// underscore; without a description the localized word for study is used.
				defaultStudyFolder = ReplaceInvalidFolderSymbols(studyDescription) + "_" + studyNode.Attributes["gsid_study_ref"].Value;
				path = Path.Combine(defaultExportPath, defaultStudyFolder);
			}
			cboxPath.Text = path;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.SelectedPath = cboxPath.Text;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Path.Combine returns the chosen folder unchanged when defaultStudyFolder is
					// empty.
					cboxPath.Text = Path.Combine(dlg.SelectedPath, defaultStudyFolder);
				}
			}
		}

		/// <summary>
		/// Writes the images into the folder in the path box; with a key object the key images
		/// are written. Returns false when the export throws.
		/// </summary>
		public override bool Export()
		{
			bool success = true;
			try
			{
				string exportPath = cboxPath.Text;
				if (!Directory.Exists(exportPath))
				{
					Directory.CreateDirectory(exportPath);
				}

				// Remember the folder above the study folder for the next export.
				string parentPath = exportPath;
				// The parent is cut just before the first occurrence of the study folder name: for
				// "C:\Exports\Chest_12" and folder "Chest_12" the index is 11 and the parent is
				// "C:\Exports\". An index of 0, or no match, keeps the whole path.
				int index = defaultStudyFolder.Length == 0 ? -1 : exportPath.IndexOf(defaultStudyFolder);
				if (index > 0)
				{
					parentPath = exportPath.Substring(0, index);
				}
				if (defaultExportPath != parentPath)
				{
					UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastJpegExportDirectory", parentPath, true);
					defaultExportPath = parentPath;
				}

				ImageCodecInfo jpegEncoder = null;
				// The loop does not stop at the first match, so the last JPEG encoder listed is
				// the one used.
				foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
				{
					if (codec.FormatID == ImageFormat.Jpeg.Guid)
					{
						jpegEncoder = codec;
					}
				}
				EncoderParameters encoderParams = new EncoderParameters(1);
				// The quality from the box is passed to the encoder as its quality parameter,
				// converted to a long.
				encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, System.Convert.ToInt64(updnQuality.Value));
				int scaling = System.Convert.ToInt32(updnScaling.Value);

				Cursor.Current = Cursors.WaitCursor;
				// The key-image export is used only with a positive key object reference and a
				// Gsid; otherwise the current selection is exported.
				if (Model.KeyObjectRef > 0 && Model.Gsid != null)
				{
					SelectionInterface.ExportKeyImageToJpeg(Model.Gsid, Model.KeyObjectRef, exportPath, scaling, jpegEncoder, encoderParams);
				}
				else
				{
					SelectionInterface.ExportSelectionToJpeg(exportPath, scaling, jpegEncoder, encoderParams);
				}
				Cursor.Current = Cursors.Arrow;
			}
			catch (System.Exception e)
			{
				// The cursor is reset here too, because the exception skips the reset in the try
				// block.
				Cursor.Current = Cursors.Arrow;
				ExceptionLogger.LogException(e, "Export: the JPEG export failed", true);
				success = false;
			}
			return success;
		}
	}
}
