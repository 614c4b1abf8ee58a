/*
 * Holds one cluster's worklist priority grouping and coloring settings, and copies them through
 * Clone. The constructor turns on Enabled, grouping and coloring, sets the ref to -1 and sets the
 * flag to AllItems. Assigning WorklistRef can also fill an empty WorklistUid.
 */
using System;
using System.Collections.Generic;

namespace ZenlaDex.Client.Core.Data
{
	public class PriorityGroupingState : ICloneable
	{
        public string ClusterId { get; set; }
		public string WorklistUid { get; set; }

        private Int64 worklistRef;
        public Int64 WorklistRef
        {
            get
            {
                return this.worklistRef;
            }
            set
            {
                this.worklistRef = value;
                UpdateUidWithRef();
            }
        }
		public bool Active { get; set; }
		public bool GroupingActive { get; set; }
		public bool ColoringActive{ get; set; }
        public bool AutoCycled { get; set; }
        public List<Int64> AutoCycledRuleRefs { get; set; }
        public GetWorklistFlags AutoCycleFlag { get; set; }
        public bool Enabled { get; set; }

		public PriorityGroupingState ()
		{
			Initialize ();
		}
		private void Initialize()
        {
            Enabled = true;
			// Writing the field rather than the property skips UpdateUidWithRef, so WorklistUid
			// stays null after construction.
			worklistRef = -1;
			GroupingActive = true;
			ColoringActive = true;
            AutoCycledRuleRefs = new List<long>();
            AutoCycleFlag = GetWorklistFlags.AllItems;
		}

		public object Clone ()
		{
			PriorityGroupingState clone = new PriorityGroupingState ();
            clone.Enabled = Enabled;
			clone.ClusterId = ClusterId;
			clone.WorklistUid = WorklistUid;
			// The uid is copied first so the ref setter finds it set and keeps it; an empty source
			// uid becomes the ref's text in the clone.
			clone.WorklistRef = WorklistRef;
			clone.Active = Active;
			clone.GroupingActive = GroupingActive;
			clone.ColoringActive = ColoringActive;
            clone.AutoCycled = AutoCycled;
            clone.AutoCycleFlag = AutoCycleFlag;
            // A new list lets the clone's rule refs change without touching the original.
            clone.AutoCycledRuleRefs = new List<long>(AutoCycledRuleRefs);
			return clone;
		}
		
		private void UpdateUidWithRef()
        {
            // A uid that is already set wins; only a null or empty uid takes the ref's decimal
            // text, so ref 42 gives "42".
            if (!string.IsNullOrEmpty(WorklistUid))
                return;

			// This function should be obsoleted when worklist UID is replaced with
			// auto-increment ref
            WorklistUid = worklistRef.ToString();
		}
	}
}
