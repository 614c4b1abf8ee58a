using System.Linq;
using System;
using System.Xml.Linq;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using System.Collections.Generic;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;
using ZenlaDex.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Stores grouping button states for every cluster under one preference key; each public method
    /// must keep entries of other clusters intact when saving.
    /// </summary>
    public static class GroupingStatePreference
    {
        /// <summary>
        /// Updates the GroupingButton States that are stored in UserPreference
        /// Only updates the states that corespond with the current cluster
        /// Does not remove states associated with other clusters
        /// </summary>
        /// <param name="priorityGroupingState"></param>
        public static void UpdateGroupingUserPreferences(PriorityGroupingState priorityGroupingState)
        {
            //Check that entered state is from the current cluster
            if (!Cluster.IsCurrentCluster(priorityGroupingState.ClusterId))
                return;

            //First get the states from the userPreferences
            XElement worklistGroupingState = UserPreferences.Get(
                                             "zenlaDex-PreferencesImpaxListAreaSticky",
                                             "WorklistGroupingButtonState");

            //Convert from xml into GroupingButtonStates
            GroupingButtonStates gbs;
            if (worklistGroupingState != null)
            {
                // Takes the first GroupingButtonStates element anywhere under the stored element;
                // First throws if the stored element has none.
                String first =  worklistGroupingState.Descendants("GroupingButtonStates").Select(grouping => grouping).First().ToString(SaveOptions.DisableFormatting);
                gbs = new GroupingButtonStates(first);
            }
            else
            {
                gbs = new GroupingButtonStates();
            }

            //Now filter these states to only include ones from the current cluster
            GroupingButtonStates currentButtonStates = GetGroupingStatesForCurrentCluster( gbs );

            //Save these seperate so we can recombine later
            GroupingButtonStates workingButtonStates = new GroupingButtonStates();

            // States of other clusters are kept aside and appended back after the update, because
            // the save below overwrites the whole preference value.
            workingButtonStates.ButtonStates.AddRange(
                gbs.ButtonStates.Where( state => !Cluster.IsCurrentCluster(state.ClusterId )));
                
            //Now go through the current list and see if our input state already exists
            PriorityGroupingState currentPriorityGroupingState = null;
            // Lookup is by WorklistUid only within the current cluster's states, so the same
            // worklist uid in another cluster is a separate entry.
            currentButtonStates.GetButtonState(priorityGroupingState.WorklistUid, ref currentPriorityGroupingState);
            Boolean changeMade = false;
            //If the current state already exist and any of the values are different than the input parameters
            //then update the internal states and mark that changeState is true
            if (currentPriorityGroupingState != null)
            {
                if (currentPriorityGroupingState.Active != priorityGroupingState.Active)
                {
                    currentPriorityGroupingState.Active = priorityGroupingState.Active;
                    changeMade = true;
                }
                if (currentPriorityGroupingState.GroupingActive != priorityGroupingState.GroupingActive)
                {
                    currentPriorityGroupingState.GroupingActive = priorityGroupingState.GroupingActive;
                    changeMade = true;
                }
                if (currentPriorityGroupingState.ColoringActive != priorityGroupingState.ColoringActive)
                {
                    currentPriorityGroupingState.ColoringActive = priorityGroupingState.ColoringActive;
                    changeMade = true;
                }
                if (currentPriorityGroupingState.AutoCycled != priorityGroupingState.AutoCycled)
                {
                    currentPriorityGroupingState.AutoCycled = priorityGroupingState.AutoCycled;
                    changeMade = true;
                }
                // This is a reference comparison, so a different instance with the same rule refs
                // still counts as a change and forces a save.
                if (currentPriorityGroupingState.AutoCycledRuleRefs != priorityGroupingState.AutoCycledRuleRefs)
                {
                    currentPriorityGroupingState.AutoCycledRuleRefs = priorityGroupingState.AutoCycledRuleRefs;
                    changeMade = true;
                }
                if (currentPriorityGroupingState.AutoCycleFlag != priorityGroupingState.AutoCycleFlag)
                {
                    currentPriorityGroupingState.AutoCycleFlag = priorityGroupingState.AutoCycleFlag;
                    changeMade = true;
                }
            }
            //Otherwise the input state is a new pair and just add it in and mark that a change was made
            else
            {
                // A state not yet stored is saved as the caller's own instance.
                currentPriorityGroupingState = priorityGroupingState;
                changeMade = true;
            }

            //If changes were made then add the current state list onto the working list and resave it
            //to user preferences
            if (changeMade)
            {
                currentButtonStates.AddUpdateButtonState(currentPriorityGroupingState);

                currentButtonStates.ButtonStates.AddRange(workingButtonStates.ButtonStates);

                // Nothing is written when every field already matched, avoiding a needless
                // preference write.
                SaveToPreferences(currentButtonStates);
            }
        }

        /// <summary>
        /// Saves to UserPreferences
        /// </summary>
        /// <param name="groupingButtonStates"></param>
        public static void SaveToPreferences(GroupingButtonStates groupingButtonStates)
        {
            XElement xElement =
                XElement.Parse(groupingButtonStates.ToXml());
            // Kept in the local preference store only, not the database, and without expiry.
            bool saveToDb = false;
            bool willExpire = false;
            UserPreferences.Set(
                "zenlaDex-PreferencesImpaxListAreaSticky",
                "WorklistGroupingButtonState",
                xElement, saveToDb, willExpire);

        }

        /// <summary>
        /// Filter groupingButtonStates to only return ones from the current cluster
        /// </summary>
        /// <param name="groupingButtonStates"></param>
        /// <returns></returns>
        private static GroupingButtonStates GetGroupingStatesForCurrentCluster(GroupingButtonStates groupingButtonStates)
        {
            GroupingButtonStates gbsForCurrentCluster = new GroupingButtonStates();
            gbsForCurrentCluster.ButtonStates.AddRange(
                groupingButtonStates.ButtonStates.Where(
                     state => Cluster.IsCurrentCluster(state.ClusterId)));
            return gbsForCurrentCluster;
        }


        /// <summary>
        /// Takes input newState and gets the corresponding state from preferences
        /// then sets the activeGroupingState to the state in the preference file
        /// 
        /// activeGroupingstate will return true if a corresponding state exists
        /// otherwise returns false
        /// </summary>
        /// <param name="newState"></param>
        /// <returns></returns>
        public static bool GetGroupingPreferencesForCurrentCluster(PriorityGroupingState newState)
        {

            //Get existing active grouping state
            GroupingButtonStates gbs = GetGroupingStatesForCurrentCluster(Get());
            PriorityGroupingState prevState = null;
            gbs.GetButtonState(newState.WorklistUid, ref prevState);

            if (prevState != null)
            {
                newState.Active = prevState.Active;
                newState.GroupingActive = prevState.GroupingActive;
                newState.ColoringActive = prevState.ColoringActive;
                newState.AutoCycled = prevState.AutoCycled;
                newState.AutoCycledRuleRefs = prevState.AutoCycledRuleRefs;
                newState.AutoCycleFlag = prevState.AutoCycleFlag;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the state from the preferences of the current cluster (see
        /// GetGroupingPreferencesForCurrentCluster).
        /// </summary>
        public static void GetGroupingUserPreferences(ref PriorityGroupingState state)
        {
            GetGroupingPreferencesForCurrentCluster(state);
        }

        /// <summary>
        /// Used to reset the Cluster Id to say this cluster if it is empty
        /// This only should happen when the user upgrades
        /// </summary>
        public static void SetDefaultClusterIds()
        {
            //Take the current GroupingButton States
            GroupingButtonStates gbs = Get();
            Boolean changeMade = false;
            // Entries with a null ClusterId are assigned to the local cluster; an empty string is
            // not treated as missing.
            foreach (PriorityGroupingState state in
                        gbs.ButtonStates.Where(state => state.ClusterId == null))
            {
                state.ClusterId = "LOCALCLUSTER";
                changeMade = true;
            }

            // Saved only if at least one entry was assigned, so calling this repeatedly writes
            // once at most.
            if (changeMade)
                SaveToPreferences(gbs);
        }

        /// <summary>
        /// Given list of invalidUids it cleans up the GroupingButtonStates to only contain valid states
        /// </summary>
        /// <param name="invalidListUids"></param>
        public static void RemoveInvalidStatesForCurrentCluster(IEnumerable<string> invalidListUids)
        {
            GroupingButtonStates gbs = Get();

            
            foreach (String invalidUid in invalidListUids)
            {
                // Only entries of the current cluster are removed; the same uid in other clusters
                // survives. WorklistUid must be non-null for every stored state.
                gbs.ButtonStates.RemoveAll(
                buttonState => buttonState.WorklistUid.Equals(invalidUid) &&
                               Cluster.IsCurrentCluster(buttonState.ClusterId));
            }

            // Saved even when nothing was removed or the uid list is empty.
            SaveToPreferences(gbs);
        }

        /// <summary>
        /// Returns a list of worklist uids in the current cluster
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<String> GetListUidsForCurrentCluster()
        {
            GroupingButtonStates gbs = Get();

            // Lazily evaluated over a snapshot read once; a later preference update is not
            // reflected.
            return gbs.ButtonStates.Where(state => Cluster.IsCurrentCluster( state.ClusterId )).Select(state => state.WorklistUid);
        }

        /// <summary>
        /// Gets the preferences 
        /// </summary>
        /// <returns></returns>
        static GroupingButtonStates Get()
        {
            //Get and save the current list for storing back to preferences later
            XElement xelement =
                UserPreferences.Get(
                "zenlaDex-PreferencesImpaxListAreaSticky",
                "WorklistGroupingButtonState");
            GroupingButtonStates gbs;
            if (xelement != null)
            {
                // Unlike the update path, this reads the first child node of the stored element,
                // which must be the serialised GroupingButtonStates.
                String first = xelement.FirstNode.ToString(SaveOptions.DisableFormatting);
                gbs = new GroupingButtonStates(first);
            }
            else
            {
                gbs = new GroupingButtonStates();
            }
            return gbs;
        }
    }
}
