/*
 * Moves worklist definitions between the application and XML files. Export builds a <Worklists>
 * root holding one element per worklist, named after its WorkListTypes value, carrying definition
 * xml, serialized study ids, sort columns and a HiddenColumns list, with a role DN appended to the
 * group security id after a '|'. ExportWorklist writes that text as UTF-16 to a named path or one
 * picked in a save dialog. Import walks such a file, deserializes each worklist's metadata with
 * fresh uids, collects its studies and sort columns, and drops its hidden columns from the user
 * columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex;
using log4net;

using LR = ZenlaDex.LanguageResources.LR;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;


namespace ZenlaDex.Pacs.Framework
{
	public class WorklistImporterExporter : IWorklistImporterExporter
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(WorklistImporterExporter));


		#region Methods - static

		/// <summary>
		/// Import the worklist from file.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public bool Import(string file, out Hashtable studyList, out string sortColumnsXml, out List<WorkListMetaDataData> worklistMetaDataData, out Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> scheduledWorklistMetaDataData)
		{
			// Every out parameter is given an empty value before any check, so on a false return
			// callers still get empty, non-null collections and an empty sort string.
			log.Debug("Import(): importing file: " + file);

			worklistMetaDataData = new List<WorkListMetaDataData>();
			studyList = new Hashtable();
			sortColumnsXml = "";
			scheduledWorklistMetaDataData = new Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData>();

			if (!File.Exists(file))
			{
				log.Error("Import(): could not find file: " + file);
				return false;
			}

			// With XmlResolver set to null, loading resolves no external DTDs or entities
			// referenced by the file.
			var xml = new XmlDocument { XmlResolver = null };

			try
			{
				xml.Load(file);
			}
			catch (Exception e)
			{
				log.Error("Import(): Unable to load file into xml document", e);
				return false;
			}

			// Top-level nodes are taken as elements; any other top-level node, such as an XML
			// declaration or comment, ends the import with false. Files written by ExportWorklist
			// hold only the <Worklists> element.
			IEnumerator docEnum = xml.GetEnumerator();

			while (docEnum.MoveNext())
			{
				var root = docEnum.Current as XmlElement;
				if (root == null)
				{
					log.Error("Import(): Unable to find root node");
					return false;
				}

				IEnumerator wlNodesEnumerator = root.GetEnumerator();

				//Go forward to start of worklist data
				while (wlNodesEnumerator.MoveNext())
				{
					// Each child of the root is one worklist element; a non-element child also
					// stops the import with false, even after earlier worklists were collected
					// into the out parameters.
					var wlNode = wlNodesEnumerator.Current as XmlElement;
					if (wlNode == null)
					{
						log.Error("Import(): Unable to find worklist nodes.");
						return false;
					}

					//set sort columns
					sortColumnsXml = GetSortColumnsFromXml(wlNode);

					List<string> hiddenColumns = GetHiddenColumnsFromXml(wlNode);

					// These three types are imported as plain worklists and Scheduled as a
					// scheduled one; an element with any other name adds nothing but has still
					// overwritten sortColumnsXml above.
					if (wlNode.Name == "StandardInterpretation" || wlNode.Name == "PersonalCycle" || wlNode.Name == "User")
					{
						WorkListMetaDataData wlMetaData = GetWorklistMetaData(wlNode);
						if (wlMetaData != null)
						{
							// Each import gives the metadata a new ListUid and timestamp, so
							// importing one file twice yields lists with different uids; only the
							// first WorkListMetaData row is touched.
							wlMetaData.WorkListMetaData[0].ListUid = Guid.NewGuid().ToString();
							wlMetaData.WorkListMetaData[0].LastUpdated = DateTime.Now;
							worklistMetaDataData.Add(wlMetaData);	
							// studyList is keyed by this metadata instance, so callers look up a
							// worklist's study ids with the same object they got back; each key is
							// newly created, so Hashtable.Add meets no duplicate.
							studyList.Add(wlMetaData, GetStudiesFromXml(wlNode));
							// Columns are removed from the object already stored in both
							// collections, so the removal is seen through either.
							RemoveHiddenColumns(hiddenColumns, wlMetaData.UserListColumn);
						}
					}
					else if (wlNode.Name == "Scheduled")
					{
						// GetElementsByTagName searches all descendants and only the first match
						// is read; with none, the whole Scheduled element is skipped, studies
						// included.
						XmlNodeList scheduledMetaDataMetaDataList = wlNode.GetElementsByTagName("ScheduledWorkListMetaDataData");
						if (scheduledMetaDataMetaDataList.Count != 0)
						{
							string scheduledXml = scheduledMetaDataMetaDataList[0].OuterXml;
							ScheduledWorkListLibraryMetaDataData scheduledWorkListLibraryMetaDataData = new ScheduledWorkListLibraryMetaDataData {EnforceConstraints = false};
							scheduledWorkListLibraryMetaDataData.ReadXml(new StringReader(scheduledXml));

							//update uniqueids
							scheduledWorkListLibraryMetaDataData.ScheduledList[0].ScheduledListUid = Guid.NewGuid().ToString();
							scheduledWorkListLibraryMetaDataData.ScheduledList[0].LastUpdated = DateTime.Now;

							// Unlike the plain branch, this metadata keeps its exported uid and is
							// not added to worklistMetaDataData; callers reach it only as the
							// dictionary value paired with its scheduled library data.
							WorkListMetaDataData wlMetaData = GetWorklistMetaData(wlNode);
							if (wlMetaData != null)
							{
								studyList.Add(wlMetaData, GetStudiesFromXml(wlNode));
								RemoveHiddenColumns(hiddenColumns, wlMetaData.UserListColumn);
							}

							// add the worklist even if it's null, so it can be imported after we know the group's uid
							scheduledWorklistMetaDataData.Add(scheduledWorkListLibraryMetaDataData, wlMetaData);
						}
					}
				}
			}

			return true;
		}


		/// <summary>
		/// We can only hide the columns, after we've created the new groups on import.
		/// So for later, we store them in the xml. 
		/// </summary>
		/// <param name="hiddenColumns">The hidden columns</param>
		/// <param name="userListColumn">Usercolumns of the worklist</param>
		private static void RemoveHiddenColumns(ICollection<string> hiddenColumns, WorkListMetaDataData.UserListColumnDataTable userListColumn)
		{
			// A row matches when 'AttributeClass.AttributeName' equals a hidden entry, e.g. class
			// Study and name Status is removed when HiddenColumns listed Study.Status, the Mapping
			// form GetHiddenColumnsXml writes on export.
			if (hiddenColumns.Count > 0)
			{
				var rowsToRemove = new List<WorkListMetaDataData.UserListColumnRow>();

				foreach (WorkListMetaDataData.UserListColumnRow userCol in userListColumn.Rows)
				{
					string mapping = userCol.AttributeClass + "." + userCol.AttributeName;
					if (hiddenColumns.Contains(mapping))
					{
						rowsToRemove.Add(userCol);
					}
				}

				// Rows are removed in a second pass because deleting from Rows while the first
				// loop enumerates it would break that enumeration.
				foreach (WorkListMetaDataData.UserListColumnRow row in rowsToRemove)
				{
					userListColumn.RemoveUserListColumnRow(row);
				}
			}
		}

		/// <summary>
		/// Deserializes the first WorkListMetaDataData element found anywhere under the worklist
		/// element, via its OuterXml, into a new DataSet with constraints off; returns null when
		/// the node is null or has no such element.
		/// </summary>
		private static WorkListMetaDataData GetWorklistMetaData(XmlElement wlNode)
		{
			WorkListMetaDataData wlMetaData = null;

			if (wlNode != null)
			{
				XmlNodeList wlMetaDataisList = wlNode.GetElementsByTagName("WorkListMetaDataData");
				if (wlMetaDataisList.Count > 0)
				{
					IEnumerator wlMetaDataEnumarator = wlMetaDataisList.GetEnumerator();

					while (wlMetaDataEnumarator.MoveNext())
					{
						var wlMetaDataMetaDataNode = wlMetaDataEnumarator.Current as XmlElement;
						if (wlMetaDataMetaDataNode == null || wlMetaDataMetaDataNode.Name != "WorkListMetaDataData")
						{
							break;
						}
						string metaDataXml = wlMetaDataMetaDataNode.OuterXml;
						wlMetaData = new WorkListMetaDataData {EnforceConstraints = false};
						wlMetaData.ReadXml(new StringReader(metaDataXml));
						break;
					}
				}
			}

			return wlMetaData;
		}

		/// <summary>
		/// Reads the first ArrayOfGlobalStudyId element with PacsStudySerializer; with no such
		/// element, or when deserializing throws (logged, not rethrown), the empty list created
		/// here is returned.
		/// </summary>
		private static List<GlobalStudyId> GetStudiesFromXml(XmlElement wlNode)
		{
			List<GlobalStudyId> studies = new List<GlobalStudyId>();

			if (wlNode == null)
			{
				return studies;
			}

			try
			{
				XmlNodeList studylist = wlNode.GetElementsByTagName("ArrayOfGlobalStudyId");
				if (studylist.Count > 0)
				{
					IEnumerator studyEnumerator = studylist.GetEnumerator();

					while (studyEnumerator.MoveNext())
					{
						var studyNode = studyEnumerator.Current as XmlElement;
						if (studyNode == null || studyNode.Name != "ArrayOfGlobalStudyId")
						{
							break;
						}
						string studyXml = studyNode.OuterXml;
						var serializer = new PacsStudySerializer();
						studies = serializer.Deserialize(studyXml);
						break;
					}
				}
			}
			catch (Exception e)
			{
				log.Error("GetStudiesFromXml(): ", e);
			}
			return studies;
		}

		/// <summary>
		/// Returns the first SortColumns element's xml with a utf-16 XML declaration put in front,
		/// restoring the prefix GetSortColumnsXml strips on export; returns an empty string when
		/// there is none or on error.
		/// </summary>
		private static string GetSortColumnsFromXml(XmlElement wlNode)
		{
			string output = "";

			if (wlNode == null)
			{
				return output;
			}

			try
			{
				XmlNodeList sortlist = wlNode.GetElementsByTagName("SortColumns");
				if (sortlist.Count > 0)
				{
					IEnumerator sortEnumerator = sortlist.GetEnumerator();

					while (sortEnumerator.MoveNext())
					{
						var sortNode = sortEnumerator.Current as XmlElement;
						if (sortNode == null)
						{
							break;
						}

						//readd the root node, getting sortcolumns from xml will return a list from outerxml
						output = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
						output += sortNode.OuterXml;
						break;
					}
				}
			}
			catch (Exception e)
			{
				log.Error("GetSortColumnsFromXml(): ", e);
			}

			return output;
		}

		/// <summary>
		/// Collects the text of each Column element inside the first HiddenColumns element; an
		/// empty result makes RemoveHiddenColumns do nothing.
		/// </summary>
		private static List<string> GetHiddenColumnsFromXml(XmlElement wlNode)
		{
			var hiddenColumns = new List<string>();

			if (wlNode == null)
			{
				return hiddenColumns;
			}

			try
			{
				XmlNodeList hiddenColumnsList = wlNode.GetElementsByTagName("HiddenColumns");
				if (hiddenColumnsList.Count > 0)
				{
					IEnumerator hiddenColumnEnumerator = hiddenColumnsList.GetEnumerator();

					while (hiddenColumnEnumerator.MoveNext())
					{
						var hiddenColumnNode = hiddenColumnEnumerator.Current as XmlElement;
						if (hiddenColumnNode == null)
						{
							break;
						}

						XmlNodeList columnList = hiddenColumnNode.GetElementsByTagName("Column");
						if (columnList.Count > 0)
						{
							IEnumerator columnEnumerator = columnList.GetEnumerator();

							while (columnEnumerator.MoveNext())
							{
								var columnNode = columnEnumerator.Current as XmlElement;
								if (columnNode != null)
								{
									hiddenColumns.Add(columnNode.InnerText);
								}
							}
						}
						break;
					}
				}
			}
			catch (Exception e)
			{
				log.Error("GetHiddenColumnsFromXml(): ", e);
			}

			return hiddenColumns;
		}
		#endregion

		#region Methods - export

		/// <summary>
		/// worklists and roleDn are parallel arrays: roleDn[i] is appended to the group security id
		/// of worklist i. An empty worklist or any failing entry aborts the whole export before
		/// anything is written.
		/// </summary>
		public DialogResult Export(WorkListTypes worklistType, string[] worklists, string[] roleDn, string fileName)
		{
			string stringWorklists = "";
			for (int i = 0; i < worklists.Length; i++)
			{
				if (string.IsNullOrEmpty(worklists[i]))
				{
					log.Error("Export() :worklist is null - can't save");
					return DialogResult.Abort;
				}

				try
				{
					var xml = new XmlDocument();		
					xml.LoadXml(worklists[i]);
					
					var nsmgr = new XmlNamespaceManager(xml.NameTable);
					nsmgr.AddNamespace("w", "http://www.tempuri.org/WorkListMetaDataData.xsd");
					nsmgr.AddNamespace("s", "http://www.tempuri.org/ScheduledWorkListLibraryMetaDataData.xsd");

					// The id is looked up in the plain-worklist namespace first, then the
					// scheduled one; e.g. id 'A' with role 'B' becomes 'A|B', and an empty role
					// leaves 'A'. A worklist with neither id is exported unchanged.
					XmlNode node = xml.SelectSingleNode("//w:GroupSecurityID", nsmgr) ?? xml.SelectSingleNode("//s:GroupSecurityID", nsmgr);

					if (node != null)
					{
						string securityDn = node.InnerText;
						if (!string.IsNullOrEmpty(roleDn[i]))
						{
							securityDn += "|" + roleDn[i];	
						}
						
						node.InnerText = securityDn;
					}

					// Each worklist is wrapped in an element named by worklistType's enum name,
					// e.g. <Scheduled>…</Scheduled>.
					stringWorklists += "<" + worklistType + ">";
					if (xml.DocumentElement != null)
					{
						stringWorklists += xml.DocumentElement.OuterXml;
					}
					stringWorklists += "</" + worklistType + ">";
				}
				catch (Exception e)
				{
					log.Error("Export() :could not append roles to worklist", e);
					return DialogResult.Abort;
				}
			}

			string output = "<Worklists>";
			output += stringWorklists;
			output += "</Worklists>";

			return ExportWorklist(output, fileName);
		}

		public DialogResult ExportScheduled(IWorkList worklist, string fileName)
		{
			if (worklist == null || worklist.WorkListDefinition == null || worklist.WorkListDefinition.WorkListType != WorkListTypes.Scheduled)
			{
				log.Error("ExportScheduled(): worklist is empty or not a scheduled worklist");
				return DialogResult.Abort;
			}

			log.Debug("ExportScheduled(): exporting scheduled worklist: " + worklist.WorkListDefinition.WorkListCaption);

			string output = "";
			try
			{
				//retrieve all of our data
				var wlService = new ZenlaDex.Framework.Services.WorklistMetaDataService();
				ScheduledWorkListLibraryMetaDataData scheduledWlData = wlService.GetScheduledWorkListMetaDataByRef(worklist.WorkListDefinition.ScheduledListRef);
				if (scheduledWlData == null)
				{
					log.Error("ExportScheduled(): could not find worklist");
					return DialogResult.Abort;
				}

				string scheduledInnerXml = scheduledWlData.GetXml();
				var scheduledXmlDocument = new XmlDocument();
				scheduledXmlDocument.LoadXml(scheduledInnerXml);

				var scheduledNamespaceManager = new XmlNamespaceManager(scheduledXmlDocument.NameTable);
				scheduledNamespaceManager.AddNamespace("w", "http://www.tempuri.org/WorkListMetaDataData.xsd");
				scheduledNamespaceManager.AddNamespace("s", "http://www.tempuri.org/ScheduledWorkListLibraryMetaDataData.xsd");

				XmlNode scheduledNode = scheduledXmlDocument.SelectSingleNode("//s:GroupSecurityID", scheduledNamespaceManager);

				// The current session's first role id is appended to the scheduled
				// GroupSecurityID, and the same combined value then replaces the definition's own
				// id, so both parts of the export carry one identical value.
				string currentDn = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Id;
				string securityDn = "";
				if (scheduledNode != null)
				{
					securityDn = scheduledNode.InnerText;
					if (!string.IsNullOrEmpty(currentDn))
					{
						securityDn += "|" + currentDn;
					}

					scheduledNode.InnerText = securityDn;
				}

				string worklistInnerXml = worklist.WorkListDefinition.WorkListDetails.GetXml();

				var worklistXmlDocument = new XmlDocument();
				worklistXmlDocument.LoadXml(worklistInnerXml);

				XmlNode worklistNode = worklistXmlDocument.SelectSingleNode("//w:GroupSecurityID", scheduledNamespaceManager);
				if (worklistNode != null)
				{
					worklistNode.InnerText = securityDn;
				}

				string studiesInWorklist = GetStudiesInWorklist(worklist);
				string sortColumsInWorklist = GetSortColumnsXml(worklist);
				string hiddenColumsInWorklist = GetHiddenColumnsXml(worklist);

				// The definition is appended only when the scheduled root exists; studies, sort
				// and hidden columns are appended in every case.
				if (scheduledXmlDocument.DocumentElement != null)
				{
					output += scheduledXmlDocument.DocumentElement.OuterXml;
					if (worklistXmlDocument.DocumentElement != null)
					{
						output += worklistXmlDocument.DocumentElement.OuterXml;
					}
				}
				output += studiesInWorklist;
				output += sortColumsInWorklist;
				output += hiddenColumsInWorklist;
			}
			catch (Exception e)
			{
				log.Error("ExportScheduled(): could not generate worklist xml", e);
				return DialogResult.Abort;
			}

			string final = "<Worklists>";
			final += "<" + WorkListTypes.Scheduled + ">";
			final += output;
			final += "</" + WorkListTypes.Scheduled + ">";
			final += "</Worklists>";

			return ExportWorklist(final, fileName);
		}

		public DialogResult Export(IWorkList worklist, string fileName)
		{
			if (worklist != null && worklist.WorkListDefinition != null)
			{
				log.Debug("Export(): exporting worklist: " + worklist.WorkListDefinition.WorkListCaption);	
			}
			else
			{
				log.Error("Export(): worklist is empty");
				return DialogResult.Abort;
			}

			string definitionXml;
			string studyList = "";
			// Stays null unless the id below is changed; the finally block checks it to know
			// whether to restore.
			string originalSecurityId = null;

			try
			{
				var groupTree = new GroupTree { LdapTree = RoleCache.GetLdapRoleTree() };
				groupTree.Initialize();

				if (worklist.WorkListDefinition.WorkListDetails.ListGroup != null && worklist.WorkListDefinition.WorkListDetails.ListGroup.Count > 0)
				{
					//append current security role of user
					string currentSecurityDn = worklist.WorkListDefinition.WorkListDetails.ListGroup[0].GroupSecurityID;
					// The stored id is resolved to a DN through RoleCache; an id already
					// containing '|' or resolving to nothing is left alone, so the DN is never
					// appended twice.
					string securityDn = RoleCache.GetDnFromGuid(currentSecurityDn);

					if (!string.IsNullOrEmpty(securityDn) && !currentSecurityDn.Contains("|"))
					{	
						// This changes the live worklist definition, not a copy, so the original
						// id is put back once the definition xml has been read.
						originalSecurityId = currentSecurityDn;
						worklist.WorkListDefinition.WorkListDetails.ListGroup[0].GroupSecurityID += "|" + securityDn;
					}
				}

				try
				{
					definitionXml = worklist.WorkListDefinition.WorkListDetails.GetXml();
				}
				finally
				{
					// Restoring in finally puts the id back even when GetXml throws, so a failed
					// export leaves the live definition unchanged.
					if (originalSecurityId != null)
					{
						worklist.WorkListDefinition.WorkListDetails.ListGroup[0].GroupSecurityID = originalSecurityId;
					}
				}

				// Studies are exported only for these four types; for any other type studyList
				// stays empty and Import then gets an empty study list.
				if (worklist.WorkListDefinition.WorkListType == WorkListTypes.Completed || worklist.WorkListDefinition.WorkListType == WorkListTypes.Unread || worklist.WorkListDefinition.WorkListType == WorkListTypes.Scheduled || worklist.WorkListDefinition.WorkListType == WorkListTypes.Worklist)
				{
					studyList = GetStudiesInWorklist(worklist);
				}

			}
			catch (Exception e)
			{
				log.Error("Export(): could not get worklist meta data or study list", e);
				return DialogResult.Abort;
			}

			// Sort and hidden columns are read outside the try because both helpers catch their
			// own errors and fall back to an empty string.
			string sortColumns = GetSortColumnsXml(worklist);
			string hiddenColumns = GetHiddenColumnsXml(worklist);
			string worklistType = worklist.WorkListDefinition.WorkListType.ToString();

			var sb = new System.Text.StringBuilder();
			sb.Append("<Worklists>");
			sb.Append("<" + worklistType + ">");
			sb.Append(definitionXml);
			sb.Append(studyList);
			sb.Append(sortColumns);
			sb.Append(hiddenColumns);
			sb.Append("</" + worklistType + ">");
			sb.Append("</Worklists>");

			return ExportWorklist(sb.ToString(), fileName);
		}

		private static DialogResult ExportWorklist(string worklistXml, string fileName)
		{
			Stream fileStream;

			// An empty fileName opens a save dialog in the user's documents folder, and dismissing
			// it returns Cancel; a given name is created or overwritten directly.
			if (string.IsNullOrEmpty(fileName))
			{
				// get input file
				try
				{
					var saveFileDialog = new SaveFileDialog
						                     {
							                     Title = LR.GetString("LR_EXPORT_WORKLISTS"),
							                     Filter = LR.GetString("LR_XML_FILES_FILTER"),
							                     InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
							                     FileName = fileName
						                     };

					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						fileStream = saveFileDialog.OpenFile();
					}
					else
					{
						return DialogResult.Cancel;
					}
				}
				catch (Exception e)
				{
					log.Error("ExportWorklist(): could not save file", e);
					return DialogResult.Abort;
				}
			}
			else
			{
				//export without giving an input source, just output to file
				try
				{
					fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				}
				catch (Exception e)
				{
					log.Error("ExportWorklist(): could not create stream: " + fileName, e);
					return DialogResult.Abort;
				}
			}

			try
			{
				// Encoding.Unicode writes UTF-16, matching the utf-16 declaration
				// GetSortColumnsFromXml adds on import. Closing the writer also closes the stream,
				// so the Close in finally has no further effect.
				var streamWriter = new StreamWriter(fileStream, System.Text.Encoding.Unicode) {AutoFlush = true};
				streamWriter.WriteLine(worklistXml);
				streamWriter.Close();
			}
			catch (Exception e)
			{
				log.Error("ExportWorklist(): could not save file", e);
				return DialogResult.Abort;
			}
			finally
			{
				fileStream.Close();
			}

			return DialogResult.OK;
		}


		private static string GetStudiesInWorklist(IWorkList worklist)
		{
			string output = "";

			// Only items that are PacsStudy instances are serialized; a worklist with no current
			// items yields an empty string, so no study element is written.
			List<IWorkListItem> studies = worklist.GetCurrentDataItems();
			if (studies.Count > 0)
			{
				var pacsStudies = new List<PacsStudy>();
				foreach (var item in studies)
				{
					var study = item as PacsStudy;
					if (study != null)
					{
						pacsStudies.Add(study);
					}
				}

				var serializer = new PacsStudySerializer(pacsStudies);
				output = serializer.Serialize();
			}

			return output;
		}

		private static string GetSortColumnsXml(IFinder worklist)
		{
			string sortColumns;

			try
			{
				sortColumns = worklist.SortColumns.ToXml();
				if (!string.IsNullOrEmpty(sortColumns))
				{
					// Everything up to and including the first '>' is removed, e.g. '<?xml
					// version="1.0"?><SortColumns>…' becomes '<SortColumns>…'; text with no '>'
					// becomes empty, as does any failure.
					int rootLoc = sortColumns.IndexOf(">");
					sortColumns = rootLoc == -1 ? "" : sortColumns.Remove(0, rootLoc + 1);
				}
			}
			catch (Exception e)
			{
				sortColumns = "";
				log.Error("GetSortColumnsXml(): could not get sort column xml, ignoring.", e);
			}

			return sortColumns;
		}

		private static string GetHiddenColumnsXml(IWorkList worklist)
		{
			//this needs to be worklist, because we check column.caption, and that's not on the ifinder interface
			var sb = new System.Text.StringBuilder();
			try
			{
				sb.Append("<HiddenColumns>");

				foreach (WrappedDataGridColumn column in worklist.WorkListDefinition.WorkListColumns)
				{
					var dataGridColumn = column as WorkListDataColumn;
					// A column counts as hidden when it is a WorkListDataColumn with a
					// 'Class.Name' mapping and the caption "-1"; with none hidden, an empty
					// <HiddenColumns></HiddenColumns> is still written.
					if (dataGridColumn != null && dataGridColumn.Mapping.Contains(".") && column.Caption == "-1")
					{
						sb.Append("<Column>");
						sb.Append(dataGridColumn.Mapping);
						sb.Append("</Column>");
					}
				}

				sb.Append("</HiddenColumns>");
			}
			catch (Exception e)
			{
				// On an error the builder is emptied, so no partial HiddenColumns element reaches
				// the file.
				sb.Length = 0;
				log.Error("GetHiddenColumnsXml(): could not get hidden column information, ignoring.", e);
			}

			return sb.ToString();
		}
	}

	#endregion
}
