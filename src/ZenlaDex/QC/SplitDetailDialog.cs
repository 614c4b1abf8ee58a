/*
 * Lets the user assign thumbnails of a source study to destination studies and then raises a split
 * request. The caller sets the selection service, the studies, any non-displayable objects and the
 * flags, then calls Initialize, which builds and hooks the source control. Choosing a row there
 * moves the current marker, which drives both the thumbnail selection and the non-displayable
 * objects control. On Done, PrepareSplitSegment gathers the object refs per destination, the click
 * handler validates them, and RaiseEvent sends them to OnSplitStudy, or to OnSplitNewStudy when
 * creating a study, then closes the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;

namespace ZenlaDex.QC
{
    /// <summary>
    /// The <c>SplitDetailDialog</c> presents the user with all the necessary controls to perform specify a split.
    /// <para>
    /// The user is presented with a list of selectable thumbnails for every segment that is going to receive a
    /// split. The user can then select any number of thumbnails as part of a split to that segment, using
    /// one of the available fit paste methods.
    /// </para>
    /// </summary>
    public class SplitDetailDialog : BaseFormView
    {
        #region Event Declarations

        /// <summary>
        /// Delegate containing the information about the OpenItemsEvent-event of an image viewer.
        /// </summary>
        public delegate void OpenItemsEvent( object sender, ArrayList workList );

        /// <summary>
        /// Delegate containing the information about the SplitStudy-event of an image viewer.
        /// </summary>
        public delegate void SplitStudy( object sender, PacsStudy sourceStudy, SegmentSplitStudy[] requests );

        /// <summary>
        /// Delegate containing the information about the SplitNewStudy-event of an image viewer.
        /// </summary>
        public delegate void SplitNewStudy( object sender, PacsStudy sourceStudy, long[] objectRefs );

        /// <summary>
        /// Occurs when images must be opened for viewing
        /// </summary>
        public event OpenItemsEvent openItemsEvent
        {
            // Adds a subscriber without a lock. It combines the handler with the list it last read
            // and swaps the result in only if the field still holds that list; otherwise it
            // retries with the newer list. The other two events use the same pattern.
            add
            {
                OpenItemsEvent currentHandler = openItemsEventHandlers;
                OpenItemsEvent previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    OpenItemsEvent nextHandler = (OpenItemsEvent)Delegate.Combine( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref openItemsEventHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
            // Uses the same compare-and-swap loop as add, removing the handler.
            remove
            {
                OpenItemsEvent currentHandler = openItemsEventHandlers;
                OpenItemsEvent previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    OpenItemsEvent nextHandler = (OpenItemsEvent)Delegate.Remove( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref openItemsEventHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
        }

        /// <summary>
        /// The RM Split Study event.
        /// </summary>
        public event SplitStudy OnSplitStudy
        {
            add
            {
                SplitStudy currentHandler = splitStudyHandlers;
                SplitStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SplitStudy nextHandler = (SplitStudy)Delegate.Combine( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref splitStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
            // Uses the same retry loop, removing the handler.
            remove
            {
                SplitStudy currentHandler = splitStudyHandlers;
                SplitStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SplitStudy nextHandler = (SplitStudy)Delegate.Remove( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref splitStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
        }

        /// <summary>
        /// The RM Split New Study event.
        /// </summary>
        public event SplitNewStudy OnSplitNewStudy
        {
            add
            {
                SplitNewStudy currentHandler = splitNewStudyHandlers;
                SplitNewStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SplitNewStudy nextHandler = (SplitNewStudy)Delegate.Combine( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref splitNewStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
            // Uses the same retry loop, removing the handler.
            remove
            {
                SplitNewStudy currentHandler = splitNewStudyHandlers;
                SplitNewStudy previousHandler;

                do
                {
                    previousHandler = currentHandler;

                    SplitNewStudy nextHandler = (SplitNewStudy)Delegate.Remove( previousHandler, value );
                    currentHandler = Interlocked.CompareExchange( ref splitNewStudyHandlers, nextHandler, previousHandler );
                } while ( currentHandler != previousHandler );
            }
        }

        #endregion

        #region Member Variables

        private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.QC.SplitDetailDialog" );

        /// <summary>
        /// Backing lists for the three events. Null means no subscribers, and every raise site
        /// checks for that before invoking.
        /// </summary>
        private OpenItemsEvent openItemsEventHandlers;
        private SplitStudy splitStudyHandlers;
        private SplitNewStudy splitNewStudyHandlers;

        /// <summary>
        /// The selection available to this study segmented.
        /// </summary>
        protected IQCSelection qcSelection;
        /// <summary>
        /// Shown above the source panel only while showStatusWarning is true; the layout handler
        /// positions it and switches its visibility.
        /// </summary>
        private readonly Label statusWarningLabel;
        /// <summary>
        /// The source panel.
        /// </summary>
        protected Panel sourcePanel;

        /// <summary>
        /// The source controller.
        /// </summary>
        protected SplitDetailSource source;

        private readonly Button doneButton;
        /// <summary>
        /// The cancel button.
        /// </summary>
        protected Button cancelButton;

        /// <summary>
        /// The source study (the one containing the images that are to be split)
        /// </summary>
        protected PacsStudy sourceStudy;

        /// <summary>
        /// The destination study.
        /// </summary>
        protected PacsStudy destinationStudy;

        /// <summary>
        /// The requests.
        /// </summary>
        protected SegmentSplitStudy[] requests;

        /// <summary>
        /// The current marker.
        /// </summary>
        protected int currentMarker;
        /// <summary>
        /// When true, PrepareSplitSegment builds no requests and the check against splitting into
        /// the source study is skipped. RaiseEvent then sends objectRefs to OnSplitNewStudy instead
        /// of sending requests to OnSplitStudy.
        /// </summary>
        private bool creatingStudy;

        /// <summary>
        /// The object refs.
        /// </summary>
        protected long[] objectRefs;
        /// <summary>
        /// Shown in nonDisplayableObjectsControl only when it holds at least one element; see
        /// HandleNonDisplayableObjects.
        /// </summary>
        private NonDisplayableObjectElement[] nonDisplayableObjects;

        /// <summary>
        /// The non displayable objects control.
        /// </summary>
        protected NonDisplayableObjectsControl nonDisplayableObjectsControl;
        private Container components;
        /// <summary>
        /// Read in Initialize and on every layout pass, so a change takes effect at the next
        /// layout.
        /// </summary>
        private bool showStatusWarning;

        #endregion

        #region Public properties

        /// <summary>
        /// Sets the image selector.
        /// </summary>
        /// <value>The image selector.</value>
        public IQCSelection QcSelection
        {
            // Required on Done, where PrepareSplitSegment reads the selected refs through it. If
            // it is null, UpdateQcSelection only logs an error and skips the selection.
            set
            {
                qcSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the source study to split from.
        /// </summary>
        public PacsStudy SourceStudy
        {
            get
            {
                return sourceStudy;
            }
            set
            {
                sourceStudy = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination study to split to.
        /// </summary>
        public PacsStudy DestinationStudy
        {
            get
            {
                return destinationStudy;
            }
            set
            {
                destinationStudy = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the splitter is creating a new study.
        /// </summary>
        public bool CreatingStudy
        {
            get
            {
                return creatingStudy;
            }
            set
            {
                creatingStudy = value;
            }
        }

        /// <summary>
        /// The list of non displayable objects.
        /// </summary>
        public NonDisplayableObjectElement[] NonDisplayableObjects
        {
            get
            {
                return nonDisplayableObjects;
            }
            set
            {
                nonDisplayableObjects = value;
            }
        }

        /// <summary>
        /// Set to true to show a "Warning, this study has been verified" warning
        /// </summary>
        public bool ShowStatusWarning
        {
            get => showStatusWarning;
            set => showStatusWarning = value;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="SplitDetailDialog"/>.
        /// </summary>
        public SplitDetailDialog()
        {
            // The size, caption and position set by InitializeComponent are then overridden by the
            // settings that follow.
            InitializeComponent();
            this.BackColor = GuiColors.WorklistLightBackground;
            this.Size = new Size( 800, 600 );
            this.Icon = ImpaxGraphics.GetIcon( "ICON_Application.ico" );
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.TopMost = true;
            this.Font = GuiFonts.NormalRegular( this );
            statusWarningLabel = new Label {
                AutoSize = true,
                Text = LR.GetString( "LR_STATUS_WARNING" ),
                ForeColor = GuiColors.QcLabelUnverifiedStudyColor
            };
            this.Controls.Add( statusWarningLabel );
            // The layout handler sizes and places this panel; CreateSource puts the source control
            // inside it.
            sourcePanel = new Panel();

            doneButton = new Button {Name = "doneButton", Text = LR.GetString( "LR_DONE_HEADING" ), ForeColor = GuiColors.ButtonForeColor, BackColor = GuiColors.ButtonBackColor};
            doneButton.Click += doneButton_Click;
            GuiUtilities.SizeButton( this, doneButton );

            cancelButton = new Button {ForeColor = GuiColors.ButtonForeColor, BackColor = GuiColors.ButtonBackColor, Text = LR.GetString( "LR_CANCEL" )};
            cancelButton.Click += cancelButton_Click;
            GuiUtilities.SizeButton( this, cancelButton );

            nonDisplayableObjectsControl = new NonDisplayableObjectsControl();

            Controls.Add( sourcePanel );
            Controls.Add( nonDisplayableObjectsControl );
            Controls.Add( doneButton );
            Controls.Add( cancelButton );

            // All placement happens in this handler, so the controls above are created without
            // locations.
            Layout += SplitDetailDialog_Layout;
        }

        /// <summary>
        /// Create the source controller
        /// </summary>
        protected virtual void CreateSource()
        {
            // Docked to fill the panel, so its size follows SetSourcePanelSize.
            source = new SplitDetailSource {Dock = DockStyle.Fill};
            sourcePanel.Controls.Add( source );
        }

        /// <summary>
        /// Initializes the study segment source.
        /// </summary>
        /// <returns>Always returns <code>true</code>.</returns>
        public override bool Initialize()
        {
            // The source control is created and its study-change event hooked before its studies
            // are loaded and it is initialised.
            CreateSource();
            HookSourceEvent();
            this.Text = LR.GetString( "LR_SPLIT" );

            // A split has one destination, so the source gets only destinationStudy;
            // PrepareSplitSegment then reads only selection index 0.
            List<PacsStudy> studies = new List<PacsStudy>();
            studies.Add( destinationStudy );
            source.SourceStudies = studies;
            source.Initialize();

            HandleNonDisplayableObjects();
            statusWarningLabel.Visible = showStatusWarning;
            return true;
        }

        protected virtual void HandleNonDisplayableObjects()
        {
            // A null or empty array hides the control, and the layout handler then places the
            // buttons directly under the source panel.
            if ( nonDisplayableObjects != null && nonDisplayableObjects.Length > 0 )
            {
                nonDisplayableObjectsControl.NonDisplayableObjects = nonDisplayableObjects;
                nonDisplayableObjectsControl.Initialize();
                nonDisplayableObjectsControl.Visible = true;
            }
            else
            {
                nonDisplayableObjectsControl.Visible = false;
            }
        }

        /// <summary>
        /// Hook the source controller events
        /// </summary>
        protected virtual void HookSourceEvent()
        {
            source.OnCurrentStudyChanged += source_OnCurrentStudyChanged;
        }

        /// <summary>
        /// Releases the resources used by the user control.
        /// </summary>
        public override void ShutDown()
        {
            // Drops the handler references and shuts the non-displayable objects control down.
            openItemsEventHandlers = null;
            splitStudyHandlers = null;
            if ( nonDisplayableObjectsControl != null )
            {
                nonDisplayableObjectsControl.ShutDown();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null ) {components.Dispose();}
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.Size = new Size( 300,300 );
            this.Text = "SplitDetailDialog";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        #endregion

        #region Panel movement and resizing

        private void SplitDetailDialog_Layout( object sender, LayoutEventArgs e )
        {
            SuspendLayout();
            // With the warning shown, the source panel starts 2 pixels below the label; otherwise
            // it starts at the 10-pixel margin.
            if ( showStatusWarning )
            {
                statusWarningLabel.Visible = true;
                statusWarningLabel.Location = new Point( 10, 10 );
                sourcePanel.Location = new Point( 10, statusWarningLabel.Bottom + 2 );
            }
            else
            {
                statusWarningLabel.Visible = false;
                sourcePanel.Location = new Point( 10, 10 );
            }

            // Sizing comes after the panel's location is set, because everything below is placed
            // from sourcePanel.Bottom.
            SetSourcePanelSize();

            int cancelButtonTop;
            if ( nonDisplayableObjectsControl.Visible )
            {
                nonDisplayableObjectsControl.Location = new Point( 10, sourcePanel.Bottom + 10 );
                // Ten text lines of the panel font tall, measured from a two-letter sample; the
                // buttons then go 10 pixels below this control instead of below the panel.
                using ( Graphics g = CreateGraphics() )
                {
                    nonDisplayableObjectsControl.Size = new Size( sourcePanel.Width, Convert.ToInt32( g.MeasureString( "Aq", sourcePanel.Font ).Height * 10 ) );
                }
                cancelButtonTop = nonDisplayableObjectsControl.Bottom + 10;
            }
            else
            {
                cancelButtonTop = sourcePanel.Bottom + 10;
            }

            // The buttons are right-aligned with the panel, with Done 5 pixels left of Cancel, and
            // the form height is then fitted to 40 pixels below them.
            cancelButton.Location = new Point( sourcePanel.Right - cancelButton.Width, cancelButtonTop );
            doneButton.Location = new Point( cancelButton.Left - doneButton.Width - 5, cancelButton.Top );
            this.Height = doneButton.Bottom + 40;

            ResumeLayout();
        }

        protected virtual void SetSourcePanelSize()
        {
            using ( Graphics g = CreateGraphics() )
            {
                // Six text lines of the panel font tall, measured the same way as the
                // non-displayable control. Subclasses override this method to use a different
                // height.
                sourcePanel.Size = new Size( ClientSize.Width - 20, Convert.ToInt32( g.MeasureString( "Aq", sourcePanel.Font ).Height * 6 ) );
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Validates the selection and raises the split event.
        /// <para>
        /// Splitting all images of the source study, or splitting into the source study itself,
        /// is refused with an error message.
        /// </para>
        /// </summary>
        protected virtual void doneButton_Click( object sender, EventArgs e )
        {
            log.Debug( "doneButton_Click(): Perform a split" );

            if ( !PrepareSplitSegment() )
            {
                return;
            }

            // Example: if study.num_images is 10, selecting 10 or more refs is refused. objectRefs
            // holds the last destination's refs after PrepareSplitSegment, and a split has only
            // one destination.
            int numImages = Convert.ToInt32( sourceStudy.ColumnData["study.num_images"] );

            if ( objectRefs.Length >= numImages )
            {
                log.Error( "doneButton_Click(): all images selected" );
                GenericDialog.Show( this, LR.GetString( "LR_CANT_SPLIT_ALL_IMAGES" ), LR.GetString( "LR_ERROR" ), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error, true );
                Cursor = Cursors.Default;
                return;
            }

            // check that we are not splitting to ourself

            if ( !creatingStudy )
            {
                // Only the first request is compared, and for a split it is the only one. When a
                // study is being created the requests array holds only nulls, which is why this
                // check sits inside the creatingStudy test.
                if ( requests[0].StudyUID == sourceStudy.GlobalStudyId.StudyUid )
                {
                    log.Error( "doneButton_Click(): splitting into the same study - can't do this" );
                    GenericDialog.Show( this, LR.GetString( "LR_CANT_SEGMENT_TO_EXISTING" ), LR.GetString( "LR_ERROR" ), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error, true );
                    Cursor = Cursors.Default;
                    return;
                }
            }

            // When the form is shown modally, setting DialogResult closes it; RaiseEvent also
            // calls Close once the subscribers have run.
            DialogResult = DialogResult.OK;
            RaiseEvent();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Prepares the segment of the study.
        /// </summary>
        /// <returns><code>True</code> if the study could be prepared<br/>
        /// <code>False</code> if no object references could be gotten from the results viewer.</returns>
        protected bool PrepareSplitSegment()
        {
            // The wait cursor stays set on success and callers reset it after raising the event;
            // every failure path below resets it first.
            Cursor = Cursors.WaitCursor;

            int sourceCount = source.SourceStudies.Count;
            // One slot per source study, filled only when not creating a study;
            // studiesToBeSegmented is the next free slot.
            requests = new SegmentSplitStudy[sourceCount];

            int studiesToBeSegmented = 0;
            for ( int i = 0; i < sourceCount; i++ )
            {
                // destinationStudy and objectRefs are fields overwritten on each pass, so after
                // the loop they hold the last study's values. RaiseEvent and the Done check read
                // those values.
                destinationStudy = source.SourceStudies[i];
                // Selection index i pairs with non-displayable marker i + 1, the same offset that
                // UpdateQcSelection uses for the control's CurrentMarker.
                objectRefs = qcSelection.GetSelectedObjectRefs( i, 1 );

                // add "non displayable" objects
                long[] nonDisplayableObjectRefs = nonDisplayableObjectsControl.GetObjects( i + 1 );
                if ( nonDisplayableObjectRefs.Length > 0 )
                {
                    // Example: 3 selected images plus 2 non-displayable objects give a 5-element
                    // array, with the selected refs first.
                    long[] allObjects = new long[objectRefs.Length + nonDisplayableObjectRefs.Length];

                    objectRefs.CopyTo( allObjects, 0 );
                    nonDisplayableObjectRefs.CopyTo( allObjects, objectRefs.Length );

                    objectRefs = allObjects;
                }

                // After the merge, a ref can appear twice; duplicates are dropped before the ref
                // list is put into a request.
                objectRefs = RemoveDuplicateObjectRefs( objectRefs );

                // A missing or non-string column value becomes an empty string, so none of these
                // request fields is null.
                string accessionNumber = destinationStudy.ColumnData["study.accession_number"] as string;
                if ( accessionNumber == null )
                {
                    accessionNumber = "";
                }

                string requestedProcedureID = destinationStudy.ColumnData["study.requested_procedure_id"] as string;
                if ( requestedProcedureID == null )
                {
                    requestedProcedureID = "";
                }

                string scheduledProcedureStepID = destinationStudy.ColumnData["study.scheduled_procedure_step_id"] as string;
                if ( scheduledProcedureStepID == null )
                {
                    scheduledProcedureStepID = "";
                }

                if ( !creatingStudy )
                {
                    requests[studiesToBeSegmented] = new SegmentSplitStudy(
                        destinationStudy.PatientId.PatientId,
                        accessionNumber,
                        requestedProcedureID,
                        scheduledProcedureStepID,
                        destinationStudy.GlobalStudyId.StudyUid,
                        objectRefs )
                    {
                        RequestingService = destinationStudy.ColumnData["study.requesting_service"] as string ?? ""
                    };
                    log.Debug( "PerformSplitSegment(): splitting from source: " + sourceStudy.GlobalStudyId.StudyUid + " to destination: " + destinationStudy.GlobalStudyId.StudyUid );

                    // is this an existing study?
                    int numImages = Convert.ToInt32( destinationStudy.Attributes["study.num_images"] );
                    // A destination that already has images is flagged as an existing study; with
                    // zero images the flag is left at its default.
                    if ( numImages > 0 )
                    {
                        requests[studiesToBeSegmented].IsExistingStudy = true;
                    }

                    studiesToBeSegmented++;
                }
                else
                {
                    log.Debug( "PerformSplitSegment(): splitting from source: " + sourceStudy.GlobalStudyId.StudyUid + " to a new study" );
                }

                // This check runs after the request is built. A destination with no refs stops the
                // whole preparation, and the requests filled so far are never raised because the
                // caller returns.
                if ( objectRefs == null || objectRefs.Length == 0 )
                {
                    log.Error( "PerformSplitSegment(): no images selected" );
                    GenericDialog.Show( this, LR.GetString( "LR_MUST_SELECT_ONE_IMAGE_FOR_EACH_ORDER" ), LR.GetString( "LR_ERROR" ), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error, true );
                    Cursor = Cursors.Default;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Raises the split study or split new study event and closes the dialog.
        /// </summary>
        protected virtual void RaiseEvent()
        {
            // Either the requests for existing destinations are sent, or only the final objectRefs
            // when a new study is being created. The form closes either way, even with no
            // subscribers.
            if ( !creatingStudy )
            {
                if ( splitStudyHandlers != null )
                {
                    splitStudyHandlers.Invoke( this, sourceStudy, requests );
                }
            }
            else
            {
                if ( splitNewStudyHandlers != null )
                {
                    splitNewStudyHandlers.Invoke( this, sourceStudy, objectRefs );
                }
            }

            Close();
        }

        private long[] RemoveDuplicateObjectRefs( long[] refs )
        {
            log.Debug( "RemoveDuplicateObjectRefs(): removing duplicate object refs from list of : " + refs.Length + " objects" );
            // The Hashtable keeps one entry per value. Example: {5, 3, 5} yields a new two-element
            // array in the table's enumeration order, not the input order, while {5, 3} is
            // returned as the same array unchanged.
            Hashtable temp = new Hashtable();
            for ( int i = 0; i < refs.Length; i++ )
            {
                if ( !temp.ContainsKey( refs[i] ) )
                    temp.Add( refs[i], refs[i] );
            }

            int count = temp.Count;
            if ( count != refs.Length )
            {
                long[] newRefs = new long[temp.Count];
                int n = 0;
                foreach ( DictionaryEntry entry in temp )
                {
                    newRefs[n++] = (long)entry.Value;
                }
                log.Debug( "RemoveDuplicateObjectRefs(): ended up with: " + newRefs.Length + " objects" );
                return newRefs;
            }
            else
            {
                log.Debug( "RemoveDuplicateObjectRefs(): ended up with: " + refs.Length + " objects" );
                return refs;
            }
        }

        /// <summary>
        /// Close the dialog.
        /// </summary>
        private void cancelButton_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets the current marker.
        /// </summary>
        /// <param name="index">The index of the selection to make `current`.</param>
        public void SetCurrentMarker( int index )
        {
            // The open-items subscribers receive the source study, not a destination, and the
            // selection is moved to the new marker afterwards.
            currentMarker = index;

            if ( openItemsEventHandlers != null )
            {
                log.Debug( "SetCurrentMarker(): opening item with uid: " + sourceStudy.GlobalStudyId.StudyUid );

                ArrayList workList = new ArrayList();
                workList.Add( sourceStudy );
                openItemsEventHandlers.Invoke( this, workList );
            }
            UpdateQcSelection();
        }

        /// <summary>
        /// Makes the current selection active and clears all other selections.
        /// </summary>
        protected virtual void UpdateQcSelection()
        {
            if ( qcSelection != null )
            {
                log.Debug( "UpdateQcSelection(): selecting marker: " + currentMarker );
                // Points the selection at the current marker and restarts selection there.
                qcSelection.SetMultiselectMarker( currentMarker );
                qcSelection.StartSelection();
            }
            else
            {
                log.Error( "UpdateQcSelection(): could not select marker - IQCSelection is not set" );
            }
            // The non-displayable objects control counts markers from 1, matching GetObjects(i +
            // 1) in PrepareSplitSegment.
            nonDisplayableObjectsControl.CurrentMarker = currentMarker + 1;
        }

        private void source_OnCurrentStudyChanged( object sender, PacsStudy currentStudy, int row )
        {
            // Row 1 maps to marker 0, and the result is clamped to 0..14. For example, row 0 gives
            // 0 and row 20 gives 14.
            int currentMarker = row - 1;
            if ( currentMarker < 0 )
            {
                currentMarker = 0;
            }

            if ( currentMarker > 14 )
            {
                currentMarker = 14;
            }

            // Unlike SetCurrentMarker, this handler does not raise the open-items event; it only
            // moves the selection.
            destinationStudy = currentStudy;
            this.currentMarker = currentMarker;

            UpdateQcSelection();
        }
        #endregion
    }
}
