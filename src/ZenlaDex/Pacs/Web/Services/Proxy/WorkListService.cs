/*
 * Client-side SOAP proxy for a remote worklist service. Callers use it to fetch study worklists,
 * edit user, scheduled and cache worklists, read lookup values and manage priority grouping rules.
 * Each remote operation has a blocking method and a Begin/End pair. The blocking method packs its
 * arguments, in declaration order, into an object array and passes it to Invoke. Begin passes the
 * same array to BeginInvoke, and End reads the first element of the response. The class declares
 * no fields, so any shared state, including authentication, lives in the base class that receives
 * the ticket source at construction.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ZenlaDex.Web.Services.Proxy;

using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy
{
    /// <summary>
    /// The binding attribute ties every SoapDocumentMethod below to one named SOAP binding. The
    /// XmlInclude attributes register CacheStudyData, object[] and GlobalFolderId with the XML
    /// serializer. Several operations return an untyped ArrayList, and the serializer can only
    /// rebuild elements whose types it has been told about. A new element type that can appear in
    /// those lists must be added here, or the response cannot be read. DebuggerStepThrough makes
    /// the debugger step over these thin wrappers.
    /// </summary>
    [WebServiceBinding(Name="WorkListWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlInclude(typeof(CacheStudyData))]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(GlobalFolderId))]
    public class WorkListService : QuatenexAuthenticationSoapProxyBase
    {        
        /// <summary>
        /// The constructor does no setup of its own. The ticket source goes to the base class,
        /// which handles authentication for every call made through Invoke and BeginInvoke.
        /// </summary>
        public WorkListService(ITicketSource ticketSource)
            : base (ticketSource)
        {
        }

        /// <summary>
        /// The attribute supplies the SOAP action, the request and response namespaces, literal
        /// encoding and wrapped parameters. The string passed to Invoke names the method that
        /// carries this attribute, so renaming the method means changing that string too.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetWorkList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ArrayList GetWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds)
        {
            // The array order must match the parameter order of this method, because the wrapped
            // request is built from the array by position. Swapping the two elements would
            // serialize the study ids where the metadata is expected.
            object[] results = this.Invoke("GetWorkList", new object[] {
                        workListMetaData,
                        globalStudyIds});
            // With a wrapped response, the return value is the first element of the results. The
            // cast passes a null through but throws InvalidCastException if the response held some
            // other type. The list elements are untyped, so callers must cast each one themselves.
            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// Starts the same operation without blocking. The returned IAsyncResult must later be
        /// handed to EndGetWorkList, and the callback and asyncState are passed through unchanged.
        /// </summary>
        public System.IAsyncResult BeginGetWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetWorkList", new object[] {
                        workListMetaData,
                        globalStudyIds}, callback, asyncState);
        }

        /// <summary>
        /// EndInvoke waits for the call to finish if it is still running and rethrows any fault
        /// raised by the remote call. The result is then unpacked exactly as the blocking version
        /// does it.
        /// </summary>
        public ArrayList EndGetWorkList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// Takes a set of studies and returns the metadata of each worklist the server links to
        /// them. The metadata comes back as a typed array rather than an ArrayList.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetAllWorklistsByStudyID", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public WorkListMetaDataData[] GetAllWorklistsByStudyID(GlobalStudyId[] globalStudyIds)
        {
            // The single argument still has to be wrapped in an object array, because Invoke
            // always takes the parameters as an array.
            object[] results = this.Invoke("GetAllWorklistsByStudyID", new object[] {
                        globalStudyIds});
            return ((WorkListMetaDataData[])(results[0]));
        }

        /// <summary>
        /// Async form of GetAllWorklistsByStudyID; the IAsyncResult it returns must be passed to
        /// the matching End method.
        /// </summary>
        public System.IAsyncResult BeginGetAllWorklistsByStudyID(GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetAllWorklistsByStudyID", new object[] {
                        globalStudyIds}, callback, asyncState);
        }

        /// <summary>
        /// The same cast as the blocking call. A null response gives null, and a differently typed
        /// one throws.
        /// </summary>
        public WorkListMetaDataData[] EndGetAllWorklistsByStudyID(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkListMetaDataData[])(results[0]));
        }


        /// <summary>
        /// Like GetWorkList, but it also sends a timestamp. Callers keep the time of their last
        /// refresh and pass it back here. The proxy does not check the timestamp.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetWorkListUpdates", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ArrayList GetWorkListUpdates(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, System.DateTime previousUpdate)
        {
            // previousUpdate is the third element, matching its place in the signature. The
            // DateTime is boxed and serialized as it is, with no conversion of time zone or kind
            // here.
            object[] results = this.Invoke("GetWorkListUpdates", new object[] {
                        workListMetaData,
                        globalStudyIds,
                        previousUpdate});
            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// The async form takes the same three operation arguments, followed by the callback and
        /// state that every Begin method takes.
        /// </summary>
        public System.IAsyncResult BeginGetWorkListUpdates(
            WorkListMetaDataData workListMetaData, 
            GlobalStudyId[] globalStudyIds, 
            System.DateTime previousUpdate,
            System.AsyncCallback callback, 
            object asyncState)
        {
            return this.BeginInvoke("GetWorkListUpdates", new object[] {
                        workListMetaData,
                        globalStudyIds,
                        previousUpdate}, callback, asyncState);
        }

        /// <summary>
        /// Unpacks the untyped list exactly as GetWorkListUpdates does.
        /// </summary>
        public ArrayList EndGetWorkListUpdates(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ArrayList)(results[0]));
        }


        /// <summary>
        /// Builds a worklist from a list type, a criteria string, the columns to show and a
        /// location instead of saved metadata. The criteria and column names go to the server
        /// verbatim, with no parsing or validation in this proxy.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetAdhocWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ArrayList GetAdhocWorklist(WorkListTypes workListType,
            string                                       criteria,
            string[]                                     visibleColumns,
            GlobalAeId                                   location,
            GlobalStudyId[]                              globalStudyIds)
        {
            // All five values are sent in signature order. A null criteria string or column array
            // is passed on as it is, and the server decides what that means.
            object[] results = this.Invoke("GetAdhocWorklist", new object[] {
                        workListType,
                        criteria,
                        visibleColumns,
                        location,
                        globalStudyIds});
            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// Async form of the ad hoc query. Its operation arguments and their order must stay the
        /// same as in the blocking method.
        /// </summary>
        public System.IAsyncResult BeginGetAdhocWorklist(
            WorkListTypes workListType,
            string         criteria,
            string[]     visibleColumns,
            GlobalAeId    location,
            GlobalStudyId[]   globalStudyIds, 
        System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetAdhocWorklist", new object[] {
                        workListType,
                        criteria,
                        visibleColumns,
                        location,
                        globalStudyIds}, callback, asyncState);
        }

        /// <summary>
        /// Returns the same untyped list as GetAdhocWorklist.
        /// </summary>
        public ArrayList EndGetAdhocWorklist(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// Resolves an accession number and a study UID to one GlobalStudyId. If the service
        /// returns nothing, the reference cast yields null rather than throwing.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetGlobalStudyId", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GlobalStudyId GetGlobalStudyId(string accessionNumber, string studyUid) 
        {
            object[] results = this.Invoke("GetGlobalStudyId", new object[] {
                        accessionNumber,
                        studyUid});
            return ((GlobalStudyId)(results[0]));
        }

        /// <summary>
        /// Both strings go in one array, in the same order as in the blocking call.
        /// </summary>
        public System.IAsyncResult BeginGetGlobalStudyId(string accessionNumber, string studyUid, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("GetGlobalStudyId", new object[] {
                        accessionNumber, studyUid}, callback, asyncState);
        }

        /// <summary>
        /// Unpacks the resolved id from the first response element.
        /// </summary>
        public GlobalStudyId EndGetGlobalStudyId(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((GlobalStudyId)(results[0]));
        }

        /// <summary>
        /// Unlike GetWorkList, this sends a reason string with the request and gets back an array
        /// of study ids instead of a list of rows.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetEmergencyWorkList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GlobalStudyId[] GetEmergencyWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, string reason)
        {
            // The reason is the last element, after the metadata and the study ids.
            object[] results = this.Invoke("GetEmergencyWorkList", new object[] {
                        workListMetaData,
                        globalStudyIds,
                        reason});

            return ((GlobalStudyId[])(results[0]));
        }

        /// <summary>
        /// Async form of the emergency worklist call. It needs the same reason argument.
        /// </summary>
        public System.IAsyncResult BeginGetEmergencyWorkList(
            WorkListMetaDataData workListMetaData,
            GlobalStudyId[]      globalStudyIds,
            string               reason,
            System.AsyncCallback callback,
            object               asyncState)
        {
            return this.BeginInvoke("GetEmergencyWorkList", new object[] {
                        workListMetaData,
						globalStudyIds,
                        reason}, callback, asyncState);
        }

        /// <summary>
        /// Same unpacking as the blocking emergency call.
        /// </summary>
        public GlobalStudyId[] EndGetEmergencyWorkList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((GlobalStudyId[])(results[0]));
        }	   

        /// <summary>
        /// Emergency form of the ad hoc query: the five ad hoc arguments plus a reason, returning
        /// study ids.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetEmergencyAdhocWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GlobalStudyId[] GetEmergencyAdhocWorklist(
                                                         WorkListTypes workListType,
                                                         string                                       criteria,
                                                         string[]                                     visibleColumns,
                                                         GlobalAeId                                   location,
                                                         GlobalStudyId[]                              globalStudyIds,
                                                         string reason)
        {
            // Six elements, in the order the method declares them. The reason comes last here as
            // well.
            object[] results = this.Invoke("GetEmergencyAdhocWorklist", new object[] {
                        workListType,
                        criteria,
                        visibleColumns,
                        location,
                        globalStudyIds,
                        reason});
            return ((GlobalStudyId[])(results[0]));
        }
   

        /// <summary>
        /// The Begin/End names here differ from the blocking method, but the operation string is
        /// still GetEmergencyAdhocWorklist. That string is how the async call finds the SOAP
        /// metadata on the blocking method. If that method is renamed, this string must change with
        /// it.
        /// </summary>
        public System.IAsyncResult BeginGetEmergencyAdhocWorklistByTypeAndLocation(
            WorkListTypes workListType,
            string                                       criteria,
            string[]                                     visibleColumns,
            GlobalAeId                                   location,
            GlobalStudyId[]                              globalStudyIds,
            string         reason,
            System.AsyncCallback callback, object asyncState)
        {
            // The same six arguments and order as the blocking call, followed by the callback and
            // state.
            return this.BeginInvoke("GetEmergencyAdhocWorklist", new object[] {
                        workListType,
                        criteria,
                        visibleColumns,
                        location,
                        globalStudyIds,
                        reason}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginGetEmergencyAdhocWorklistByTypeAndLocation and returns the same study id
        /// array as GetEmergencyAdhocWorklist.
        /// </summary>
        public GlobalStudyId[] EndGetEmergencyAdhocWorklistByTypeAndLocation(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((GlobalStudyId[])(results[0]));
        }


		/// <summary>
		/// Same arguments as GetWorkList, but it calls the scheduled-worklist operation and returns
		/// its rows as an untyped list.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/GetScheduledWorkList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ArrayList GetScheduledWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds)
        {
            // The two-element array matches the parameter order.
            object[] results = this.Invoke("GetScheduledWorkList", new object[] {
                        workListMetaData,
                        globalStudyIds
							});

            return ((ArrayList)(results[0]));
        }

        /// <summary>
        /// Async form of the scheduled worklist query.
        /// </summary>
        public System.IAsyncResult BeginGetScheduledWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetScheduledWorkList", new object[] {
                        workListMetaData,
                        globalStudyIds}, callback, asyncState);
        }

        /// <summary>
        /// Unpacks the scheduled rows from the first response element.
        /// </summary>
        public ArrayList EndGetScheduledWorkList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ArrayList)(results[0]));
        }

		/// <summary>
		/// Adds studies to a scheduled list chosen by a numeric reference, for a given date. It
		/// returns nothing, so failures show up only as exceptions from Invoke.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/AddStudiesToScheduledWorkList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void AddStudiesToScheduledWorkList(long scheduledListRef,DateTime scheduledDate, GlobalStudyId[] globalStudyIds)
		{
			// The results are not read, because a void operation's response has no return value.
			this.Invoke("AddStudiesToScheduledWorkList", new object[] {
																	  scheduledListRef,
																	  scheduledDate,
																	  globalStudyIds});
		}

		/// <summary>
		/// Async form. Its arguments are the list reference, the date and the studies, in that
		/// order.
		/// </summary>
		public System.IAsyncResult BeginAddStudiesToScheduledWorkList(long scheduledListRef, System.DateTime scheduledDate, GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("AddStudiesToScheduledWorkList", new object[] {
																					  scheduledListRef,
																					  scheduledDate,
																					  globalStudyIds}, callback, asyncState);
		}

		/// <summary>
		/// This must still be called, even with no result, so that a fault from the remote call is
		/// rethrown to the caller.
		/// </summary>
		public void EndAddStudiesToScheduledWorkList(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Removes studies by their UID strings rather than by GlobalStudyId. The list is also
		/// chosen by a string UID, unlike the numeric reference used for scheduled lists.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/RemoveStudiesFromWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void RemoveStudiesFromWorklist(string listUid, string[] studyUIDs)
		{
			// The list UID comes first, then the array of study UIDs.
			this.Invoke("RemoveStudiesFromWorklist", new object[] {
																	  listUid,
																	  studyUIDs});
		}

		/// <summary>
		/// Async form of RemoveStudiesFromWorklist.
		/// </summary>
		public System.IAsyncResult BeginRemoveStudiesFromWorklist(string listUid, string[] studyUIDs, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("RemoveStudiesFromWorklist", new object[] {
																				  listUid,
																				  studyUIDs}, callback, asyncState);
		}

		/// <summary>
		/// Observes completion and any error of the removal.
		/// </summary>
		public void EndRemoveStudiesFromWorklist(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Clears a list given by UID. The only argument is still sent inside an array.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/RemoveAllStudiesFromWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void RemoveAllStudiesFromWorklist(string listUid)
		{
			this.Invoke("RemoveAllStudiesFromWorklist", new object[] {
																		 listUid});
		}

		/// <summary>
		/// Async form of the clear-list call.
		/// </summary>
		public System.IAsyncResult BeginRemoveAllStudiesFromWorklist(string listUid, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("RemoveAllStudiesFromWorklist", new object[] {
																					 listUid}, callback, asyncState);
		}

		/// <summary>
		/// Call this to learn whether the clear succeeded. Otherwise a server fault goes unnoticed.
		/// </summary>
		public void EndRemoveAllStudiesFromWorklist(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// The reverse shape of the add calls: one study UID is removed from several scheduled
		/// lists, given by their numeric references.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/RemoveStudyFromScheduledWorklists", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void RemoveStudyFromScheduledWorklists(long[] listRefs, string studyUID)
		{
			// The list references come first, then the single study UID.
			this.Invoke("RemoveStudyFromScheduledWorklists", new object[] {
																			  listRefs,
																			  studyUID});
		}

		/// <summary>
		/// Async form, with the same argument order.
		/// </summary>
		public System.IAsyncResult BeginRemoveStudyFromScheduledWorklists(long[] listRefs, string studyUID, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("RemoveStudyFromScheduledWorklists", new object[] {
																						  listRefs,
																						  studyUID}, callback, asyncState);
		}

		/// <summary>
		/// Completes the async removal and rethrows any remote fault.
		/// </summary>
		public void EndRemoveStudyFromScheduledWorklists(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Adds studies to a user list given by string UID. It returns nothing, so errors appear as
		/// exceptions.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/AddStudiesToUserWorkList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void AddStudiesToUserWorkList(string listUid, GlobalStudyId[] globalStudyIds)
		{
			// The two-element array matches the declared order.
			this.Invoke("AddStudiesToUserWorkList", new object[] {
																	 listUid,
																	 globalStudyIds});
		}

		/// <summary>
		/// Async form of AddStudiesToUserWorkList.
		/// </summary>
		public System.IAsyncResult BeginAddStudiesToUserWorkList(string listUid, GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("AddStudiesToUserWorkList", new object[] {
																				 listUid,
																				 globalStudyIds}, callback, asyncState);
		}

		/// <summary>
		/// Completes the async add and rethrows any remote fault.
		/// </summary>
		public void EndAddStudiesToUserWorkList(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

 		/// <summary>
 		/// The operation takes no parameters, so an empty array is sent and the whole response is
 		/// returned as a DataSet.
 		/// </summary>
 		[SoapDocumentMethod("http://www.quatenex.com/hc/GetLUTValues", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSet GetLUTValues()
        {
            object[] results = this.Invoke("GetLUTValues", new object[0]);
            return ((DataSet)(results[0]));
        }

        /// <summary>
        /// The async form also sends an empty parameter array.
        /// </summary>
        public System.IAsyncResult BeginGetLUTValues(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetLUTValues", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Same unpacking as the blocking call. A null response gives a null DataSet.
        /// </summary>
        public DataSet EndGetLUTValues(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSet)(results[0]));
        }


        /// <summary>
        /// The blocking form returns the rules as a typed generic list, cast directly from the
        /// response.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetAllPriorityGroupingRules", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public List<WorklistPriorityGroupingRule> GetAllPriorityGroupingRules()
        {
            object[] results = this.Invoke("GetAllPriorityGroupingRules", new object[0]);
            return (List<WorklistPriorityGroupingRule>)(results[0]);
        }

        /// <summary>
        /// Async form of reading all priority grouping rules.
        /// </summary>
        public System.IAsyncResult BeginGetAllPriorityGroupingRules(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetAllPriorityGroupingRules", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Unlike the blocking form, this returns an ArrayList. It copies whatever the response
        /// holds into a new ArrayList if that value is an ICollection. For example, a response list
        /// of three rules gives an ArrayList holding the same three rule references. A null
        /// response, or one that is not a collection, gives null instead of throwing.
        /// </summary>
        public ArrayList EndGetAllPriorityGroupingRules(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            ICollection rules = results[0] as ICollection;
            return rules == null ? null : new ArrayList(rules);
        }

        /// <summary>
        /// Sends one rule and returns the integer the service reports. The value is unboxed, so a
        /// missing result throws rather than reading as zero.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/UpdatePriorityGroupingRule", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int UpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            object[] results = this.Invoke("UpdatePriorityGroupingRule", new object[] {rule});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Async form of the rule update.
        /// </summary>
        public System.IAsyncResult BeginUpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdatePriorityGroupingRule", new object[] {rule}, callback, asyncState);
        }

        /// <summary>
        /// Unboxes the integer result in the same way as the blocking call.
        /// </summary>
        public int EndUpdatePriorityGroupingRule(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Returns the rule object the service sends back after the insert, not the instance passed
        /// in. Callers should use the returned object.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/InsertPriorityGroupingRule", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public WorklistPriorityGroupingRule InsertPriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            object[] results = this.Invoke("InsertPriorityGroupingRule", new object[] {
						rule});
            return ((WorklistPriorityGroupingRule)(results[0]));
        }

        /// <summary>
        /// Async form of the rule insert.
        /// </summary>
        public System.IAsyncResult BeginInsertPriorityGroupingRule(WorklistPriorityGroupingRule rule, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("InsertPriorityGroupingRule", new object[] {rule}, callback, asyncState);
        }

        /// <summary>
        /// Unpacks the rule object returned by the server.
        /// </summary>
        public WorklistPriorityGroupingRule EndInsertPriorityGroupingRule(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorklistPriorityGroupingRule)(results[0]));
        }

        /// <summary>
        /// Like the update, this unboxes an integer result, and a missing value throws.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/DeletePriorityGroupingRule", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int DeletePriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            object[] results = this.Invoke("DeletePriorityGroupingRule", new object[] {rule});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Async form of the rule delete.
        /// </summary>
        public System.IAsyncResult BeginDeletePriorityGroupingRule(WorklistPriorityGroupingRule rule, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DeletePriorityGroupingRule", new object[] {rule}, callback, asyncState);
        }

        /// <summary>
        /// Unboxes the delete result.
        /// </summary>
        public int EndDeletePriorityGroupingRule(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Sends the whole list of rules in one call and returns the service's boolean answer
        /// unboxed.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/ImportPriorityGroupingRules", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ImportPriorityGroupingRules(List<WorklistPriorityGroupingRule> rules)
        {
            object[] results = this.Invoke("ImportPriorityGroupingRules", new object[] { rules });
            return (bool)(results[0]);
        }

        /// <summary>
        /// Async form of the import. The list is the only operation argument.
        /// </summary>
        public System.IAsyncResult BeginImportPriorityGroupingRules(List<WorklistPriorityGroupingRule> rules, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ImportPriorityGroupingRules", new object[] {rules}, callback, asyncState);
        }

        /// <summary>
        /// The blocking form returns a bool, but this End method turns it into an int: true gives 1
        /// and false gives 0.
        /// </summary>
        public int EndImportPriorityGroupingRules(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0])) ? 1 : 0;
        }


		//new functionality related to caching
		[SoapDocumentMethod("http://www.quatenex.com/hc/AddStudiesToCacheWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void AddStudiesToCacheWorklist(string listUid, GlobalStudyId[] globalStudyIds,string relevantPriorRules)		
		{
			// The rule string is passed through unchanged as the third element, after the list UID
			// and the study ids. The call returns nothing.
			this.Invoke("AddStudiesToCacheWorklist", new object[] { listUid, globalStudyIds, relevantPriorRules });
		}

		/// <summary>
		/// Async form of the cache add, with the same three arguments in the same order.
		/// </summary>
		public System.IAsyncResult BeginAddStudiesToCacheWorklist(string listUid, GlobalStudyId[] globalStudyIds,string relevantPriorRules, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("AddStudiesToCacheWorklist", new object[] {
																				  listUid,
																				  globalStudyIds,
																				  relevantPriorRules }, callback, asyncState);
		}

		/// <summary>
		/// Completes the cache add. This is the only way a caller using the async form sees a
		/// remote failure.
		/// </summary>
		public void EndAddStudiesToCacheWorklist(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}
	}
}
