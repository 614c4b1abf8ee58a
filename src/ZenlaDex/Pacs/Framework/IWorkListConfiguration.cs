using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    public interface IWorkListConfiguration
    {
        // Worklist titles to load
        List<WorkListMetaData> SelectedScheduledWorkListsToLoad {get;set;}
        List<WorkListMetaData> StandardWorkListsToLoad {get;set;}
        List<WorkListMetaData> LocalCacheWorkListsToLoad {get;set;}
        /// <summary>
        /// A single entry, unlike the list-valued properties beside it.
        /// </summary>
        WorkListMetaData PersonalCycleListMetaData { get; set; }
        List<WorkListMetaData> UserWorkListsToLoad {get;set;}

        bool IncludeRelevantStudies { get; set; }        

        /// <summary>
        /// Untyped ArrayList: elements are not type-checked, so readers must cast each one.
        /// </summary>
        ArrayList ScheduledWorkListColumns { get; set; }
        ArrayList SimpleFinderColumns { get; set; }

        /// <summary>
        /// Get-only flags; they cannot be switched through this interface.
        /// </summary>
        bool UsingImpaxRisWorklists { get; }
        bool UsingImpaxTeachingFiles { get; }
        bool UsingImpaxRIS { get; }

        /// <summary>
        /// Working with the ApplicationContext object in order to update the SelectedScheduledWorkListsToLoad - Personal Cycle List 
        /// we are exposing the PersonalCycleListWorklist
        /// This object is a ScheduledWorkListItem 
        /// </summary>
        object PersonalCycleListWorklist { get; set; }

    }
}
