/*
 * Turns a burn selection XML document into media export identifiers and passes them to the media
 * export client so it can prepare volumes. Each study UID in the document is resolved through the
 * PACS study cache. The same client, created once in the constructor from the configured service
 * address, also lists burn jobs, deletes them and lists recorders. The recorder list is fetched
 * once and kept for later calls. Transmit destinations come separately from a network management
 * web service and are wrapped as location entries that display their alias.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Drawing.Imaging;
using log4net;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.MediaExportClient;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// Destination entry built by GetTransmitDestinations; it adds an alias to the inherited AE
	/// identity fields.
	/// </summary>
	public class TransmitLocationInfo : GlobalAeId 
	{
		private string alias = "";
		public string Alias
		{
			get { return alias; }
			set { alias = value; }
		}
		/// <summary>
		/// Returning the alias means any list that shows items through ToString displays the alias
		/// rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return alias;
		}
	}
	
	public class CDDlgModel : BaseModel, ICDDlgModel
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(CDDlgModel));

		public enum ClientSource
		{
			WorkList,
			ImageArea,
			TextArea
		}

		/// <summary>
		/// Shared by all export calls in this model; it is assigned only in the constructor.
		/// </summary>
		private MediaExportClient.MediaExportClient mec;
        /// <summary>
        /// Null until GetRecorders first runs; after that it holds the cached recorder list.
        /// </summary>
        private ArrayList recorders;

        /// <summary>
        /// Returns null if GetRecorders has not yet been called.
        /// </summary>
        public ArrayList Recorders
        {
            get
            {
                return recorders;
            }
        }

		public CDDlgModel() : base()
		{
			Uri remoteUri = ApplicationConfiguration.Current.GetUri("MediaExportService");
			// The service address comes from the "MediaExportService" configuration entry, and
			// both other arguments are passed as null.
			mec = new MediaExportClient.MediaExportClient(null, null, remoteUri);
		}
		#region Public Methods
		/// <summary>
		/// Parses a burn selection document and returns export identifiers, or null when the mode
		/// is not recognised or anything fails, such as malformed XML, a missing required attribute
		/// or a non-numeric reference.
		/// </summary>
		public MediaExportItemIdentifier[] GetMeIdsFromBurnXML(string theBurnDocument)
		{
			MediaExportItemIdentifier[] meIds = null;
			XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// With no resolver set, the parser does not fetch external DTDs or entities referenced
			// by the document.
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.LoadXml(theBurnDocument);
				// On a document this selects only a root element named IMAGE_SELECTION, so the
				// loop runs at most once and one mode branch alone decides the result.
				XmlNodeList itemNodes = xmlDoc.SelectNodes("IMAGE_SELECTION");
				foreach (XmlNode itemNode in itemNodes )
				{
					// The mode is upper-cased with the invariant culture, so "study" and "Study"
					// reach the same branch.
					string mode = (itemNode.Attributes["mode"].Value).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
					if ("STUDY" == mode)
					{
						XmlNode studyNode = itemNode.SelectSingleNode("STUDY");
						string studyUid = studyNode.Attributes["study_uid"].Value;

						// May be null when the study is not in the PACS study cache; the
						// identifier is still built with that null.
						GlobalStudyId gStudyId = GetGlobalStudyId(studyUid);

						meIds = new MediaExportItemIdentifier[1];
						meIds[0] = new MediaExportItemIdentifier();
						meIds[0].GlobalStudyId = gStudyId;
					}
					else if (("SERIES" == mode) || ("KEY_IMAGES" == mode))
					{
						// One identifier per STUDY element, each carrying every series_ref and
						// kosd_ref found on that study's SERIES children; a study with no series
						// gets empty arrays.
						ArrayList idArr = new ArrayList();
						XmlNodeList studyNodes = itemNode.SelectNodes("STUDY");
						foreach (XmlNode studyItemNode in studyNodes)
						{
							string studyUid = studyItemNode.Attributes["study_uid"].Value;
							GlobalStudyId gStudyId = GetGlobalStudyId(studyUid);

							MediaExportItemIdentifier meId = new MediaExportItemIdentifier();
							meId.GlobalStudyId = gStudyId;
							XmlNodeList seriesNodes = studyItemNode.SelectNodes("SERIES");
							ArrayList series = new ArrayList();
							ArrayList keyImageRefs = new ArrayList();
							foreach (XmlNode seriesItemNode in seriesNodes)
							{
								// Either attribute may be missing and only present ones are
								// converted, so the two arrays can differ in length.
								if (seriesItemNode.Attributes["series_ref"] != null)
								{
									series.Add(Convert.ToInt64(seriesItemNode.Attributes["series_ref"].Value, NumberFormatInfo.InvariantInfo));
								}
								if (seriesItemNode.Attributes["kosd_ref"] != null)
								{
									keyImageRefs.Add(Convert.ToInt64(seriesItemNode.Attributes["kosd_ref"].Value, NumberFormatInfo.InvariantInfo));
								}
							}
							long[] seriesArray = (long[])series.ToArray(typeof(System.Int64));
							meId.SeriesRefs = seriesArray;

							long[] keyImageArray = (long[])keyImageRefs.ToArray(typeof(System.Int64));
							meId.KosdRefs = keyImageArray;
							idArr.Add(meId);
						}
						meIds = new MediaExportItemIdentifier[idArr.Count];
						idArr.CopyTo(meIds);
					}
					else if ("IMAGE" == mode)
					{
						// Only the first STUDY, its first SERIES and that series' first
						// IMAGE_ELEMENT are used; if any of them is absent the next access throws
						// and the method returns null.
						XmlNode studyNode = itemNode.SelectSingleNode("STUDY");
						XmlNode seriesNode = studyNode.SelectSingleNode("SERIES");
						XmlNode imageNode = seriesNode.SelectSingleNode("IMAGE_ELEMENT");

						string studyUid = studyNode.Attributes["study_uid"].Value;
						GlobalStudyId gStudyId = GetGlobalStudyId(studyUid);
						// Both arrays have exactly one slot, and when the matching attribute is
						// absent that slot stays 0.
						long [] keyImageRefs = new long [1];
						long [] objRefs = new long [1];

						if (seriesNode.Attributes["kosd_ref"] != null)
						{
							keyImageRefs[0] = Convert.ToInt64(seriesNode.Attributes["kosd_ref"].Value, NumberFormatInfo.InvariantInfo);
						}
						if (imageNode.Attributes["object_ref"] != null)
						{
							objRefs[0] = Convert.ToInt64(imageNode.Attributes["object_ref"].Value, NumberFormatInfo.InvariantInfo);
						}
						meIds = new MediaExportItemIdentifier[1];
						meIds[0] = new MediaExportItemIdentifier();
						meIds[0].GlobalStudyId = gStudyId;
						meIds[0].ObjectRefs = objRefs;
						meIds[0].KosdRefs = keyImageRefs;
					}

					else if ("SELECTED_IMAGES" == mode)
					{
						ArrayList idArr = new ArrayList();

						XmlNodeList studyNodes = itemNode.SelectNodes("STUDY");
						foreach (XmlNode studyItemNode in studyNodes)
						{
							// object_ref values are gathered across all series of the study into
							// one flat array.
							ArrayList objRefs = new ArrayList();
							ArrayList keyImageRefs = new ArrayList();
							string studyUid = studyItemNode.Attributes["study_uid"].Value;
							GlobalStudyId gStudyId = GetGlobalStudyId(studyUid);
							MediaExportItemIdentifier meId = new MediaExportItemIdentifier();
							meId.GlobalStudyId = gStudyId;
							XmlNodeList seriesNodes = studyItemNode.SelectNodes("SERIES");
							foreach (XmlNode seriesNode in seriesNodes)
							{
								XmlNodeList imageNodes = seriesNode.SelectNodes("IMAGE_ELEMENT");
								foreach (XmlNode imageNode in imageNodes)
								{
									if (imageNode.Attributes["object_ref"] != null)
									{
										objRefs.Add(Convert.ToInt64(imageNode.Attributes["object_ref"].Value, NumberFormatInfo.InvariantInfo));
									}
									// The series kosd_ref is added once per image element, not
									// once per series; for example, a series with kosd_ref 7 and
									// three images adds 7, 7, 7.
									if (seriesNode.Attributes["kosd_ref"] != null)
									{
										keyImageRefs.Add(Convert.ToInt64(seriesNode.Attributes["kosd_ref"].Value, NumberFormatInfo.InvariantInfo));
									}
								}
							}
							long[] objRefArray = (long[])objRefs.ToArray(typeof(System.Int64));
							meId.ObjectRefs = objRefArray;

							long[] keyImageArray = (long[])keyImageRefs.ToArray(typeof(System.Int64));
							meId.KosdRefs = keyImageArray;
							idArr.Add(meId);
						}
						meIds = new MediaExportItemIdentifier[idArr.Count];
						idArr.CopyTo(meIds);
					}
				}
			}
			catch (Exception e)
			{
				log.Error("GetMeIdsFromBurnXML():  Exception thrown: "+e.ToString());
				// Failure yields null, the same as an unrecognised mode, so the log is the only
				// place the two cases differ.
				meIds = null;
			}
			return meIds;
		}

		/// <summary>
		/// Sends the job to the export service using the current UI culture. Returns false when the
		/// service could not prepare the volumes.
		/// </summary>
		public bool PrepareLocalVolumes(MediaExportItemIdentifier[] meIds, bool includeViewer, bool includeReports,
                        bool splitPatients, string site, string department, string clinicalContact,
                        string clinicalContactInfo, string technicalContact, string technicalContactInfo,
                        string description, string logoFileName,
                        int mediaCapacity,
                        string selectedLanguage, string cjkRepresentation)
		{
			log.Debug("PrepareLocalVolumes(): calling media export client to prepare cd");
			// The current UI culture is passed alongside selectedLanguage, and the client's
			// boolean is returned unchanged after logging.
			bool result = mec.PrepareVolumes(meIds, includeViewer, includeReports, splitPatients, site, department, clinicalContact,
                                    clinicalContactInfo, technicalContact, technicalContactInfo, description, logoFileName,
                                    CultureInfo.CurrentUICulture, mediaCapacity, selectedLanguage, cjkRepresentation);
			if (result)
			{
				log.Debug("PrepareLocalVolumes(): cd prepared ok");
			}	
			else
			{
				log.Error("PrepareLocalVolumes(): error preparing cd");
			}
			return result;
		}

		public BurnExportJob[] GetBurnExportJobs()
		{
			log.Debug("GetBurnExportJobs(): calling media export client to get the list of export jobs");
			// Passes the client's result straight through with no caching here.
			return mec.GetBurnExportJobs();
		}
		
		public bool DeleteJob(long jobRef)
		{
			log.Debug("DeleteJob(): calling media export client to delete job with ref: "+jobRef);
			// The client removes jobs by array, so the single reference is wrapped in a
			// one-element array.
			long [] jobRefs = new long [1];
			jobRefs[0] = jobRef;
			return mec.RemoveBurnJobs(jobRefs);
		}

		public ArrayList GetRecorders()
		{
			log.Debug("GetRecorders(): calling media export client to get the list of recorders");
			// Only the first call queries the client; later calls return the same list object, so
			// recorders added or removed afterwards are not seen.
			if (recorders == null)
			{
				recorders = new ArrayList();
				foreach (object aRecorder in mec.GetRecorders() )
				{
					recorders.Add(aRecorder);
				}
			}

			return recorders;
		}

		/// <summary>
		/// Looks the study up by UID alone and returns the cached full global id, or null when the
		/// cache has no matching study.
		/// </summary>
		private GlobalStudyId GetGlobalStudyId(string studyUid)
		{
			GlobalStudyId gStudyId = new GlobalStudyId();
			gStudyId.StudyUid = studyUid;
			PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(gStudyId);
            GlobalStudyId id = pacsStudy == null ? null : pacsStudy.GlobalStudyId;
			return id;
		}

		public ArrayList GetTransmitDestinations()
		{
			log.Debug("GetTransmitDestinations(): fetching list of transmit stations");
			ArrayList transmitLocations = new ArrayList();

            // A new web service proxy is created on every call, using the default login session,
            // with its URL taken from configuration.
            NetworkManagementWebService wsNet = new NetworkManagementWebService(LoginSessionManager.GetDefaultSession());
			wsNet.Url = ApplicationConfiguration.Current.GetUri("NetworkManagementWebService").ToString();
			SearchLocationsData locations = wsNet.GetAvailableSearchLocations();
			// A null result from the service gives an empty list rather than null.
			if (locations != null)
			{
				foreach (SearchLocationData dest in locations.Destinations)
				{
					TransmitLocationInfo tli = new TransmitLocationInfo();
					tli.AeRef = dest.ServiceRef;
					tli.AeTitle = dest.AeTitle;
					tli.ClusterId = dest.ClusterId;
					tli.Alias = dest.Alias;
					transmitLocations.Add(tli);
				}
			}
			return transmitLocations;
		}
	#endregion Public Methods
	}
}
