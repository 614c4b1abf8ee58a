using System;
using System.Collections;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Sound;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Security;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging;
using log4net;


namespace ZenlaDex.Framework
{
	/// <summary>
	/// Determines whether shared workflow is enabled for a study,
	/// based on the authorization of the current user.
	/// </summary>
	public class SharedWorkflow
	{
		/// <summary>
		/// Shared workflow is on only when the current login session is authorized for this right
		/// on the given study.
		/// </summary>
		public static bool EnableSharedWorkflow(GlobalStudyId gsid)
		{
			return LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW", gsid);
		}
	}


    // Summary:
    //     Represents the method that handles the event declared to manage the operations
    //     to perform after the worklist is cleared.
    public class WorkListClearedEventArgs : ApplicationEventArgs
    {
        // Summary:
        //     Gets the status of the worklist clear.
        //
        // Returns:
        //     System.Boolean
        public bool ClosingDisplay { get; set; }

        /// <summary>
        /// ClosingDisplay defaults to false with this constructor.
        /// </summary>
        public WorkListClearedEventArgs()
            : base ( "WorkListCleared" )
        {
        }

        public WorkListClearedEventArgs ( bool closingDisplay )
            : base ( "WorkListCleared" )
        {
            this.ClosingDisplay = closingDisplay;
        }
    }

    public class StudyInViewEventArgs : ApplicationEventArgs
    {
        public StudyInViewEventArgs( PatientStudyList patient, PacsStudy[] studies)
            : base( "StudyInView" )
        {
            this.CurrentPatient = patient;
            this.SelectedStudyOnScreen = studies;
        }
        public PatientStudyList CurrentPatient { get; set; }
        public PacsStudy[] SelectedStudyOnScreen { get; set; }
    }
	

    /// <summary>
    /// Represents the method that handles the event declared when an item has been removed from the worklist.
    /// </summary>
    public class WorkListItemRemovedEventArgs : ApplicationEventArgs
    {
        public WorkListItemRemovedEventArgs(IWorkListItem item) : base( "StudyRemoved" )
        {
            this.WorkListItem = item;
        }
        public IWorkListItem WorkListItem { get; set; }
    }

    /// <summary>
    /// Represents the method that handles the event declared when items have been removed from a particular patient from the worklist.
    /// </summary>
    public class WorkListPatientRemovedEventArgs : ApplicationEventArgs
    {
        public WorkListPatientRemovedEventArgs(PatientStudyList patientStudyList) : base( "PatientRemoved" )
        {
            this.Patient = patientStudyList;
        }

        public PatientStudyList Patient { get; private set; }
    }

    /// <summary>
    /// Represents the method that handles the UpdateTimingLog event. Allows modules to know
    /// what log level image server thinks UpdateTimingLog should be set to.
    /// </summary>
    public class TimingLogLevelEventArgs : ApplicationEventArgs
    {
        public TimingLogLevelEventArgs(int logLevelArg) : base("TimingLogLevel")
        {
            this.LogLevel = logLevelArg;
        }

        public int LogLevel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="ZenlaDex.Messaging.ServiceEventHandler"/> Event.
    /// </summary>
    public class StatusUpdateEventArgs : ApplicationEventArgs
    {

	/// <summary>
	/// Constructor of the object.
	/// </summary>
	/// <param name="item"><see cref="IWorkListItem"/></param>
	/// <param name="status">ZenlaDex.Clinical.Data.PacsStudyStatus</param>
		  public StatusUpdateEventArgs(IWorkListItem item, PacsStudyStatus status) : base("StatusUpdate")
	      {
			// This path fills in User and StationIP from the default login session and the local
			// host, unlike the four-argument constructor.
			init(CreateSingleItemList(item), status);
		  }


	/// <summary>
	/// Constructor of the object.
	/// </summary>
	/// <param name="items">System.Collections.ArrayList of <see cref="IWorkListItem"/></param>
	/// <param name="status">ZenlaDex.Clinical.Data.PacsStudyStatus</param>
		  public StatusUpdateEventArgs(ArrayList items, PacsStudyStatus status) : base("StatusUpdate")
	      {
			init(items,status);
		  }

