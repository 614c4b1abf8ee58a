namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;


	using Microsoft.Office.Core;
	using Microsoft.Office.Interop.Word;

	
	using ZenlaDex.TextArea.EmbeddedReporting;
	using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
	using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
	using log4net;

	public partial class WordDocumentPersister
	{
		/// <summary>
		/// Static and unsynchronised, so every document persister in the process writes to this one
		/// logger and to the shared list below.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof (WordDocumentPersister));
		/// <summary>
		/// Gathers paths whose deletion threw. This class only adds to the list and never removes
		/// from it or retries.
		/// </summary>
		private static readonly IList<string> filesToDelete = new List<string>();
		#region Properties

		public static IList<string> FilesToDelete
		{
			get { return WordDocumentPersister.filesToDelete; }
		}
		#endregion
		/// <summary>
		/// Marks the document's attached template as saved, so that saving or closing the document does not
		/// make Word ask to save the template.
		/// </summary>
		public static void EnsureAttachedTemplate(_Document activeDocument)
		{
			Template attachedTemplate = activeDocument.AttachedTemplate as Template;
			if (attachedTemplate != null)
			{
				attachedTemplate.Saved = true;
			}
		}

		/// <summary>
		/// Sets the watermark as washout.
		/// </summary>
		/// <param name="activeDocument">The active document.</param>
		public static void SetWatermarkAsWashout(_Document activeDocument)
		{
			// Does nothing when the watermark setting is off, so pictures keep whatever colour
			// type they already had.
			if (TaskData.Instance.RisParameters.UseWatermark == false)
				return;

			try
			{
				// Only the primary header of the first section is searched. A watermark placed in
				// any other section or header is left alone.
				foreach (Microsoft.Office.Interop.Word.Shape shape in activeDocument.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes)
				{
					// Only mixed-colour pictures are switched, which leaves grayscale or
					// black-and-white pictures as they are.
					if (shape.Type == MsoShapeType.msoPicture &&
						shape.PictureFormat.ColorType == MsoPictureColorType.msoPictureMixed)
					{
						shape.PictureFormat.ColorType = MsoPictureColorType.msoPictureWatermark;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed so that a watermark failure cannot stop the save
				// that calls this.
				log.Error("SetWatermarkAsWashout", ex);
			}
		}

		/// <summary>
		/// Saves the specified document to the indicated file name, then optionally closes the file.
		/// </summary>
		/// <param name="activeDocument">The report to be saved.</param>
		/// <param name="currentFileName">The name of the file to be saved.</param>
		/// <param name="close">Should document be closed after save?</param>
		public static void Save(_Document activeDocument, string currentFileName, bool close)
		{
			// Treats the save as foreground, so the view may be switched to print view.
			Save(activeDocument, currentFileName, close, false);
		}

        /// <summary>
        /// Saves the specified document to the indicated file name, then optionally closes the file.
        /// </summary>
        /// <param name="activeDocument">The report to be saved.</param>
        /// <param name="currentFileName">The name of the file to be saved.</param>
        /// <param name="close">Should document be closed after save?</param>
        /// <param name="forBackgroundReporting">Whether document if for background reporting.</param>
        public static void Save(_Document activeDocument, string currentFileName, bool close, bool forBackgroundReporting)
		{
			ArgumentValidation.ThrowIfNull("activeDocument", activeDocument);
			// Screen updating is turned off here and never turned back on in this method.
			activeDocument.Application.ScreenUpdating = false;
			activeDocument.Activate();
			// The page background is hidden for the save and shown again once the save succeeds.
			// If an exception is thrown first, it stays hidden.
			activeDocument.Background.Fill.Visible = MsoTriState.msoFalse;
			SetWatermarkAsWashout(activeDocument);
            // Print view is forced only for interactive saves and only when the model is not
            // already in print view mode.
            if (!forBackgroundReporting && !EmbeddedReportingContext.Instance.EmbeddedReportingModel.PrintViewMode)
			    activeDocument.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;

			try
			{
				// Runs inside the try, so a template failure is logged, the save is skipped and the
				// failure is passed on to the caller.
				WordDocumentPersister.EnsureAttachedTemplate(activeDocument);
				/* ensure document.Saved is false before we do the save - this is
				 * because a document that may be being generated may raise the
				 * Changed event part way through.  This event marks the 
				 * document as dirty by setting Saved = false, and if 
				 * this occurs after the save (but a the save has already
				 * been done), 
				 * the save will then try to be done again (somehow occurring 
				 * after the close) with the above save call.  This second
				 * save occurs on a closed document
				 */
				activeDocument.Saved = false;
				ReportingComponentResolver.ImpaxSpecific.SaveExistingDocument((Document)activeDocument, false, currentFileName, false);
				// Restores the background hidden before the save. Close then discards changes, so
				// this restore is never saved to the file.
				activeDocument.Background.Fill.Visible = MsoTriState.msoTrue;

				if (close)
				{
					// Missing.Value stands in for the optional COM arguments (original format,
					// route document).
					object missing = System.Reflection.Missing.Value;
					object optionMissing = WdSaveOptions.wdDoNotSaveChanges;
					activeDocument.Close(ref optionMissing, ref missing, ref missing);
				}
			}
			catch (Exception ex)
			{
				// Every failure is logged and passed on, so callers do not go on as if the file
				// was saved or closed.
				log.Error("WordDocumentPersister.Save", ex);
				throw;
			}
		}

		/// <summary>
		/// Deletes the file.
		/// </summary>
		/// <param name="file">The file.</param>
		public static void DeleteFile(string file)
		{
			// A null path is ignored. An empty or invalid path goes on to throw inside the try and
			// ends up in FilesToDelete.
			if (file == null)
				return;

			try
			{
				if (System.IO.File.Exists(file))
					System.IO.File.Delete(file);
			}
			catch (Exception ex)
			{
				// A locked or undeletable file is queued instead of rethrown. The same path can be
				// added more than once.
				FilesToDelete.Add(file);
				log.Error("Failed to delete file " + file, ex);
			}
		}

		/// <summary>
		/// Closes the document without save.
		/// </summary>
		/// <param name="activeDocument">The active document.</param>
		public static void CloseWithoutSave(_Document activeDocument)
		{
			ArgumentValidation.ThrowIfNull("activeDocument", activeDocument);
			try
			{
				// Screen updating is left off afterwards. When the document closes, any unsaved
				// edits are discarded without asking.
				activeDocument.Application.ScreenUpdating = false;
				object missing = System.Reflection.Missing.Value;
				object optionMissing = WdSaveOptions.wdDoNotSaveChanges;
				activeDocument.Close(ref optionMissing, ref missing, ref missing);
			}
			catch (Exception ex)
			{
				log.Error("WordDocumentPersister::CloseWithoutSave", ex);
			}
		}
	}
}
