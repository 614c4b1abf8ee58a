#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Timers;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.C1FlexGrid;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.DataGrid
{
	/// <summary>
	///  This is a wrapper around the c1FlexGrid that extends its functionality, mostly
	///  having to do with session/user preference support.
	/// </summary>
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{

		#region Event Handlers Classes

		public class StudyAttributeUpdatedEventArgs : EventArgs
		{
			private readonly IWorkListItem item;
			private readonly StudyUpdateAttributes attribute;
			private readonly object oldValue;
			private readonly object newValue;

			public StudyAttributeUpdatedEventArgs(IWorkListItem item, StudyUpdateAttributes attribute,
												  object oldValue, object newValue)
			{
				this.item = item;
				this.attribute = attribute;
				this.oldValue = oldValue;
				this.newValue = newValue;
			}

			public IWorkListItem WorkListItem
			{
				get { return item; }
			}

			public StudyUpdateAttributes Attribute
			{
				get { return attribute; }
			}

			public object OldValue
			{
				get { return oldValue; }
			}

			public object NewValue
			{
				get { return newValue; }
			}
		}

		#endregion

		#region Enums

		public enum AutoResizeTypes
		{
			None = 0,
			ContentsVisible = 1,
			FillColumns = 2,
		}

		private enum GroupingStudyListItems
		{
			AdmissionID = 0,
			RequestID = 1,
			FillerOrderNumber = 2,
			PlacerOrderNumber = 3,
		}

		public enum RevertTypes
		{
			DefaultSortColumns = 0,
			LastManualState = 1,
		}

		#endregion

		#region Delegate Classes
		public delegate void WrappedDataGridButtonClickedEventHandler(object sender, WrappedDataGridButtonClickedEventArgs ea);
		public delegate void WrappedDataGridCellPaintQueryEventHandler(object sender, WrappedDataGridCellPaintQueryEventArgs ea);

		public delegate void ActiveSortOrdinalsUpdateDelegate(Hashtable ordinals);

		public delegate void ColumnChangedEventHandler(object sender, WorkListMetaData metaData);

		public delegate void ColumnHiddenEventHandler(object sender, string mapping);

		public delegate void ColumnDroppedEventHandler(object sender, int ordinal, IDataObject dropData);

		public delegate void ColumnMovedEventHandler(WrappedDataGrid sender, string mapping, string dropLocationMapping, int adjuster);

		public delegate void ColumnRemovedEventHandler(object sender, string mapping);

		private delegate void DataBindDelegate(ref ArrayList itemList, bool clearResults, bool replaceExisting, string remoteAeTitle, bool addIfNotFound);

		public delegate void LaunchColumnSelectorEventHandler(object sender);

		public delegate void WorkListPopupMenuSelected(object sender, WorklistMenuSelectionEventArgs args);

		public delegate void WorkListItemSelectedHandler(object sender, IWorkListItem item, 
		                                                 WrappedDataGridButtonClickedEventArgs args);

		public delegate void WorkListItemDoubleClickEvent(object sender, IWorkListItem item);

		public delegate void StudyAttributeUpdatedHandler(object sender, StudyAttributeUpdatedEventArgs e);

		public delegate void RowSelectionEvent(object sender, int numRowsSelected);

		public delegate void PrioritySortEventHandler(object sender, bool IsActive, bool executeSort);

		public delegate void RequestPersonalCycleWorklistUpdateDelegate(object sender);

		public delegate void StudyUpdated(object sender, PacsStudy study);

		public delegate void RequestPriorityGroupingButtonStateUpdateDelegate(string listUid, PriorityGroupingState newState);

		public delegate void RequestPriorityGroupingCountStatesUpdateDelegate(object sender, PriorityGroupingCountStates state);
		#endregion

		#region Private Fields

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.DataGrid.WrappedDataGrid");

		#endregion

		#region Priority Grouping

		/// <summary>
		/// Recomputes Rank, rule style, ordinal and rule name for every data row, then refills the
		/// per-rule counts. It always ends by resizing columns and raising the count update, even
		/// when the table, the study UID column or the rules are missing, so listeners then see
		/// empty counts.
		/// </summary>
		private void HandlePriorityGrouping()
		{
			bool colExists = GetColIndex("study.study_uid") > -1;
			priorityGroupingCountStates.Clear();
			if (currentStudiesTable != null)
			{
				if (colExists)
				{
					var count = Rows.Count;
					// Row 0 is the header row (and row 1 the filter row, where there is one), so data
					// rows start after them. Each pass resets rows to rank 0 and the normal style
					// before any rule is applied.
					for (int i = GetFirstDataRowIndex(); i < count; i++)
					{
						Rows[i]["Rank"] = 0;
						Rows[i].Style = Styles[CellStyleEnum.Normal];
						if (Cols["PriorityGroupingOrdinal"] != null)
						{
							Rows[i]["PriorityGroupingOrdinal"] = "";
						}
						if (Cols["client_fill_in.priority_grouping_rule"] != null)
						{
							Rows[i]["client_fill_in.priority_grouping_rule"] = "";
						}
					}
					if (priorityGroupingRules != null && priorityGroupingRules.Count > 0)
					{
						if (currentPriorityGroupingState.Active)
						{
							if (currentPriorityGroupingState.ColoringActive
							    || currentPriorityGroupingState.GroupingActive)
							{
								// Ranks follow rule order: the first rule gives rank 1, the second
								// rank 2, and so on. A study matching several rules keeps the rank
								// and style of the first rule it matched.
								double rank = 0;
								ArrayList markedDataGridRows = new ArrayList();
								foreach (WorklistPriorityGroupingRule rule in priorityGroupingRules)
								{
									DataRow[] result = GetDataRowsByPriorityGroupingRule(rule);
									rank = (int) ++rank;
									List<PacsStudy> studiesInPriorityGroup = new List<PacsStudy>();
									if (result != null)
									{
										foreach (DataRow row in result)
										{
											string uid = "";
											try
											{
												uid = row["study.study_uid"] as string;
											}
											catch (Exception e)
											{
												log.Error("Unable to handle priority grouping rules. Study UID doesn't exist", e);
											}
											int rowInd = GetRowIndex("study.study_uid", uid);
											// This list holds every grid row already claimed by an
											// earlier rule (or an earlier match), so a later rule
											// can neither re-rank nor re-colour it, nor count it
											// again.
											bool found = markedDataGridRows.Contains(rowInd);
											if (rowInd > -1)
											{
												if (!found)
												{
													Rows[rowInd]["Rank"] = rank;
													if (currentPriorityGroupingState.ColoringActive)
													{
														Rows[rowInd].Style = Styles[rule.RuleRef.ToString()];
													}
													studiesInPriorityGroup.Add(
														Rows[rowInd].UserData as PacsStudy);
												}
												if (Cols["PriorityGroupingOrdinal"] != null)
												{
													string ordinal = Rows[rowInd]["PriorityGroupingOrdinal"] as string;
													// Only the first matching rule writes its ordinal
													// and name, so a row shows the rule that also set
													// its rank.
													if (string.IsNullOrEmpty(ordinal))
													{
														Rows[rowInd]["PriorityGroupingOrdinal"] = rule.RuleRef;

														if (Cols["client_fill_in.priority_grouping_rule"] != null)
														{
															Rows[rowInd]["client_fill_in.priority_grouping_rule"] = rule.Name;
														}
													}
												}
												if (!found)
												{
													markedDataGridRows.Add(rowInd);
												}
											}
										}
									}
									if (studiesInPriorityGroup.Count > 0)
									{
										priorityGroupingCountStates.Add(new PriorityGroupingCountState(rule, studiesInPriorityGroup));
									}
									// This is set on every rule pass. After the loop it holds the
									// number of rows claimed by any rule, each row counted once
									// even if it matched more than one rule.
									StudiesThatFallIntoPriorityGroupingRules = markedDataGridRows.Count;
								}

								#region Priority Grouping Fallback Case

								// When grouping is on, rows no rule matched get one rank past the
								// last rule. With 3 rules the fallback rank is 4, so the ascending
								// sort on Rank puts unmatched studies last.
								if (currentPriorityGroupingState.GroupingActive) //fallback
								{
									rank = (int) ++rank;
									for (int j = 1; j < count; j++)
									{
										// This cast assumes the Rank cell holds a double. Every
										// data row was set to a number above, so it is never null
										// here.
										double val = (double) Rows[j]["Rank"];
										if (val < 1)
										{
											Rows[j]["Rank"] = rank;
										}
									}
									int colIndex = Cols["Rank"].Index;
									Sort(SortFlags.Ascending, colIndex);
								}

								#endregion

							}
						}
					}
				}
			}
			AutoSizeColumns();
			FirePriorityGroupingCountStateUpdate();
		}

		/// <summary>
		/// Builds a DataTable filter from the rule text: date placeholders are resolved against
		/// now, date literals are formatted, and names(...) is replaced with the signed-in user.
		/// Returns null on any parse or Select error, and the rule then simply matches nothing.
		/// </summary>
		private DataRow[] GetDataRowsByPriorityGroupingRule(WorklistPriorityGroupingRule rule)
		{
			DataRow[] resultRows = null;
			string whereClause = "";
			try
			{
				WorklistPriorityGroupingRuleConstraints ruleConstraint = new WorklistPriorityGroupingRuleConstraints(rule.RuleText);

				whereClause = constraintParser.ProcessDateConstraints(ruleConstraint.Constraints, DateTime.Now);

				whereClause = ZenlaDex.Framework.Utilities.FormatDateTimeVerifiedConstraint(whereClause);

				ParseCurrentUser(ref whereClause);

				if (currentStudiesTable != null)
				{
					resultRows = currentStudiesTable.Select(whereClause);
				}
			}
            catch (Exception e)
            {
                log.Error("GetDataRowsByPriorityGroupingRule: Where Clause: '" + whereClause + "'", e);
                resultRows = null;
            }
            return resultRows;
		}

		/// <summary>
		/// Replaces each names('prefix','column','x') token with "prefix.column LIKE 'user'".
		/// Single quotes in the user name are doubled so the filter string stays valid. The loop
		/// stops after 100 passes, so a token that is never replaced (not three parts) cannot loop
		/// forever.
		/// </summary>
		private void ParseCurrentUser(ref string whereClause)
		{
			for (int i = 0; whereClause.Contains("names('") && i < 100; i++)
			{
				int index = whereClause.IndexOf("names(");
				string testString = whereClause.Substring(index, whereClause.Substring(index).IndexOf(")") + 1);
				string nameParams = testString.Substring(6, testString.IndexOf(")") - 9);
				nameParams = nameParams.Replace("'", "");
				string[] testNames = nameParams.Split(',');
				if (testNames.Length == 3)
				{
					string prefix = testNames[0];
					string searchColumn = testNames[1];
					string userName = (LoginSessionManager.GetDefaultSession().UserName ?? "").Replace("'", "''");
					whereClause = whereClause.Replace(testString, prefix + "." + searchColumn + " LIKE '" + userName + "'");
				}
			}
		}



		/// <summary>
		/// This is only used fallback coloring case when the starred studies need to be pulled up off of the filtered list before being passed down.
		/// </summary>
		/// <param name="studyUid"></param>
		/// <returns></returns>
		private DataRow GetDataRowsByStudyUID(string studyUid)
		{
			DataRow[] resultRows = null;

			// use the Study Uid to retrieve matching study rows in the FILTERED table
			string whereClause = "(study.study_uid = '" + (studyUid ?? "").Replace("'", "''") + "')";
            try
            {
                if (currentStudiesTable != null)
                {
                    resultRows = currentStudiesTable.Select(whereClause);
                }
            }
            catch(Exception e)
            {
                resultRows = null;
                log.Error("GetDataRowsByStudyUID: There was a problem while processing priority grouping rules.", e);
            }
			if (resultRows != null)
			{
				if (resultRows.Length > 0)
				{
					return resultRows[0];
				}
			}
			return null;
		}
		#endregion

		#region Patient Link Handling

		/// <summary>
		/// Event handler for when a PatientLink is added into the system.
		/// Updates grid to handle this change.
		/// </summary>
		/// <param name="linkID"></param>
		/// <param name="patientIDs"></param>
		private void WrappedDataGrid_addPatientLinksEvent(object sender, int linkID, List<PatientIdentifier> patientIDs)
		{
			UpdatePatientLinksId(linkID, patientIDs);
			SortGrid();
		}

		/// <summary>
		/// Event handler for when a PatientLink is removed from the system.
		/// Updates grid to handle this change.
		/// </summary>
		/// <param name="linkID"></param>
		/// <param name="patientIDs"></param>
		private void WrappedDataGrid_removePatientLinksEvent(object sender, int linkID, List<PatientIdentifier> patientIDs)
		{
			// Link id 0 marks these patients as unlinked; ClearNonPatientLinkIds later treats 0 as
			// "not in any group".
			UpdatePatientLinksId(0, patientIDs);
			SortGrid();
		}

		/// <summary>
		/// Called to handle managing patient links in the grid - using whatever is in the patient link
		/// manager at the time.
		/// </summary>
		private void ManagePatientLinks()
		{
			IEnumerable<LinkedPatientGroup> links = PatientLinkManager.Instance.GetPatientGroups();

			foreach (LinkedPatientGroup group in links)
			{
				UpdatePatientLinksId(group.LinkId, group.PatientIdentifiers);
			}

			ClearNonPatientLinkIds();
		}

		/// <summary>
		/// Updates the grid's Patient Link User Data (and redisplays the images) for each patient id
		/// in patientIDs by setting the PatientLinkID to linkID and interating through all the grid rows.
		/// </summary>
		/// <param name="linkID"></param>
		/// <param name="patientIDs"></param>
		private void UpdatePatientLinksId(int linkID, IEnumerable<PatientIdentifier> patientIDs)
		{
			int linkIDColumnIndex = GetColIndex("client_fill_in.patient_link");
			// Index 0 also counts as absent here, the same as -1.
			if (linkIDColumnIndex <= 0)
			{
				return;
			}

			for (int i = 0; i < Rows.Count; i++)
			{
				PacsStudy rowStudy = Rows[i].UserData as PacsStudy;

				if (rowStudy != null)
				{
					foreach (PatientIdentifier patientIdentifier in patientIDs)
					{
						if (patientIdentifier != null && patientIdentifier.Equals(rowStudy.PatientId))
						{
							rowStudy.PatientLinkId = linkID;
							SetPatientLinkIDImage(i, linkIDColumnIndex, linkID);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reset the PatientLinkId to its default for any patients who are not in a PatientLinkGroup.
		/// </summary>
		private void ClearNonPatientLinkIds()
		{
			int linkIDColumnIndex = GetColIndex("client_fill_in.patient_link");
			if (linkIDColumnIndex > 0)
			{
				for (int i = 0; i < Rows.Count; i++)
				{
					// Only rows whose link cell still holds the int 0 are switched to the "no
					// link" image (-1).
					if (this[i, linkIDColumnIndex] is int && (int) this[i, linkIDColumnIndex] == 0)
					{
						SetPatientLinkIDImage(i, linkIDColumnIndex, -1);
					}
				}
			}
		}

		#endregion

		#region Compression Handling

		private void UserPreferences_CompressionTypeChange(CompressionTypes compressionType)
		{
			Refresh();
		}

		#endregion

		#region Studies That Fall Into Priority Grouping Rules

		private void priorityUpdater_UpdateStudyPriorityResult(object sender, List<PacsStudy> studies,
		                                                       bool result, StudyPriority priority)
		{
			if (result)
			{
				log.Debug("priorityUpdater_UpdateStudyPriorityResult: updated " + studies.Count + " to priority: " + priority);
				if (studyUpdated != null)
				{
					foreach (PacsStudy study in studies)
					{
						studyUpdated(this, study);
					}
				}

				// Rebinds the full current study list without clearing it, replacing existing rows
				// and adding missing ones, so the new priorities show up and the rules are
				// re-evaluated.
				Databind(new ArrayList(WorklistPacsStudies()), false, true, null, true);
			}
			else
			{
				log.Error("priorityUpdater_UpdateStudyPriorityResult: could not update studies to priority: " +
					priority);
			}
		}

		#endregion

		#region Markings

		/// <summary>
		/// Identifies the current and priors from a given worklist item. Called from outside the grid to tell it to find
		/// the row that represents the given item (and label that with current), and then label any defined priors with
		/// prior, based on the Priority datarelevant Priors.
		/// </summary>
		/// <param name="parentStudy"></param>
		public void IdentifyCurrentAndPriors(IWorkListItem parentStudy)
		{
			if (this.IsDisposed)
			{
				return;
			}

			if (parentStudy == null)
			{
				return;
			}

			if (Cols["study.Relevancy"] != null)
			{
				if (Rows.Count > 1)
				{
					// Relevancy is cleared on every data row before marking, so labels from a
					// previous parent study never linger.
					int firstDataRow = GetFirstDataRowIndex();

					// First clear all.
					for (int i = firstDataRow; i < Rows.Count; i++)
					{
						this[i, "study.Relevancy"] = "";
					}

					// Mark current.
					int row = FindRowForItem(parentStudy);
					// A result of 0 is the header row, and -1 means not found; neither is
					// labelled.
					if (row > 0)
					{
						this[row, "study.Relevancy"] = LR.GetString("LR_CURRENT_STUDY");
					}

					// Mark priors.
					PacsStudy parentPacsStudy = parentStudy as PacsStudy;
					if (parentPacsStudy == null)
					{
						return;
					}
					foreach (PacsStudy priorStudy in parentPacsStudy.PriorityRelevantPriors)
					{
						row = FindRowForItem(priorStudy);
						PacsStudyStatus status = priorStudy.Status;

						if (row > 0)
						{
							// When includeNewPriors is off, priors still in NEW status stay
							// unlabelled.
							if (includeNewPriors)
							{
								this[row, "study.Relevancy"] = LR.GetString("LR_PRIOR");
							}
							else
							{
								if (status != PacsStudyStatus.New)
								{
									this[row, "study.Relevancy"] = LR.GetString("LR_PRIOR");
								}
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Copy a list of worklist grid columns.
		/// </summary>
		/// <param name="columns">The columns to copy.</param>
		/// <returns>The copy of the columns.</returns>
		public static ArrayList CopyColumns(ArrayList columns)
		{
			ArrayList newColumns = new ArrayList();
			if (columns == null)
			{
				return newColumns;
			}
			foreach (WrappedDataGridColumn column in columns)
				newColumns.Add(column.Copy());

			return newColumns;
		}

		#region Serialization for Personal Favorites

		private static readonly System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Comments));

		#endregion

		#region Mouse Paint Select Override Methods

		/// <summary>
		/// Returns true when a plain drag would change the selection in a way that is not allowed,
		/// so the caller can suppress it. Ctrl or Shift selection, or turning the restriction off,
		/// always lets the change through.
		/// </summary>
		private bool EatTheMouse(RangeEventArgs e)
		{
			if (restrictPaintSelect == false)
			{
				return false;
			}

			if (IsCtrlPressed || IsShiftPressed)
			{
				return false;
			}

			// Get the old and new cell ranges
			CellRange oldRange = e.OldRange;
			oldRange.Normalize();
			CellRange newRange = e.NewRange;
			newRange.Normalize();
			// Mouse is being dragged... cell ranges can't change
			if (mouseDown)
			{
				if ((Math.Abs(e.OldRange.TopRow) != Math.Abs(e.NewRange.TopRow))
					 && (Math.Abs(e.OldRange.BottomRow) != Math.Abs(e.NewRange.BottomRow)))
				{
					return false;
				}
				if (e.OldRange.TopRow == e.NewRange.TopRow &&
					e.OldRange.BottomRow == e.NewRange.BottomRow &&
					e.OldRange.TopRow == e.OldRange.BottomRow)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Only the node and its direct children are changed; grandchildren are not visited.
		/// </summary>
		private void SelectChildNodes(Node startingNode, bool select)
		{
			startingNode.Row.Selected = select;
			Node childNode = startingNode.GetNode(NodeTypeEnum.FirstChild);
			while (childNode != null)
			{
				childNode.Row.Selected = select;
				childNode = childNode.GetNode(NodeTypeEnum.NextSibling);
			}
		}

		#endregion

		#region Group Handling for Header Clicks and Single Clicks

		private void WrappedDataGrid_AfterCollapse(object sender, RowColEventArgs e)
		{
			if (!dontSelectChildren)
			{
				// Collapsing the header row, or collapsing with Ctrl or Shift held, is cancelled
				// rather than turned into a group selection.
				if (e.Row <= 0 || IsCtrlPressed || IsShiftPressed)
				{
					e.Cancel = true;
					return;
				}
				Row theRow = Rows[e.Row];
				Node theNode = theRow.Node;
				if (theNode == null) return;

				SelectChildNodes(theNode, true);

				SaveGroup(theRow);
			}
		}

		#endregion

		#region Double Click Handlers

		/// <summary>
		/// The timer fires on a worker thread. A single click is reported only once the
		/// double-click window ends without a double click.
		/// </summary>
		private void doubleClickTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			doubleClickTimer.Stop();
			SingleClickEventHandler(sender, null);
		}

		private void SingleClickEventHandler(object sender, EventArgs e)
		{
			if (mouseButtonPressed != MouseButtons.Left)
			{
				return; // only respond to the left button
			}

			if ((workListButtonClicked != null) && (handlingDoubleClick == false))
			{
				// Marshals onto the UI thread before raising the event to the desktop.
				if (InvokeRequired)
				{
					Invoke(new EventHandler(SingleClickEventHandler), null);
				}
				else
				{
					// Just raise the event, let the dekstop handle whether it can or not
					buttonClickEventArgs.AccelerateViewing = AccelerateViewing;
					workListButtonClicked(this, buttonClickEventArgs);
				}
			}
		}

		#endregion
	}
}
