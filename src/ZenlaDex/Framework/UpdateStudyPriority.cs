using System;
using log4net;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;


namespace ZenlaDex.Framework
{
    /// <summary>
    /// Builds a worklist submenu with stat, medium and low items and passes the chosen priority for
    /// the given studies to an IUpdatePriority.
    /// </summary>
    public class UpdateStudyPriority
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UpdateStudyPriority));

        /// <summary>
        /// The list passed in is kept as it is, and every click sends this same list.
        /// </summary>
        private readonly List<PacsStudy> studies;
        /// <summary>
        /// This must be set before a menu item is clicked, or the click only logs an error.
        /// </summary>
        private IUpdatePriority updatePriority;

        /// <summary>
        /// Something that knows how to update priority...
        /// </summary>
        public IUpdatePriority UpdatePriority
        {
            get { return updatePriority; }
            set { updatePriority = value; }
        }


        /// <summary>
        /// The value (menu text) of the stat priority menu item option.
        /// </summary>
        private readonly String StatMenuText = LR.GetString("LR_STAT_WORKLIST_NOTIFIER") + "!";

        /// <summary>
        /// The value (menu text) of the medium priority menu item option.
        /// </summary>
        private readonly String MediumMenuText = LR.GetString("LR_MEDIUM");

        /// <summary>
        /// The value (menu text) of the low priority menu item option.
        /// </summary>
        private readonly String LowMenuText = LR.GetString("LR_LOW");

        /// <summary>
        /// Construct...
        /// </summary>
        /// <param name="studies"></param>
        public UpdateStudyPriority(List<PacsStudy> studies)
        {
            this.studies = studies;
        }
        

        /// <summary>
        /// Creates a menu item for changing the priority of the studies.
        /// </summary>
        /// <value>menu item.</value>
        public MenuItem UpdateMenuItem
        {
            get
            {
                // All three items share one handler, which tells them apart by their text.
                EventHandler handler = new EventHandler(OnPriorityChangeClicked);

                // Create the stat menu item.
                MenuItem statMenuItem = new MenuItem(StatMenuText,
                    handler);

                MenuItem mediumMenuItem = new MenuItem(MediumMenuText,
                    handler);

                MenuItem lowMenuItem = new MenuItem(LowMenuText,
                    handler);
                
                // The order of this array is the order the items appear in the submenu.
                MenuItem[] menus = new MenuItem[] { statMenuItem, mediumMenuItem, lowMenuItem };

                // A new submenu and new items are built on every get.
                MenuItem subMenu = new MenuItem(LR.GetString("LR_CHANGE_STUDY_PRIORITY"), menus);

                return subMenu;
            }// get
        }// UpdateMenuItem

        /// <summary>
        /// OnPriorityChangeClicked should be called when the stat, medium, or low options
        /// are clicked from the Worklist.  Handles changing a study`s priority to that priority.
        /// </summary>
        /// <param name="sender">what called us</param>
        /// <param name="args">event args</param>
        private void OnPriorityChangeClicked(Object sender,              
             EventArgs args)
        {
            MenuItem targetChangeItem = sender as MenuItem;
            
            StudyPriority priority = StudyPriority.Med;
            // The items are matched on their localized text, so the three texts must differ; a
            // text that matches none falls back to MEDIUM.
            if (targetChangeItem.Text == StatMenuText)
                priority = StudyPriority.High;
            else if(targetChangeItem.Text == MediumMenuText)
                priority = StudyPriority.Med;
            else if(targetChangeItem.Text == LowMenuText)
                priority = StudyPriority.Low;
          
            if (updatePriority != null)
            {
                // The handler is attached only around the call, so a result raised after
                // UpdateStudyPriority returns is not logged here.
                updatePriority.UpdateStudyPriorityResult +=
                    new UpdateStudyPriorityResultHandler(
                    updatePriority_UpdateStudyPriorityResult);
                
                updatePriority.UpdateStudyPriority(studies,priority);
                
                // A new delegate for the same target and method compares equal, so this detaches
                // the handler added above.
                updatePriority.UpdateStudyPriorityResult -=
                    new UpdateStudyPriorityResultHandler(
                    updatePriority_UpdateStudyPriorityResult);
            }
            else
            {
                log.Error("OnPriorityChangeClicked(): " +
                    "could not update priority - no implementor supplied");
            }

        } // OnPriorityChangeClicked

        /// <summary>
        /// Invoked when the priority for the studies has been updated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="priorityWasUpdated"></param>
        private void
        updatePriority_UpdateStudyPriorityResult(object sender, List<PacsStudy> studyList, Boolean priorityWasUpdated, StudyPriority priority)
        {
            // A null list means the updater had no studies to report on.
            if (studyList != null)
            {
                if (priorityWasUpdated)
                {
                    log.Debug("updatePriority_UpdateStudyPriorityResult(): changed priority for: " + 
                        studyList.Count + " to: " + priority.ToString());
                }
                else
                {
                    log.Error("updatePriority_UpdateStudyPriorityResult(): failed to change priority for: " + 
                        studyList.Count + " to: " + priority.ToString());
                }
            } // if Ok
            else
            {
                log.Error("updatePriority_UpdateStudyPriorityResult(): " + 
                    "failed to change priority to: " + priority.ToString());
            }
        }
    }// UpdateStudyPriority
}// ZenlaDex.Framework
