using System;
using System.Collections;

namespace ZenlaDex.Framework
{

    /// <summary>
	/// Class to hold the worklist item(s) open action
	/// <see cref=" ZenlaDex.Framework.OpenPatientsEventArgs"/>
	/// </summary>
	public class OpenItemsEventArgs
	{
		/// <summary>
		/// All the shorter constructors chain down with false for every flag left out.
		/// Without an action the items open in a new tab that becomes active.
		/// </summary>
		public OpenItemsEventArgs(ArrayList workList) : this(workList, WorkListItemOpenActions.TabActivate)
		{
		}

		public OpenItemsEventArgs(ArrayList workList, WorkListItemOpenActions action) : this(workList, action, false, false)
		{
		}

        public OpenItemsEventArgs(ArrayList workList, WorkListItemOpenActions action, bool applyRelevance) : this(workList, action, applyRelevance, false)
		{
		}

        public OpenItemsEventArgs(ArrayList workList, WorkListItemOpenActions action, bool applyRelevance, bool automaticRefresh)
            : this(workList, action, applyRelevance, automaticRefresh, false)
		{
		}

        public OpenItemsEventArgs(ArrayList workList, WorkListItemOpenActions action, bool applyRelevance, bool automaticRefresh, bool accelerateViewing)
        {
            WorkList = workList;
            Action = action;
            ApplyRelevance = applyRelevance;
            AutomaticRefresh = automaticRefresh;
            AccelerateViewing = accelerateViewing;
        }

        /// <summary>
        /// Not set by any constructor, so it is null until a caller assigns it.
        /// </summary>
        public EventContext Context
        {
            get;
            set;
        }

        public ArrayList WorkList { get; set; }
        public WorkListItemOpenActions Action { get; set; }

        public bool ApplyRelevance { get; set; }

        public bool AutomaticRefresh { get; set; }

        // if open items cancelled, opening the rest of the items must halt.
        public bool OpenItemsCancelled { get; set; }

        /// <summary>
        /// Determines if "start from from worlklist" optimizations should be applied.
        /// </summary>
        public bool AccelerateViewing { get; set; }

        /// <summary>
        /// Indicates if QC mode is active
        /// </summary>
        public bool IsQcActive { get; set; }
    }
}
