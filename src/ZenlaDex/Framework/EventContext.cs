using System;
using ZenlaDex.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Generic information pertaining to the event context
    /// </summary>
    public class EventContext : EventArgs
    {
        ///<summary>
        /// Should study be forced into study list if it's not.
        ///</summary>
        protected bool forceStudyAddition;

        ///<summary>
        /// Should study be made the current study in list.
        ///</summary>
        protected bool forceStudyIntoView;

        ///<summary>
        /// Should snapshot be loaded.
        ///</summary>
        protected bool loadSnapshot;

        ///<summary>
        /// Should doc viewer view be synced to current study
        ///</summary>
        protected bool syncStudy;

        /// <summary>
        /// Was lock just engaged?
        /// </summary>
        protected bool studyLockJustEngaged;

        /// <summary>
        /// should we show a snapshot study from the worklist?
        /// 
        /// Snapshot Studies shouldn't be show from a worklist view if
        /// open editing sessions exist for such snapshot, while the
        /// sub-lists are not shown to the page/tab/server holding the editing session,
        /// which is trying to restore the lost editing window
        /// </summary>
        protected bool dontShowSnapshotStudyFromWorklist;

        ///<summary>
        /// This is the object that signals the event
        ///</summary>
        public readonly object initiator;

        ///<summary>
        /// returns value from field.
        ///</summary>
        public bool ForceStudyAddition
        {
            // The fields are protected and have no setters, so only subclasses constructors fix a
            // context's flags.
            get { return forceStudyAddition; }
        }

        ///<summary>
        /// returns value from field.
        ///</summary>
        public bool ForceStudyIntoView
        {
            get { return forceStudyIntoView; }
        }

        ///<summary>
        /// returns value from field.
        ///</summary>
        public bool LoadSnapshot
        {
            get { return loadSnapshot; }
        }

        ///<summary>
        /// returns value from field.
        ///</summary>
        public bool SyncStudy
        {
            get { return syncStudy; }
        }

        /// <summary>
        /// returns value from field.
        /// </summary>
        public bool StudyLockJustEngaged
        {
            get { return studyLockJustEngaged; }
        }

        /// <summary>
        /// returns value from field.
        /// </summary>
        public bool DontShowSnapshotStudyFromWorklist
        {
            get { return dontShowSnapshotStudyFromWorklist; }
        }

        /// <summary>
        /// returns string description of context
        /// </summary>
        public string ContextString
        {
            get
            {
                // Throws if initiator is null, which the constructor rules out.
                // dontShowSnapshotStudyFromWorklist is not included in this string.
                return "EventContext: initiator[" + initiator.ToString() + "], forceStudyAddition[" + forceStudyAddition.ToString() + "], forceStudyIntoView[" +
                    forceStudyIntoView.ToString() + "], snapshot[" + loadSnapshot.ToString() + "], sync[" + SyncStudy.ToString() +
                    "], studyLockJustEngaged [" + StudyLockJustEngaged.ToString() + "]";
            }
        }

        ///<summary>
        /// Constructor. Creates a default event context.
        ///</summary>
        ///<exception cref="ArgumentNullException">event_initiator set to null.</exception>
        ///<param name="event_initiator"></param>
        public EventContext(Object event_initiator)
        {
            // Can not set event_initiator to null.
            if (event_initiator == null)
            {
                // Every context needs an initiator; ContextString depends on it being non-null.
                throw new ArgumentNullException();
            }

            // Default values.
            initiator = event_initiator;
            // Every flag starts false, so each subclass sets only the flags it needs.
            forceStudyAddition = false;
            forceStudyIntoView = false;
            loadSnapshot = false;
            syncStudy = false;
            studyLockJustEngaged = false;
            dontShowSnapshotStudyFromWorklist = false;
        }

        ///<summary>
        /// Constructor. Create an event context from an existing event context object.
        ///</summary>
        ///<exception cref="ArgumentNullException">event_initiator set to null.</exception>
        ///<param name="event_initiator"></param>
        ///<param name="event_context"></param>
        public EventContext(Object event_initiator, EventContext event_context)
            : this(event_initiator)
        {
            // Set context.
            if (event_context != null)
            {
                // Copies every flag from the given context while taking the new initiator; a null
                // context leaves all flags false.
                forceStudyAddition = event_context.ForceStudyAddition;
                forceStudyIntoView = event_context.ForceStudyIntoView;
                loadSnapshot = event_context.LoadSnapshot;
                syncStudy = event_context.SyncStudy;
                studyLockJustEngaged = event_context.StudyLockJustEngaged;
                // Reads the field directly, which is allowed inside the same class.
                dontShowSnapshotStudyFromWorklist = event_context.dontShowSnapshotStudyFromWorklist;
            }
        }
    }

    ///<summary>
    /// Applying a ForceStudyAdditionContextClass will cause the event handler to try and add the study if it's not
    ///  already existing in the study list.  This happens regardless of whether the study is a snapshot
    ///  Switches the view to the view containing that study.
    ///  Not applying a ForceStudyAdditionContextClass to a EventContext parameter value will force a show study in view.
    ///  If the study is already resident in the study list it will automatically be brought into view.
    ///  If the study isn't resident it will not do anything.
    /// </summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class ForceStudyAdditionContextClass : EventContext
    {
        /// <summary>
        /// Sets only forceStudyAddition; forceStudyIntoView stays false.
        /// </summary>
        public ForceStudyAdditionContextClass(Object eventInitiator) : base(eventInitiator)
        {
            // Force study add.
            forceStudyAddition = true;
        }
    }
    
    /// <summary>
    /// Designed for automatic refresh logic.  Behaves class ForceStudyAdditionContextClass except that it will
    /// filter certain studies out when adding.  Will not add studies in certain cases (e.g. snapshot with active
    /// or aborted editing session).
    /// </summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class ForceStudyAdditionContextClassFromAutomaticRefresh : ForceStudyAdditionContextClass
    {
        /// <summary>
        /// Carries the same flags as its base; handlers tell it apart only by its type.
        /// </summary>
        public ForceStudyAdditionContextClassFromAutomaticRefresh(Object eventInitiator) : base(eventInitiator)
        {
        }
    }

    ///<summary>
    /// Applying a ShowStudyInViewContextClass will cause the event handler to show2 the study in view.
    /// Switches the view to the view containing that study.
    /// This only works if it's not a snapshot.
    ///</summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class ShowStudyInViewContextClass : EventContext
    {
        /// <summary>
        /// Constrctuctor which simply defines the event_initiator
        /// </summary>
        /// <param name="event_initiator">the event initiator to be defined</param>
        public ShowStudyInViewContextClass(Object event_initiator)
            : base(event_initiator)
        {
            // Set to false.
            forceStudyIntoView = false;
        }
    }

    ///<summary>
    /// Applying a ForceStudyIntoViewContextClass will force the event handler to
    ///  show2 the study in view, adding it in the event that it's not present in the current study list.
    /// Switches the view to the view containing that study.
    ///</summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class ForceStudyIntoViewContextClass : EventContext
    {
        public ForceStudyIntoViewContextClass(Object event_initiator)
            : base(event_initiator)
        {
            // Force study into view.
            forceStudyIntoView = true;
        }
    }

    ///<summary>
    /// Applying a ForceSnapshotIntoViewContextClass will force the event handler to
    ///  show2 the snapshot in view, adding it in the event that it's not present in the current study list.
    /// Switches the view to the view containing that study.
    ///<summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class ForceSnapshotIntoViewContextClass : EventContext
    {
         /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="event_initiator">The object that is initiating the call</param>
        public ForceSnapshotIntoViewContextClass(Object event_initiator)
            : base(event_initiator)
        {
            // Load snapshot and study.
            loadSnapshot = true;
            // Sets both flags, so handlers that check either the snapshot or the force-into-view
            // flag will act.
            forceStudyIntoView = true;
        }
    }

	/// <summary>
	/// This context class will sync up the study if it's current
	/// </summary>
    public class SyncStudyContextClass : EventContext
    {
        public SyncStudyContextClass(Object event_initiator) : base(event_initiator)
        {
            // The two-argument constructor chains here, so syncStudy is always true for this
            // class.
            syncStudy = true;
        }
        public SyncStudyContextClass(Object event_initiator, bool study_lock_just_engaged)
            : this(event_initiator)
        {
            // Set after syncStudy, so only the lock flag depends on the caller.
            studyLockJustEngaged = study_lock_just_engaged;
        }
    } 

    /// <summary>
    /// This context class will sync up the snapshot study if it's current
    /// </summary>
    public class SyncSnapshotContextClass : EventContext
    {
        /// <summary>
        /// constructor for the SyncSnapshotContext class
        /// </summary>
        /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
        /// <param name="event_initiator">event initiator field object</param>
        public SyncSnapshotContextClass(Object event_initiator) : base(event_initiator)
        {
            // Matches SyncStudyContextClass but also sets loadSnapshot.
            loadSnapshot = true;
            syncStudy = true;
        }
    }   

    ///<summary>
    /// Applying a DontShowStudyFromWorklistContextClass will cause the event handler to not
    ///  show2 the study from a worklist if conditions are appropriate. (currently, this is used
    ///  for Snapshot studies which are not in the worklist, but are typically in the local studies list
    ///  of the client)
    ///<summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class DontShowStudyFromWorklistContextClass : EventContext
    {
        public DontShowStudyFromWorklistContextClass(Object event_initiator)
            : base(event_initiator)
        {
            // do not show study from worklist.
            dontShowSnapshotStudyFromWorklist = true;
        }
    }

    ///<summary>
    /// Applying a  PatientRemovedFromCycleListContextClass will cause the event handler to
    ///  not advance to the next cycle item in the worklist as it would normally do with a single study
    ///  explicitly requested for viewing. This case could occur, for instance, if the study on click is temporarily
    ///  handled by a different application, anteriorly or posteriorly called from Impax-Client
    ///<summary>
    /// <exception cref="ArgumentNullException">event_initiator is set to null.</exception>
    public class PatientRemovedFromCycleListContextClass : EventContext
    {
        /// <summary>
        /// No flag is set; handlers can recognise this context only by its type.
        /// </summary>
        public PatientRemovedFromCycleListContextClass(Object event_initiator)
            : base(event_initiator)
        {
        }
    }

    /// <summary>
    /// Applying a ShowTeachingFileStudyInViewContextClass will force the event handler to
    /// show2 the study in view. 
    ///</summary>
    public class ShowTeachingFileStudyInViewContextClass : ForceStudyIntoViewContextClass
    {
        /// <summary>
        /// Inherits forceStudyIntoView = true; handlers can tell it apart only by its type.
        /// </summary>
        public ShowTeachingFileStudyInViewContextClass(Object eventInitiator) : base(eventInitiator)
        {
        }
    }
}