		  /// <summary>
		  /// User and station are taken as given here, with no session or DNS lookup.
		  /// </summary>
		  public StatusUpdateEventArgs(IWorkListItem item, PacsStudyStatus status,string user,string station) : base("StatusUpdate")
	      {
			Items = CreateSingleItemList(item);
			Status = status;
			this.User = user;
			StationIP = station;
		  }

          /// <summary>
          /// Auto navigation is on unless a handler or the sender turns it off.
          /// </summary>
          private bool doAutoNavigation = true;
          public bool DoAutoNavigation
          {
              get { return this.doAutoNavigation; }
              set { this.doAutoNavigation = value; }
          }	

		public PacsStudyStatus Status {get; set;}
		public ArrayList Items {get; set;}
		public string User {get; private set;}
		public string StationIP {get; private set;}

        /// <summary>
        /// Forces the update of the aggregated study status even if the study status and autonavigation have not been changed
        /// </summary>
        public bool ForceUpdate { get; set; }

		// common code put to reduce code duplication for initializing a
		// StatusUpdateEventArgs
		private void init(ArrayList items, PacsStudyStatus pacsStudyStatus) {
		  	// Parameter StationIP is an address used to determine the physical location of the client;
			// Parameter User is used to authorize a change in cached study state;
			// account and hostname might be unreliable.

            Items = items;
            Status = pacsStudyStatus;
            // Builds "user@domain". Two calls to GetDefaultSession are made, so both parts come
            // from whatever session is the default at each call.
            this.User = LoginSessionManager.GetDefaultSession().UserId + "@" + LoginSessionManager.GetDefaultSession().Domain; 

            // determine station ip                        
            System.Net.IPAddress[] ipHostEntries;
            // Resolves the local host name, which can block or throw. The first address returned
            // is used and may be IPv6. With no addresses, StationIP stays null.
            ipHostEntries = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
            if ( ipHostEntries.Length > 0)
            {
                StationIP = ipHostEntries[0].ToString();
            }
        }

		private static ArrayList CreateSingleItemList(IWorkListItem item) {
			// Wraps a single item so both constructors hand init the same ArrayList shape.
			ArrayList itemList = new ArrayList {item};
			return itemList;
		}
	}

    public class UpdateGuiStatusEventArgs : ApplicationEventArgs
    {
		  public UpdateGuiStatusEventArgs(IWorkListItem item, PacsStudyStatus status) : base("UpdateGuiStatus")
	      {
			Item = item;
			Status = status;
		  }

		public PacsStudyStatus Status {get; set;}
		public IWorkListItem Item {get; set;}
	 }

    public class ClaimOrUnclaimStudiesEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// Carries the claim or unclaim action, the affected studies and the physician's name.
        /// </summary>
        public ClaimOrUnclaimStudiesEventArgs(ClaimOrUnclaim action, ArrayList studies, string physicianName)
            : base("ClaimOrUnclaimStudies")
        {
            Action = action;
            Studies = studies;
            PhysicianName = physicianName;
		}

        public ClaimOrUnclaim Action { get; set; }
        public ArrayList Studies { get; set; }
        public string PhysicianName { get; set; }
	}

    public class LaunchExportDialogEventArgs : ApplicationEventArgs
    {
        //This class is created for passing user selected studies present in multiple worklist rows to export dialog.
        public LaunchExportDialogEventArgs(WorkListMetaData exportListMetaData, string queryCriteria, ArrayList selectedItemsXml) : base("LaunchExportDialog")
        {
            ExportListMetadata = exportListMetaData;
            QueryCriteria = queryCriteria;
            SelectedItems = selectedItemsXml;
        }
        public string QueryCriteria { get; private set; }
        public WorkListMetaData ExportListMetadata { get; private set; }
        public ArrayList SelectedItems { get; private set; }
    }

}
