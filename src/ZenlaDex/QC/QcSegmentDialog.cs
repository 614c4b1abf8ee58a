/*
 * Specialises the QC dialog to segment one source study into one or more destination studies. The
 * base factory overrides swap in segment-specific destination and results controls, and the window
 * and action button are relabelled. On a button click, the current source study and the studies
 * selected in the results list go to the OnSegment subscribers. Subscribers are held in a private
 * delegate field that ShutDown clears.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using log4net;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.QC
{
    /// <summary>
    /// <para>
    /// Displays the controls to perform a segment from <see cref="QcDialog" />.
    /// </para>
    /// </summary>
    public class QcSegmentDialog : QcDialog
    {
        #region Event Declarations

        /// <summary>
        /// Delegate containing the information about the RmEventType.Segment-event of an image viewer.
        /// </summary>
        public delegate void Segment( object sender, PacsStudy sourceStudy, List<PacsStudy> destinationStudies );

        /// <summary>
        /// The RM Segment event.
        /// </summary>
        public event Segment OnSegment
        {
            // Adds a subscriber without a lock. It combines the new handler with the list it last
            // read and stores the result only if the field still holds that list; if another
            // thread changed it in between, the loop retries with the newer list.
            add
            {
                Segment currentHandler = m_segmentHandlers;
                Segment previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    Segment nextHandler = (Segment)Delegate.Combine( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref m_segmentHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
            // Uses the same compare-and-swap retry loop as add, but removes the handler instead.
            remove
            {
                Segment currentHandler = m_segmentHandlers;
                Segment previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    Segment nextHandler = (Segment)Delegate.Remove( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref m_segmentHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
        }

        #endregion

        #region Member Variables

        private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.QC.QcSegmentDialog" );
        /// <summary>
        /// Backing list for OnSegment; while it is null, a button click does nothing.
        /// </summary>
        private Segment m_segmentHandlers;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="QcSegmentDialog"/>.
        /// </summary>
        public QcSegmentDialog()
            : base()
        {
            base.Text = LR.GetString( "LR_SEGMENT" );
        }

        #endregion

        protected override void CreateDestination()
        {
            destination = new QcSegmentStudyDestination();
        }

        protected override void CreateResults()
        {
            // qcButton_Click casts results to QcSegmentSearchResults, so this override must keep
            // creating that type.
            results = new QcSegmentSearchResults();
        }

        /// <summary>
        /// Initializes the segment study based on the controllers initialization and the text changes.
        /// </summary>
        /// <returns>Always returns <code>true</code>.</returns>
        public override bool Initialize()
        {
            // Base initialisation runs first. Only then is the button caption replaced and the
            // button resized to fit the new text.
            base.Initialize();

            qcButton.Text = LR.GetString( "LR_SEGMENT" );
            GuiUtilities.SizeButton( this, qcButton );
            return true;
        }

        #region ShutDown event

        /// <summary>
        /// Cleans up the segments removing event delegate references.
        /// </summary>
        public override void ShutDown()
        {
            // Dropping the handler list releases references to subscribers before the base
            // shutdown runs.
            m_segmentHandlers = null;
            base.ShutDown();
        }
        #endregion

        #region Event Handlers

        protected override void qcButton_Click( object sender, EventArgs e )
        {
            if ( m_segmentHandlers != null )
            {
                PacsStudy sourceStudy = source.CurrentStudy;
                List<PacsStudy> destinationStudies = ( (QcSegmentSearchResults)results ).SelectedStudies;

                // Segmenting needs a current source study and at least one selected destination.
                // Otherwise the error is logged, the cursor is reset and no event is raised.
                if ( sourceStudy == null || destinationStudies == null || destinationStudies.Count == 0 )
                {
                    string msg = "qcButton_Click(): source or destination study is null";
                    log.Error( msg );
                    Cursor = Cursors.Default;
                    return;
                }

                Cursor = Cursors.WaitCursor;

                log.Debug( "qcButton_Click(): splitting study with uid: " + sourceStudy.GlobalStudyId.StudyUid + " to " + destinationStudies.Count + " studies" );

                // The wait cursor set above is left in place when the handlers return.
                m_segmentHandlers( this, sourceStudy, destinationStudies );
            }
        }

        #endregion
    }
}
