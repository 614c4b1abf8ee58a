/*
 * Carries the worklist groups found by a load to event handlers: the constructor stores five
 * values as given, one per group, and handlers read them through the settable properties.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Framework;


namespace ZenlaDex.WorkListSelector
{
    public class WorklistsLoadedEventArgs: EventArgs
    {
        #region Properties
        /// <summary>
        /// The standard worklists retrieved
        /// </summary>
        public List<WorkListMetaData> StandardWorklists { get; set; }

        /// <summary>
        /// The local cache worklists retrieved
        /// </summary>
        public List<WorkListMetaData> LocalCacheWorkLists { get; set; }

        /// <summary>
        /// The scheduled worklists retrieved
        /// </summary>
        public List <ScheduledWorkListMetaData> ScheduledWorkLists { get; set; }

        /// <summary>
        /// The user worklists retrieved
        /// </summary>
        public List<WorkListMetaData> UserWorklists { get; set; }

        /// <summary>
        /// A single worklist, unlike the other four members, which are lists.
        /// </summary>
        public WorkListMetaData PersonalCycleWorklist { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// The lists are stored as the same references, so later changes to them are seen by
        /// handlers; null arguments stay null, and the parameter order differs from the property
        /// order.
        /// </summary>
        public WorklistsLoadedEventArgs(
            List<WorkListMetaData> standard,
            List<ScheduledWorkListMetaData> scheduled,
            List<WorkListMetaData> user,
            WorkListMetaData personalCycle,
            List<WorkListMetaData> localCache)
        {
            this.StandardWorklists = standard;
            this.ScheduledWorkLists = scheduled;
            this.UserWorklists = user;
            this.PersonalCycleWorklist = personalCycle;
            this.LocalCacheWorkLists = localCache;
        }
        #endregion
    }
}
