using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Base class for the application events.
    /// </summary>
    [DebuggerStepThrough]
    public abstract class AbstractApplicationEvent
    {
        /// <summary>
        /// Both fields stay null when the parameterless constructor is used, so every consumer must
        /// allow a null sender and null event arguments.
        /// </summary>
        private object sender;
        private EventArgs eventArgs;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        public AbstractApplicationEvent()
        {
            sender = null;
            eventArgs = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">The object that is (or to be) sent in the event.</param>
        /// <param name="eventArgs">The event arguments that are (or to be) sent in the event.</param>
        public AbstractApplicationEvent(object sender, EventArgs eventArgs)
        {
            this.sender = sender;
            this.eventArgs = eventArgs;
        }

        /// <summary>
        /// The object that is (or to be) sent in the event.
        /// </summary>
        public object Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        /// <summary>
        /// The event arguments that are (or to be) sent in the event.
        /// </summary>
        public EventArgs EventArgs
        {
            get { return eventArgs; }
            set { eventArgs = value; }
        }

        /// <summary>
        /// Return a string description of this <see cref="AbstractApplicationEvent"/>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The description starts with a line break so it reads as its own block when appended
            // to a log message.
            var sb = new StringBuilder();
            sb.Append( Environment.NewLine );

            if ( Sender != null )
            {
                sb.AppendFormat( "Sender : '{0}'.{1}", Sender.GetType().Name, Environment.NewLine );
            }
            else
            {
                sb.AppendFormat( "Sender is null.{0}", Environment.NewLine );
            }

            if ( EventArgs != null )
            {
                // This compares by reference against the shared EventArgs.Empty instance; a
                // separately created empty EventArgs is reported by its type name instead.
                if ( EventArgs == EventArgs.Empty )
                {
                    // A line break follows here, as in the other branches, so text appended by a
                    // subclass starts on its own line.
                    sb.AppendFormat( "EventArgs Empty.{0}", Environment.NewLine );
                }
                else
                {
                    sb.AppendFormat( "EventArgs : '{0}'.{1}", EventArgs.GetType().Name, Environment.NewLine );
                }
            }
            else
            {
                sb.AppendFormat( "EventArgs is null.{0}", Environment.NewLine );
            }

            return sb.ToString();
        }

        /// <summary>
        /// Return true if this object is exactly one of the specified <see cref="Type"/>'s.
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        internal bool IsExactlyOneOfThese( params Type[] types )
        {
            // Matches on the runtime type only, so a subclass of a listed type does not count;
            // with no types passed the result is false.
            var exactMatches = types.Where( type => GetType() == type );
            return exactMatches.Count() > 0;
        }

        /// <summary>
        /// Returns true if the runtime type is any listed type or derives from or implements one of
        /// them; with no types passed the result is false.
        /// </summary>
        internal bool IsFamilyOfAny( params Type[] types )
        {
            var familyMatches = types.Where( type => type.IsAssignableFrom( GetType() ) );
            return familyMatches.Count() > 0;
        }
    }

    /// <summary>
    /// Class to represent 'Ok' command event.
    /// </summary>
    [DebuggerStepThrough]
    public class OkEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor for 'Ok' command event.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public OkEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent 'Cancel' command event.
    /// </summary>
    [DebuggerStepThrough]
    public class CancelEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor for 'Cancel' command event.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public CancelEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent 'Normal' command event.
    /// </summary>
    [DebuggerStepThrough]
    public class NormalArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor for 'Normal' command event.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public NormalArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent 'Select' command event.
    /// </summary>
    [DebuggerStepThrough]
    public class SelectArgument : AbstractApplicationEvent
    {
        private bool isChecked;
        private bool isEnabled;

        /// <summary>
        /// Sole constructor for 'Select' command event.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        /// <param name="isChecked">Initial check state</param>
        /// <param name="isEnabled">Initial enabled state</param>
        public SelectArgument( object sender, EventArgs eventArgs, bool isChecked, bool isEnabled )
            : base( sender, eventArgs )
        {
            // Both flags are plain settable state, so a handler may change them after construction
            // and the sender sees the new values.
            this.IsChecked = isChecked;
            this.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Set checked state initially
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; }
        }

        /// <summary>
        /// Set enabled state initially
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    /// <summary>
    /// Class to represent spoken character parse commands from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ParseCharacterArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Create a new instance of the argument with a specified character.
        /// </summary>
        /// <param name="charToParse"></param>
        public ParseCharacterArgument( char charToParse )
        {
            // This event has no sender or event arguments; both stay null from the base
            // constructor.
            this.CharacterToParse = charToParse;
        }

        /// <summary>
        /// Get the character to parse.
        /// </summary>
        public char CharacterToParse
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Class to represent a command to start parsing spoken characters from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class StartCharacterParsingArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Create a new instance of the class.
        /// </summary>
        public StartCharacterParsingArgument()
        {
        }
    }

    /// <summary>
    /// Class to represent a 'SetAsDefault' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SetAsDefaultEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor for 'set as default' command.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public SetAsDefaultEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    /// <summary>
    /// Class to represent a command to indicate that the current used has changed his/her
    /// reviewer identifier. (Embedded reporting)
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeReviewerArgument : AbstractApplicationEvent
    {
        private int newReviewerKey;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="newReviewerKey"></param>
        public ChangeReviewerArgument( object sender, EventArgs eventArgs, int newReviewerKey )
            : base( sender, eventArgs )
        {
            // The key is stored as given; zero or negative values are not rejected here.
            this.NewReviewerKey = newReviewerKey;
        }

        /// <summary>
        /// Get or set the new reviewer key
        /// </summary>
        public int NewReviewerKey
        {
            get { return newReviewerKey; }
            set { newReviewerKey = value; }
        }
    }

    /// <summary>
    /// Class to represent a command to indicate that the current used has changed his/her
    /// abnormal flag code. (Embedded reporting)
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeAbnormalFlagArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="newAbnormalFlagCode"></param>
        public ChangeAbnormalFlagArgument( object sender, EventArgs eventArgs, string newAbnormalFlagCode )
            : base( sender, eventArgs )
        {
            // The code is stored as given and may be null or empty.
            this.NewAbnormalFlagCode = newAbnormalFlagCode;
        }

        /// <summary>
        /// Get or set the new abnormal flag code
        /// </summary>
        public string NewAbnormalFlagCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Class to represent a 'ToggleVisible' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ToggleVisibleArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ToggleVisibleArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to encapsulate a call to onNewRemarkChanged from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class NewRemarkChangedArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public NewRemarkChangedArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to encapsulate a 'add remark' request from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class AddRemarkArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public AddRemarkArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to encapsulate a intialised start event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class InitialisedStartEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public InitialisedStartEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to encapsulate a intialisation complete event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class InitialisationCompleteEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public InitialisationCompleteEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }

    }

    /// <summary>
    /// Class to represent a 'Edit' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class EditReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public EditReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'cancel' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class CancelReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public CancelReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Stop' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class StopEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public StopEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Play' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class PlayEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public PlayEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Record' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class RecordEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Skip the record start beep sound if true
        /// </summary>
        public bool SkipBeep;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public RecordEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
            // Recording beeps by default unless the three-argument constructor asks to skip it.
            SkipBeep = false;
        }

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="skipBeep"></param>
        public RecordEvent( object sender, EventArgs eventArgs, bool skipBeep )
            : base( sender, eventArgs )
        {
            SkipBeep = skipBeep;
        }
    }

    /// <summary>
    /// Class to represent a 'RecordStandby' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class RecordStandbyEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Skip the record start beep sound if true
        /// </summary>
        public bool SkipBeep;
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public RecordStandbyEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
            // Standby recording beeps by default unless the three-argument constructor asks to
            // skip it.
            SkipBeep = false;
        }

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="skipBeep"></param>
        public RecordStandbyEvent( object sender, EventArgs eventArgs, bool skipBeep)
            : base( sender, eventArgs )
        {
            SkipBeep = skipBeep;
        }


    }

    /// <summary>
    /// Class to represent a 'FastForward' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class FastForwardEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public FastForwardEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'FastRewind' audio command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class RewindEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public RewindEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'SubmitForCorrection' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SubmitForCorrectionEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SubmitForCorrectionEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Save' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SaveReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SaveReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Suspend' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SuspendEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SuspendEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Sign' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SignReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SignReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Partial' validate command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class PartialValidationEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public PartialValidationEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Full' validate command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class FullValidationEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public FullValidationEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Delete' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class DeleteReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public DeleteReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Unvalidate' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class UnvalidateReport : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public UnvalidateReport( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Changed exam selection' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeExamSelectionEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ChangeExamSelectionEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'value changing' event from embedded reporting, encapsulated in a generic exception arg.
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeDictationModeSelectionArguments : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ChangeDictationModeSelectionArguments( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }



    /// <summary>
    /// Class to represent a 'Modified data' event from embedded reporting, encapsulated in a generic exception arg.
    /// </summary>
    [DebuggerStepThrough]
    public class ModifyDataEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ModifyDataEvent( object sender, EventArgs eventArgs)
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'exam selection' changed event from embedded reporting, encapsulated in a generic exception arg.
    /// </summary>
    [DebuggerStepThrough]
    public class ModifyExamSelectionArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ModifyExamSelectionArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Print' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class PrintReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public PrintReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Print' event from embedded reporting, which should print directly without a preview.
    /// </summary>
    [DebuggerStepThrough]
    public class PrintReportDirectEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public PrintReportDirectEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Attributes' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ReportAttributesEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ReportAttributesEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'ToggleRemark' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ToggleReportRemarkEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ToggleReportRemarkEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'EndOfLetter' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class EndOfLetterEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public EndOfLetterEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'DisplayStudy' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class DisplayStudyEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Study key identifier.
        /// </summary>
        public int StudyKey;
        /// <summary>
        /// Study UID identifier.
        /// </summary>
        public string studyUID;
        /// <summary>
        /// Report details.
        /// </summary>
        public ZenlaDex.Clinical.Data.ReportInfo report;
        /// <summary>
        /// Dictation details.
        /// </summary>
        public ZenlaDex.Clinical.Data.DictationInfo dictation;
        /// <summary>
        /// Whether or not editing/viewing of reports and dictations are permitted
        /// </summary>
        public bool viewReportPermitted;
        /// <summary>
        /// Whether or not the plugin is clearing the display
        /// </summary>
        public bool clearing;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="studyKey">A studies key within Impax</param>
        /// <param name="studyUid">A studies UID.</param>
        /// <param name="report">the full report details</param>
        /// <param name="dictation">the full dictation details</param>
        /// <param name="viewReportPermitted">whether or not editing/viewing of reports and dictations are permitted</param>
        /// <param name="clearing">whether or not the plugin is clearing the display</param>
        public DisplayStudyEvent( object sender, EventArgs eventArgs, int studyKey, string studyUid, ZenlaDex.Clinical.Data.ReportInfo report, ZenlaDex.Clinical.Data.DictationInfo dictation, bool viewReportPermitted, bool clearing )
            : base( sender, eventArgs )
        {
            this.StudyKey = studyKey;
            this.studyUID = studyUid;
            this.report = report;
            this.dictation = dictation;
            this.viewReportPermitted = viewReportPermitted;
            this.clearing = clearing;
        }

        /// <summary>
        /// Return true if this event has report body data
        /// </summary>
        public bool HasReportBody
        {
            get
            {
                // A report counts as having a body only when the report, its body, the body value
                // and at least one element of it are all present; any missing level gives false,
                // never an exception.
                return ( report != null ) && ( report.ReportBody != null ) && ( report.ReportBody.Value != null ) && ( report.ReportBody.Value.Length > 0 );
            }
        }

        /// <summary>
        /// return true if this event has image dictation body data
        /// </summary>
        public bool HasDictationBody
        {
            get
            {
                // True only when at least one dictation body exists; a null dictation or null
                // array gives false.
                return ( dictation != null ) && ( dictation.DictationBodies != null ) && ( dictation.DictationBodies.Length > 0 );
            }
        }

        /// <summary>
        /// Return a string description of this <see cref="DisplayStudyEvent"/>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder( base.ToString() );

            sb.AppendFormat( "StudyKey : '{0}'{1}", this.StudyKey, Environment.NewLine );
            sb.AppendFormat( "StudyUID : '{0}'{1}", this.studyUID, Environment.NewLine );

            if ( report != null )
            {
                // Report details are written only when a report is attached, so events for
                // clearing or without a report show just the key and UID.
                sb.AppendFormat( "ReportStatusCode : '{0}'{1}", this.report.ReportStatus, Environment.NewLine );
                sb.AppendFormat( "ReportKey : '{0}'{1}", this.report.ReportRef, Environment.NewLine );
            }
            return sb.ToString();
        }
    }
    /// <summary>
    /// Class to represent a 'Clear display' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ClearDisplayEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ClearDisplayEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Cycle previous' event.
    /// </summary>
    [DebuggerStepThrough]
    public class CyclePreviousEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public CyclePreviousEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Cycle next' event.
    /// </summary>
    [DebuggerStepThrough]
    public class CycleNextEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public CycleNextEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'View full report' event.
    /// </summary>
    [DebuggerStepThrough]
    public class ViewFullReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ViewFullReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'View body' event.
    /// </summary>
    [DebuggerStepThrough]
    public class ViewBodyEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ViewBodyEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'View conclusion' event.
    /// </summary>
    [DebuggerStepThrough]
    public class ViewConclusionEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ViewConclusionEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent 'Pelimiary' command event.
    /// </summary>
    [DebuggerStepThrough]
    public class PreliminaryButtonEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor for 'Pelimiary' command event.
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public PreliminaryButtonEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Change Font Size' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeFontEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Enumeration to represent the font change operations.
        /// </summary>
        public enum FontChange
        {
            /// <summary>
            /// Increase the font size.
            /// </summary>
            IncreseFont,
            /// <summary>
            /// Decrease the font size.
            /// </summary>
            DecreaseFont,
        };

        /// <summary>
        /// The requested font change.
        /// </summary>
        public FontChange fontChange;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="fontChange"></param>
        public ChangeFontEvent( object sender, EventArgs eventArgs, FontChange fontChange )
            : base( sender, eventArgs )
        {
            this.fontChange = fontChange;
        }
    }
    /// <summary>
    /// Class to represent the completion of the audio wizard.
    /// </summary>
    [DebuggerStepThrough]
    public class AudioWizardCompletedEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Public field, set only by the constructor here, and written into ToString output.
        /// </summary>
        public bool Success;// whether the wizard completed successfully
        
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="success"></param>
        public AudioWizardCompletedEvent( object sender, EventArgs eventArgs, bool success )
            : base( sender, eventArgs )
        {
            this.Success = success;
        }

        /// <summary>
        /// Return a string description of this <see cref="AudioWizardCompletedEvent"/>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder( base.ToString() );

            sb.AppendFormat( "success : '{0}'{1}", Success, Environment.NewLine );

            return sb.ToString();
        }
    }

    /// <summary>
    /// Event asking the host to open the audio wizard; its result comes back as an
    /// AudioWizardCompletedEvent.
    /// </summary>
    [DebuggerStepThrough]
    public class LaunchAudioWizardEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public LaunchAudioWizardEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    
    /// <summary>
    /// Class to represent a 'Skip report options' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SkipReportOptionsEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SkipReportOptionsEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Skip EOL Dialog' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SkipEOLDialogEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SkipEOLDialogEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    
    /// <summary>
    /// Class to represent a 'Invert Colors' event from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class InvertColorsArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public InvertColorsArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Clear report text Area' from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ClearTextAreaEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// <see cref="AbstractApplicationEvent"/>
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="eventArgs">The representation of event data.</param>
        public ClearTextAreaEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    
    /// <summary>
    /// Class to represent a 'Set Sticky Prior' Request from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class StickyPriorityArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// <see cref="AbstractApplicationEvent"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public StickyPriorityArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a Philips idle message request from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class PhilipsIdleEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// <see cref="AbstractApplicationEvent"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public PhilipsIdleEvent(object sender, EventArgs eventArgs)
            : base(sender, eventArgs)
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Change Digital State' event from embedded reporting.
    /// This event would be sent when the EmbeddedReporting plugin receives a state
    /// notification from the SMSLOBXAudioCtrl.
    /// </summary>
    [DebuggerStepThrough]
    public class DigitalOrOfflineStateChangeArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// The State
        /// </summary>
        public SMAUDIOLib.SmXAudioState NewState;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="newState"></param>
        public DigitalOrOfflineStateChangeArgument( object sender, EventArgs eventArgs, SMAUDIOLib.SmXAudioState newState )
            : base( sender, eventArgs )
        {
            // The audio state is stored as received from the audio control and not validated here.
            this.NewState = newState;
        }
    }
    
    /// <summary>
    /// Argument to indicate that the caret position has changed in the text area
    /// </summary>
    [DebuggerStepThrough]
    public class PostionChangedEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Caret position after the change, as reported by the text area; no range check is made.
        /// </summary>
        public int newPostion;
        public PostionChangedEvent( object sender, EventArgs eventArgs, int newPostion ) : base( sender, eventArgs )
        {
            this.newPostion = newPostion;
        }
    }

    /// <summary>
    /// Argument to indicate that insert mode has changed in the text area,
    /// </summary>
    [DebuggerStepThrough]
    public class InsertModeChangeArgument : AbstractApplicationEvent
    {
        public InsertModeChangeArgument( object sender, EventArgs eventArgs ) : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'ViewDictation' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ViewDictationEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ViewDictationEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    
    /// <summary>
    /// Class to represent a 'Speech recognizer' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SwitchRecognizerEvents : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SwitchRecognizerEvents( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'SendBackReport' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SendBackReportEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SendBackReportEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent an 'insert standard text' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class InsertStandardTextEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// The standard text code.
        /// </summary>
        public string code;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public InsertStandardTextEvent( object sender, EventArgs eventArgs, string code )
            : base( sender, eventArgs )
        {
            // The code is stored as given and may be null.
            this.code = code;
        }
    }

    /// <summary>
    /// Class to represent an 'insert standard text' command from embedded reporting for an user.
    /// </summary>
    [DebuggerStepThrough]
    public class InsertStandardTextUserEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// The primary key of the standard text template.
        /// </summary>
        public int key;

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public InsertStandardTextUserEvent(object sender, EventArgs eventArgs, int key)
            : base(sender, eventArgs)
        {
            // The key is stored as given; it is not checked against existing templates here.
            this.key = key;
        }
    }
    
    /// <summary>
    /// Class to represent a Speechmike F1 button press from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SpeechMikeF1Event : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SpeechMikeF1Event( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a Speechmike F4 button press from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class SpeechMikeF4Event : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public SpeechMikeF4Event( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Carat is at begining of digital/offline text area' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class MarkDigitalOrOfflineBeginArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public MarkDigitalOrOfflineBeginArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Carat is at end of digital/offline text area' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class MarkDigitalOrOfflineEndArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public MarkDigitalOrOfflineEndArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent a 'Delete digital/offline text' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class DeleteDigitalOrOfflineEndArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public DeleteDigitalOrOfflineEndArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
   
    /// <summary>
    /// Class to represent a 'Undo Delete digital/offline text' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class UndoDeleteDigitalOrOfflineEndArgument : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public UndoDeleteDigitalOrOfflineEndArgument( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
    
    /// <summary>
    /// Class to represent a 'Show Original Report Tab' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ShowOriginalReportTabEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ShowOriginalReportTabEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }

    /// <summary>
    /// Class to represent an 'Show Addendum Tab' command from embedded reporting.
    /// </summary>
    [DebuggerStepThrough]
    public class ShowAddendumTabEvent : AbstractApplicationEvent
    {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public ShowAddendumTabEvent( object sender, EventArgs eventArgs )
            : base( sender, eventArgs )
        {
        }
    }
}
