/*
 * Lets the user assign thumbnails to several destination studies for a segment, reusing the split
 * detail dialog. DestinationStudies must be set before Initialize, which loads the whole list into
 * a segment-specific source control. On Done, the inherited PrepareSplitSegment builds one request
 * per destination. RaiseEvent then checks for images left unassigned, may ask the user whether to
 * go on, and passes the source study and requests to the OnSegmentStudy subscribers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.QC
{
    /// <summary>
    /// <para>
    /// Displays the controls to perform a segment from <see cref="SplitDetailDialog" />.
    /// </para>
    /// </summary>
    public class SegmentDetailDialog : SplitDetailDialog
    {
        #region Event Declarations

        /// <summary>
        /// Delegate containing the information about the SegmentStudy-event of an image viewer.
        /// </summary>
        public delegate void SegmentStudy( object sender, PacsStudy sourceStudy, SegmentSplitStudy[] requests );

        /// <summary>
        /// The RM Segment Study event.
        /// </summary>
        public event SegmentStudy OnSegmentStudy
        {
            // Adds a subscriber without a lock: it combines the handler with the last-read list
            // and retries until the compare-and-swap finds the field unchanged.
            add
            {
                SegmentStudy currentHandler = m_segmentStudyHandlers;
                SegmentStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SegmentStudy nextHandler = (SegmentStudy)Delegate.Combine( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref m_segmentStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
            // Uses the same retry loop as add, removing the handler.
            remove
            {
                SegmentStudy currentHandler = m_segmentStudyHandlers;
                SegmentStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SegmentStudy nextHandler = (SegmentStudy)Delegate.Remove( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref m_segmentStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
        }

        #endregion

        #region Member Variables

        private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.QC.SegmentDetailDialog" );

        /// <summary>
        /// Backing list for OnSegmentStudy; RaiseEvent invokes it only when it is not null.
        /// </summary>
        private SegmentStudy m_segmentStudyHandlers;

        /// <summary>
        /// Becomes the source control's study list in Initialize. The list index of each study is
        /// the selection index that PrepareSplitSegment reads for that destination.
        /// </summary>
        private List<PacsStudy> m_destinationStudies;

        #endregion

        #region Public Properties

        /// <summary>
        /// Sets the destination studies.
        /// </summary>
        public List<PacsStudy> DestinationStudies
        {
            set
            {
                m_destinationStudies = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="SegmentDetailDialog"/>.
        /// </summary>
        public SegmentDetailDialog()
            : base()
        {
            TopMost = true;
        }

        /// <summary>
        /// Initializes the segment study detail.
        /// </summary>
        /// <returns>Always returns <code>true</code>.</returns>
        public override bool Initialize()
        {
            // Replaces the base Initialize. The source control is created and hooked before its
            // studies are set, and the full destination list is used instead of a single
            // destinationStudy.
            CreateSource();
            HookSourceEvent();
            Text = LR.GetString( "LR_SEGMENT" );

            source.SourceStudies = m_destinationStudies;
            source.Initialize();

            HandleNonDisplayableObjects();
            // The form's height is fixed here; SetSourcePanelSize below makes the source panel
            // fill whatever client height remains.
            Height = 300;

            return true;
        }

        protected override void CreateSource()
        {
            source = new SegmentDetailSource {Dock = DockStyle.Fill};
            sourcePanel.Controls.Add( source );
        }

        /// <summary>
        /// Cleans up the segments removing event delegate references.
        /// </summary>
        public override void ShutDown()
        {
            m_segmentStudyHandlers = null;
            base.ShutDown();
        }
        #endregion

        protected override void RaiseEvent()
        {
            // Find out if all images are assigned
            log.Debug( "RaiseEvent(): checking if all images are assigned" );
            long[] unassignedImageRefs = qcSelection.GetSelectedObjectRefs( -1, 0 );
            if ( unassignedImageRefs.Length > 0 )
            {
                // unassigned images - check if user wants to continue
                foreach ( SegmentSplitStudy request in requests )
                {
                    // The question is asked only for a request whose destination is the source
                    // study itself, and once for each such request. Any answer other than Yes
                    // stops the segment without raising the event.
                    if ( request.StudyUID == sourceStudy.GlobalStudyId.StudyUid )
                    {
                        log.Debug( "RaiseEvent(): asking if we're ok to continue without assigning all images" );
                        if ( GenericDialog.Show( this, LR.GetString( "LR_NOT_ALL_IMAGES_SELECTED" ), LR.GetString( "LR_SEGMENT" ),
                            GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Question, true ) != GenericDialog.GenericDialogResult.Yes)
                        {
                            log.Debug( "RaiseEvent(): not going to continue without assigning all images" );
                            return;
                        }
                    }
                }
            }

            // Unlike the base RaiseEvent, this does not call Close.
            if ( m_segmentStudyHandlers != null )
            {
                m_segmentStudyHandlers( this, sourceStudy, requests );
            }
        }

        protected override void doneButton_Click( object sender, EventArgs e )
        {
            log.Debug( "doneButton_Click(): Perform a segment" );

            // On failure, PrepareSplitSegment has already shown its error and reset the cursor.
            if ( !PrepareSplitSegment() )
            {
                return;
            }

            // When the form is shown with ShowDialog, setting DialogResult closes it after this
            // handler returns. The event is raised before that happens.
            DialogResult = DialogResult.OK;
            RaiseEvent();
            Cursor = Cursors.Default;
        }

        protected override void SetSourcePanelSize()
        {
            // The panel takes the full client width less 20 and all the height left after the
            // cancel button and a 40-pixel margin, instead of the base six-line height.
            sourcePanel.Size = new Size( ClientSize.Width - 20, ClientSize.Height - cancelButton.Height - 40 );
        }
    }
}
