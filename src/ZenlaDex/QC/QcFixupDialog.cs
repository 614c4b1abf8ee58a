/*
 * A QC dialog that moves a source study onto a destination study the user picks from the search
 * results. Subscribers to OnFixup do the work. A button click reads the source's current study and
 * the selected result, raises OnFixup with a ref success flag, and removes the source study only
 * when a handler sets that flag. The dialog closes once no source studies remain. ShutDown
 * disposes the destination made in CreateDestination before the base shutdown runs, then drops all
 * subscribers.
 */
using System;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Enterprise;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.QC
{
    public class QcFixupDialog : QcDialog
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QcFixupDialog));

        /// <summary>
        /// Handlers report their outcome through success. The caller starts it at false, so the
        /// flag stays false unless some handler sets it to true.
        /// </summary>
        public delegate void Fixup(Object sender, PacsStudy sourceStudy, PacsStudy destinationStudy, ref Boolean success);
        public event Fixup OnFixup;

        public QcFixupDialog()
        {
            this.Text = LR.GetString("LR_FIXUP");
        }

        public override Boolean Initialize()
        {
            base.Initialize();

            this.qcButton.Text = LR.GetString("LR_FIXUP");
            GuiUtilities.SizeButton(this, this.qcButton);

            return true;
        }

        public override void ShutDown()
        {
            // The destination is shut down and disposed here, before base.ShutDown. Nulling it
            // makes a second ShutDown skip this block.
            if(this.destination != null)
            {
                this.destination.ShutDown();
                this.destination.Dispose();
                this.destination = null;
            }

            base.ShutDown();

            this.OnFixup = null;
        }

        protected override void CreateDestination()
        {
            this.destination = new QcFixupStudyDestination();
        }

        protected override  void qcButton_Click(Object sender, EventArgs e)
        {
            // With no subscribers, a click does nothing.
            if(this.OnFixup != null)
            {
                PacsStudy source      = this.source.CurrentStudy;
                PacsStudy destination = this.results.SelectedStudy;

                // Both studies are required. The method returns before the wait cursor is set, so
                // the cursor is not left busy.
                if((source == null)||
                   (destination == null))
                {
                    log.Debug("qcButton_Click(): source or destination is null");
                    return;
                }
                this.Cursor = Cursors.WaitCursor;
                log.Debug("qcButton_Click(): fixing up study with uid: "+source.GlobalStudyId.StudyUid+" to uid: "+destination.GlobalStudyId.StudyUid);

                Boolean success = false;

                this.OnFixup(this, source, destination, ref success);

                // On failure the source study stays in the list so it can be tried again.
                if(success)
                {
                    this.source.RemoveStudy(source);
                }

                this.Cursor = Cursors.Default;

                // The dialog closes after the last source study has been fixed up.
                if (this.source.SourceStudies.Count == 0)
                {
                    this.Close();
                }
            }
        }
    }
}
