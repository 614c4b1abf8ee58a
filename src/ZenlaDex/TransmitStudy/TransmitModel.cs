/*
 * Collects what the user chose to send and sends it to a remote station through the study
 * operations service. Either StudiesToTransmit or SelectionXML fills the shared state: the
 * selection scope, the verified study list, the primary object refs and the additional GSPS and SR
 * refs. Each setter clears the refs first, so the last one set wins. GetAvailableLocations merges
 * stored destinations with what the network service reports, rewrites the preference when entries
 * change, and hands the visible list to locationsRetrieved. Transmit then picks study, series or
 * per-object calls by scope and finishes with the additional refs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.Xml.XPath;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TransmitStudy
{
	public class TransmitModel : BaseModel
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(TransmitModel));

		/// <summary>
		/// Pairs a series or image ref with the kosd_ref of its SERIES element; kosdRef is -1 when
		/// that attribute is absent, not numeric or not positive, and additional objects are sent
		/// with -1.
		/// </summary>
		private struct ObjectRefStruct
		{
			public long objectRef;
			public long kosdRef;

			public ObjectRefStruct(long thisObjectRef, long thisKosdRef)
			{
				objectRef = thisObjectRef;
				kosdRef = thisKosdRef;
			}
		}

		private const string ClusterIdAttributeName = "clusterID";
		/// <summary>
		/// Scope taken from the selection's mode attribute; STUDY, SERIES and KEY_IMAGES get their
		/// own Transmit branches, and any other value is sent object by object. Both setters reset
		/// it to STUDY.
		/// </summary>
		private string selectionScope = "STUDY";
		/// <summary>
		/// Studies that passed VerifyStudy; null until a setter runs, and holding at most one study
		/// when filled from selection XML.
		/// </summary>
		private ArrayList studiesToTransmit;
		/// <summary>
		/// Primary refs: series_ref values in SERIES and KEY_IMAGES scope, object_ref values
		/// otherwise; NumberOfObjects counts these.
		/// </summary>
		private ArrayList objectRefs = new ArrayList();
		/// <summary>
		/// GSPS and SR refs found on image elements; they are sent after the main branch and are
		/// not counted by NumberOfObjects.
		/// </summary>
		private ArrayList additionalObjectRefs = new ArrayList();

		/// <summary>
		/// A destination as shown in the UI: the AE identity plus an alias, which ToString returns
		/// so list controls display it.
		/// </summary>
		internal class TransmitLocationInfo : GlobalAeId
		{
			public TransmitLocationInfo()
			{
				// location names in the pref file can be null
				// but in the list we use in the UI in various places should fallback to empty string
				this.Alias = "";
			}
			public string Alias { get; set; }
			public override string ToString()
			{
				return this.Alias;
			}
		}

		/// <summary>
		/// Keeps a parsed destination next to the XML node it came from, so kept entries can be
		/// written back to preferences unchanged apart from an added clusterID.
		/// </summary>
		private class TransmitLocationPreferenceItem
		{

			public TransmitLocationInfo TransmitLocationInfo { get; private set; }
			public XmlNode TransmitLocationNode { get; private set; }
			public TransmitLocationPreferenceItem(TransmitLocationInfo transmitLocationInfo, XmlNode transmitLocationXml)
			{
				this.TransmitLocationInfo = transmitLocationInfo;
				this.TransmitLocationNode = transmitLocationXml;
			}
		}

		internal delegate void LocationsRetrievedDelegate(IEnumerable<TransmitLocationInfo> locations);

		/// <summary>
		/// Raised at the end of GetAvailableLocations with the destinations that may be offered,
		/// but only when a handler is attached.
		/// </summary>
		internal event LocationsRetrievedDelegate locationsRetrieved;

		/// <summary>
		/// Sticky preference for the last chosen destination; it reads as null when nothing is
		/// stored.
		/// </summary>
		internal string LastTransmitLocation
		{
			get
			{
				XmlNode elem = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "LastTransmitLocation", false);
				if (elem != null)
				{
					return elem.InnerText;
				}

				return null;
			}
			set
			{
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "LastTransmitLocation", value, false);
			}
		}

		/// <summary>
		/// Returns true only when the study is in PacsStudyCache, the user holds the transmit right
		/// for it, and it is not on CD. An uncached study returns false without a reject entry. A
		/// refused one appends its accession number and a comma, so refusing A1 and then A2 gives
		/// "A1, A2, ".
		/// </summary>
		private bool VerifyStudy(GlobalStudyId gsid)
		{
			PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsid);
			if (pacsStudy != null)
			{
				if (!LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TRANSMIT", gsid) ||
					pacsStudy.StudyIsOnCD)
				{
					StudiesToReject += (pacsStudy.ColumnData["study.accession_number"] as string);
					StudiesToReject += ", ";
				}
				else
					return true;
			}
			return false;
		}

		/// <summary>
		/// Built up by VerifyStudy and reset to empty before each verification pass.
		/// </summary>
		internal string StudiesToReject
		{
			get;
			private set;
		}

		internal ArrayList StudiesToTransmit
		{
			set
			{
				// Clearing both ref lists and forcing STUDY scope drops any earlier XML selection,
				// so Transmit then sends whole studies only.
				this.objectRefs.Clear();
				this.additionalObjectRefs.Clear();
				selectionScope = "STUDY";
				studiesToTransmit = new ArrayList();
				StudiesToReject = "";
				// Each id is screened: three ids with one unauthorized leave two studies to send
				// and one reject entry.
				foreach (GlobalStudyId gsid in value)
				{
					if (VerifyStudy(gsid))
						studiesToTransmit.Add(gsid);
				}
			}
		}

		internal string SelectionXML
		{
			set
			{
				// The parser overwrites this STUDY default with the mode attribute; if the XML
				// lacks the description or its mode, the default stays.
				this.objectRefs.Clear();
				this.additionalObjectRefs.Clear();
				this.selectionScope = "STUDY";
				ParseSelectionXML(value);
			}
		}

		internal long NumberOfObjects
		{
			get
			{
				// In STUDY scope this counts studies, otherwise primary refs only: a SERIES
				// selection with two series and one GSPS ref reports 2.
				if (selectionScope.Equals("STUDY"))
				{
					return studiesToTransmit.Count;
				}
				return objectRefs.Count;
			}
		}

		internal TransmitModel()
		{
		}

		internal void GetAvailableLocations(INetworkManagementService networkManagementService)
		{
			XmlNode elem = UserPreferences.Get("zenlaDex-PreferencesImpaxTransmitLocations", "Locations", false);
			List<TransmitLocationPreferenceItem> allowedLocations = new List<TransmitLocationPreferenceItem>();
			bool updatePreference = false;

			if (elem != null)
			{
				XmlDocument doc = new XmlDocument();
				try
				{
					// Working on a copy lets missing clusterID attributes be added without
					// touching the preference until a rewrite is decided. If loading fails, the
					// error is logged and the copy stays empty, so no stored destinations are
					// used.
					doc.LoadXml(elem.OuterXml);
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "GetAvailableLocations: ", true);
				}

				// Lets parse through the whole element to get the different Locations
				foreach (XmlNode locationNode in doc.SelectNodes("Locations/Location"))
				{
					//give nodes without cluster id the local cluster
					if (locationNode.Attributes[ClusterIdAttributeName] == null)
					{
						// Entries without a cluster are taken as local; the added attribute is
						// saved later because updatePreference is set.
						XmlAttribute clusterId = doc.CreateAttribute(ClusterIdAttributeName);
						clusterId.Value = "LOCALCLUSTER";
						locationNode.Attributes.Append(clusterId);
						updatePreference = true;
					}
					allowedLocations.Add(new TransmitLocationPreferenceItem(ConvertXml(locationNode), locationNode));
				}
			}

			// The service is queried even when no destinations are stored; in that case the UI
			// receives an empty list.
			SearchLocationsData searchLocationsData = networkManagementService.GetAvailableSearchLocations();
			List<TransmitLocationInfo> locationsToBeShownInUi = new List<TransmitLocationInfo>();

			StringBuilder destinationsInCurrentClusterConfigFile = new StringBuilder();
			foreach (TransmitLocationPreferenceItem transmitLocationPreferenceItem in allowedLocations)
			{
				TransmitLocationInfo allowedLocation = transmitLocationPreferenceItem.TransmitLocationInfo;
				var destinationPrefNode = transmitLocationPreferenceItem.TransmitLocationNode;
				// Destinations of other clusters cannot be checked here, so they are kept in the
				// preference but not offered in the UI.
				if (!Cluster.IsCurrentCluster(allowedLocation.ClusterId))
				{
					destinationsInCurrentClusterConfigFile.Append(destinationPrefNode.OuterXml);
				}
				//If the location is part of our own cluster, check whether it still exists
				else
				{
					// A local destination survives only if the service lists one with an equal
					// cluster id and the same AE title; a null Destinations list drops every local
					// entry.
					bool isDestinationInNetworkSearchData =
						searchLocationsData.Destinations != null &&
						searchLocationsData.Destinations.Any(
							clusterLocation =>
							Cluster.IdsEqual(allowedLocation.ClusterId, clusterLocation.ClusterId)
							&& allowedLocation.AeTitle == clusterLocation.AeTitle);
					if (isDestinationInNetworkSearchData)
					{
						destinationsInCurrentClusterConfigFile.Append(destinationPrefNode.OuterXml);
						locationsToBeShownInUi.Add(allowedLocation);
					}
					else
					{
						log.InfoFormat("{0}removing destination[{1}] from preferences because it is part of our cluster ([{2}]) but was not returned from the network service.",
							"GetAvailableLocations: ",
							allowedLocation.AeTitle, Cluster.CurrentId); 
						updatePreference = true;
					}
				}
			}
			if (updatePreference)
			{
				bool createNotFound = false;
				bool saveNow = false;
				// With createNotFound false, a null result is treated as failure and throws rather
				// than creating the element.
				XmlElement transmitPrefElement = UserPreferences.GetForUpdate("zenlaDex-PreferencesImpaxTransmitLocations", "Locations", createNotFound, saveNow);
				if (transmitPrefElement == null)
				{
					throw new ApplicationException("failed to get zenlaDex-PreferencesImpaxTransmitLocations, Locations for update");
				}
				// Replacing the inner XML with the kept nodes persists both the removals and the
				// clusterID attributes added above.
				transmitPrefElement.InnerXml = destinationsInCurrentClusterConfigFile.ToString();
			}
			if (locationsRetrieved != null)
			{
				locationsRetrieved(locationsToBeShownInUi);
			}
		}

		/// <summary>
		/// aeRef is optional, but aeTitle, clusterID and alias must exist, or reading Value on the
		/// missing attribute throws NullReferenceException; the caller guarantees clusterID.
		/// </summary>
		private TransmitLocationInfo ConvertXml(XmlNode locationNode)
		{
			TransmitLocationInfo result = new TransmitLocationInfo();
			// older versions did not have aeRef so we have to deal with DestinationInfo objects that don't have the ae ref set
			XmlAttribute aeRefAttr = locationNode.Attributes["aeRef"];
			if (aeRefAttr != null)
			{
				result.AeRef = Convert.ToInt64(aeRefAttr.Value, NumberFormatInfo.InvariantInfo);
			}
			result.AeTitle = locationNode.Attributes["aeTitle"].Value;
			result.ClusterId = locationNode.Attributes[ClusterIdAttributeName].Value;
			result.Alias = locationNode.Attributes["alias"].Value;
			return result;
		}

		internal bool Transmit(TransmitLocationInfo transmitLocation, StudyOpsService transmitService)
		{
			bool success = true;
			GlobalStudyId gsid = null;
			long thisObjectRef, thisKosdRef;

			// In STUDY scope an empty list is not an error: the loop sends nothing and the method
			// returns true.
			if (!selectionScope.Equals("STUDY") && studiesToTransmit.Count == 0)
			{
				log.Error("Transmit: No study available to transmit the selected objects from to station: " + transmitLocation.AeTitle);
				return false;
			}

			switch (selectionScope)
			{
				case "STUDY":
					foreach (GlobalStudyId globalStudyId in studiesToTransmit)
					{
						log.Debug("Transmit: Transmitting study: " + globalStudyId.StudyUid + 
							" to station: " + transmitLocation.AeTitle);
						// A failed study is logged and marks the result false, but the remaining
						// studies are still sent.
						if (!transmitService.TransmitStudy(globalStudyId, transmitLocation.AeTitle, TransmissionMethod.Quatenex))
						{
							log.Error("Transmit: Error sending study: " + globalStudyId.StudyUid + 
								" to station: " + transmitLocation.AeTitle);
							success = false;
						}
					}
					break;

				case "SERIES":
				case "KEY_IMAGES":
					// SERIES and KEY_IMAGES use the single study parsed from the selection; an
					// empty study list is rejected before the switch.
					gsid = studiesToTransmit[0] as GlobalStudyId;
					foreach (ObjectRefStruct objectRefStruct in objectRefs)
					{
						thisObjectRef = objectRefStruct.objectRef;
						log.Debug("Transmit: Transmitting series with ref: " + thisObjectRef + 
							" from study: " + gsid.StudyUid + " to station: " + transmitLocation.AeTitle);
						if (!transmitService.TransmitSeries(gsid, thisObjectRef, transmitLocation.AeTitle, TransmissionMethod.Quatenex))
						{
							log.Error("Transmit: Error sending series: " + thisObjectRef + 
								" from study: " + gsid.StudyUid + " to station: " + transmitLocation.AeTitle);
							success = false;
						}
					}
					break;

				// Image-level selections: each image is sent with its kosd ref after duplicates
				// are pruned.
				default:
					gsid = studiesToTransmit[0] as GlobalStudyId;

					CheckForDuplicates();

					foreach (ObjectRefStruct objectRefStruct in objectRefs)
					{
						thisObjectRef = objectRefStruct.objectRef;
						thisKosdRef = objectRefStruct.kosdRef;
						log.Debug("Transmit: Transmitting image: " + thisObjectRef + 
							" with kosd ref: " + thisKosdRef + " from study: " + gsid.StudyUid + 
							" to station: " + transmitLocation.AeTitle);
						if (!transmitService.TransmitObject(gsid, thisObjectRef, thisKosdRef, transmitLocation.AeTitle, TransmissionMethod.Quatenex))
						{
							log.Error("Transmit: Error sending image: " + thisObjectRef + 
								" from study: " + gsid.StudyUid + " to station: " + transmitLocation.AeTitle);
							success = false;
						}
					}
					break;
			}

			// Additional refs are only filled in non-STUDY scope, so gsid has been set from the
			// study list by this point; their success is ANDed into the overall result.
			if (additionalObjectRefs.Count > 0)
			{
				success &= TransmitAdditionalObjects(transmitService, gsid, transmitLocation, additionalObjectRefs);
			}

			return success;
		}

		/// <summary>
		/// Check for objectRef duplicates and don't allow them
		/// </summary>
		private void CheckForDuplicates()
		{
			// start by erasing duplicates
			for (int i = 0; i < objectRefs.Count; i++)
			{
				bool currentElementFound = false;
				ObjectRefStruct thisObjectRefStruct = (ObjectRefStruct)objectRefs[i];
				// Only entries without a kosd ref are dropped, and only when another entry has the
				// same objectRef; refs tied to a kosd ref all stay. For [(5,-1),(5,7),(5,-1)] the
				// first is removed, then the last finds (5,7) and is removed too, leaving [(5,7)].
				// Two bare (5,-1) entries collapse to one.
				if (thisObjectRefStruct.kosdRef == -1)
				{
					for (int j = 0; j < objectRefs.Count; j++)
					{
						if (((ObjectRefStruct)objectRefs[j]).objectRef == thisObjectRefStruct.objectRef && j != i)
						{
							currentElementFound = true;
							break;
						}
					}

					if (currentElementFound)
					{
						objectRefs.RemoveAt(i);
						// Stepping back keeps i on the element that slid into the removed slot.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Each ref is sent with kosd ref -1; a failure is logged and makes the result false
		/// without stopping the loop.
		/// </summary>
		private bool TransmitAdditionalObjects(StudyOpsWebService transmitService, GlobalStudyId gsid, TransmitLocationInfo transmitLocation,
			ArrayList additionalObjects)
		{
			bool success = true;
			foreach (ObjectRefStruct objectRefStruct in additionalObjects)
			{
				long thisObjectRef = objectRefStruct.objectRef;
				log.Debug("TransmitAdditionalObjects: Transmitting additional object " + thisObjectRef + " from study " + gsid.StudyUid + " to station " + transmitLocation.AeTitle);
				if (!transmitService.TransmitObject(gsid, thisObjectRef, -1, transmitLocation.AeTitle, TransmissionMethod.Quatenex))
				{
					log.Error("TransmitAdditionalObjects: Error sending additional object " + thisObjectRef + " from study " + gsid.StudyUid + " to station " + transmitLocation.AeTitle);
					success = false;
				}
			}
			return success;
		}

		private void ParseSelectionXML(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// Malformed XML throws here and reaches the SelectionXML caller uncaught.
			doc.LoadXml(xml);
			XPathNavigator nav = doc.CreateNavigator();

			// retrieve the selection scope
			XPathNodeIterator nodes = nav.Select("descendant::IMAGE_SELECTION_DESCRIPTION");
			// Without a description or its mode, the parse stops with the scope still STUDY and
			// the study list left as it was.
			if (!nodes.MoveNext())
			{
				log.Error("ParseSelectionXML: Unable to find the IMAGE_SELECTION_DESCRIPTION tag!");
				return;
			}

			XPathNodeIterator nodes2 = nodes.Current.Select("@mode");
			if (!nodes2.MoveNext())
			{
				log.Error("ParseSelectionXML: Selection scope not defined!");
				return;
			}
			selectionScope = nodes2.Current.Value;

			// retrieve the study and series identifiers
			GlobalStudyId gsid = new GlobalStudyId();

			// Only the first STUDY element is read; its gsid_* attributes make up the single
			// GlobalStudyId.
			nodes = nav.Select("descendant::STUDY");
			if (!nodes.MoveNext())
			{
				log.Error("ParseSelectionXML: Unable to find the STUDY tag!");
				return;
			}

			// Any failure while reading the ids, such as a non-numeric gsid_study_ref, is logged
			// and leaves an empty study list and no refs, so a non-STUDY Transmit returns false.
			try
			{
				nodes2 = nodes.Current.Select("@gsid_study_ref");
				nodes2.MoveNext();
				gsid.StudyRef = long.Parse(nodes2.Current.Value, NumberFormatInfo.InvariantInfo);

				nodes2 = nodes.Current.Select("@gsid_study_uid");
				nodes2.MoveNext();
				gsid.StudyUid = nodes2.Current.Value;

				nodes2 = nodes.Current.Select("@gsid_cluster_id");
				nodes2.MoveNext();
				gsid.ClusterId = nodes2.Current.Value;

				nodes2 = nodes.Current.Select("@gsid_capability");
				nodes2.MoveNext();
				gsid.Capability = nodes2.Current.Value;

				nodes2 = nodes.Current.Select("@gsid_signature");
				nodes2.MoveNext();
				gsid.Signature = nodes2.Current.Value;

				studiesToTransmit = new ArrayList();
				StudiesToReject = "";
				if (VerifyStudy(gsid))
					studiesToTransmit.Add(gsid);
			}
			catch (Exception e)
			{
				ExceptionLogger.LogException(e, "ParseSelectionXML: Unable to retrieve GSID information: ", true);
				studiesToTransmit = new ArrayList();
				return;
			}

			if (selectionScope.Equals("STUDY"))
				return;

			// SERIES elements are searched across the whole document, not only under the chosen
			// STUDY.
			XPathNodeIterator nodeIterator = nav.Select("descendant::SERIES");
			while (nodeIterator.MoveNext())
			{
				// look for KOSd
				long kosdRef = -1;
				XPathNodeIterator kosdReferenceIterator = nodeIterator.Current.Select("@kosd_ref");
				if (kosdReferenceIterator.MoveNext())
				{
					// A missing, non-numeric, zero or negative kosd_ref becomes -1: kosd_ref="42"
					// keeps 42, while kosd_ref="0" gives -1.
					if (!Utilities.Int64TryParse(kosdReferenceIterator.Current.Value, out kosdRef, NumberFormatInfo.InvariantInfo) || kosdRef <= 0)
					{
						kosdRef = -1;
					}
				}
				// now look for object/series refs

				string[] attributesToSearch;
				// At series scope the series itself is the primary ref, so image elements
				// contribute only their GSPS and SR refs; otherwise each image's object_ref is
				// primary.
				if (selectionScope.Equals("SERIES") || selectionScope.Equals("KEY_IMAGES"))
				{
					extractObjectRefsFromNode(nodeIterator, new string[] { "@series_ref" }, kosdRef);
					attributesToSearch = new string[] { "@gsps_object_ref", "@sr_object_ref" };
				}
				else
				{
					attributesToSearch = new string[] { "@object_ref", "@gsps_object_ref", "@sr_object_ref" };
				}

				XPathNodeIterator objectIterator = nodeIterator.Current.Select("descendant::IMAGE_ELEMENT");
				while (objectIterator.MoveNext())
				{
					extractObjectRefsFromNode(objectIterator, attributesToSearch, kosdRef);
				}
			}
		}

		/// <summary>
		/// Checks each named attribute on the iterator's current node, routing object_ref and
		/// series_ref to objectRefs and the rest to additionalObjectRefs.
		/// </summary>
		private void extractObjectRefsFromNode(XPathNodeIterator iterator, IEnumerable<string> attributesToSearch, long kosdRef)
		{
			ArrayList dest;
			foreach (string objectRefAttribute in attributesToSearch)
			{
				if (objectRefAttribute == "@object_ref" || objectRefAttribute == "@series_ref")
				{
					dest = objectRefs;
				}
				else
				{
					dest = additionalObjectRefs;
				}

				XPathNodeIterator thisIterator = iterator.Current.Select(objectRefAttribute);
				if (thisIterator.MoveNext())
				{
					long thisObjectRef = -1;
					try
					{
						// Only positive values are kept; zero, negative or unparsable ones are
						// skipped silently. An object_ref="12" with gsps_object_ref="0" adds (12,
						// kosdRef) and nothing else.
						if (Utilities.Int64TryParse(thisIterator.Current.Value, out thisObjectRef, NumberFormatInfo.InvariantInfo) && thisObjectRef > 0)
						{
							ObjectRefStruct thisObjectRefStruct = new ObjectRefStruct(thisObjectRef, kosdRef);
							dest.Add(thisObjectRefStruct);
						}
					}
					catch (Exception e)
					{
						log.Error("extractObjectRefsFromNode: unable to parse object_ref: " + thisIterator.Current.Value + ". Error is: " + e.Message);
						// Rethrowing bypasses the ParseSelectionXML catch, which covers only the
						// study ids, so the error reaches the SelectionXML caller with the refs
						// added so far kept.
						throw;
					}
				}
			}
		}
	}
}
