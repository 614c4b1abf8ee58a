/*
 * Specialises the QC dialog for splitting a study. It supplies a split destination that can create
 * a new study and labels the QC button "Split". On click it raises OnSplit with the source's
 * current study, the study selected in the results, and whether that target is the study created
 * in this dialog.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.QC
{
	public class QcSplitDialog : QcDialog
	{
		public delegate void Split(object sender, PacsStudy sourceStudy, PacsStudy destinationStudy, bool newStudy);

		public event Split OnSplit;

		/// <summary>
		/// Both fields are set together when the destination creates a new study.
		/// </summary>
		private bool splitNewStudy;
		private PacsStudy createdStudy;
		public QcSplitDialog()
		{
			Text = LR.GetString("LR_SPLIT");

		}

		protected override void CreateDestination()
		{
			// The new-study handler is hooked here because base Initialize calls CreateDestination
			// before it configures the destination.
			destination = new QcSplitStudyDestination();

			destination.OnCreateNewStudy += new QcStudyDestination.CreateNewStudy(destination_OnCreateNewStudy);
		}

		public override bool Initialize()
		{
			// qcButton only exists after base.Initialize, so its text and size are set afterwards.
			if (!base.Initialize())
				return false;
			qcButton.Text = LR.GetString("LR_SPLIT");
			GuiUtilities.SizeButton(this, qcButton);
			return true;
		}

		public override void ShutDown()
		{
			// Subscribers are cleared before base.ShutDown disposes the children.
			OnSplit = null;
			base.ShutDown();
		}

		protected override void qcButton_Click(object sender, System.EventArgs e)
		{
			if (OnSplit != null)
			{
				PacsStudy sourceStudy = source.CurrentStudy;
				PacsStudy destinationStudy = results.SelectedStudy;
				// Both a current source study and a selected result are required; without them the
				// split is logged and not raised.
				if (sourceStudy == null || destinationStudy == null)
				{
					string msg = "qcButton_Click(): source or destination study is null";
					log.Error(msg);
					Cursor = Cursors.Default;
					return;
				}

				Cursor = Cursors.WaitCursor;
                log.Debug("qcButton_Click(): splitting study with uid: " + sourceStudy.GlobalStudyId.StudyUid +
                          " to uid: " + destinationStudy.GlobalStudyId.StudyUid);
				OnSplit(this, sourceStudy, destinationStudy, splitNewStudy && destinationStudy == createdStudy);
				Cursor = Cursors.Default;
			}
		}

		private void destination_OnCreateNewStudy(object sender, PacsStudy study)
		{
			// Once a new study is created this flag stays true for later splits in the same
			// dialog; a split counts as new only when the created study is the selected one.
			splitNewStudy = true;
			createdStudy = study;
			// The created study is added to the results so it can be selected as the split target.
			results.NewStudy(study);
		}

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QcSplitDialog));
	} // class QcSplitDialog
} // namespace ZenlaDex.QC
