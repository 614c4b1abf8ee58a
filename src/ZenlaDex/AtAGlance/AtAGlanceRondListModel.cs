/*
 * Builds two sorted lists of scheduled worklists ("ronds") for an at-a-glance window: those
 * falling on RondDay and those falling on the two days after it. LoadAtAGlanceRonds picks the
 * security IDs to query, fetches the scheduled-list library through the web service proxy and
 * passes it to LoadAtAGlanceWorklist. That method skips target days that are holidays, matches
 * each list's weekly repeat days against the three target dates and calls LoadAtAGlanceMetaData
 * for each match. LoadAtAGlanceMetaData fetches one dated instance, caches it and appends the
 * extracted worklists to the today list or the upcoming list. RondDay must be set before
 * LoadAtAGlanceRonds is called, and every service call creates and disposes its own proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;

using log4net;

namespace ZenlaDex.AtAGlance
{
    public class AtAGlanceRondListModel : BaseModel, IAtAGlanceRondListModel
    {
        #region PrivateMembers

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AtAGlance.AtAGlanceRondListModel");

        #endregion

        #region Properties

        /// <summary>
        /// Assigned only in LoadAtAGlanceWorklist, so it is null until the first library fetch
        /// succeeds and keeps its old value if a later fetch throws before that method runs.
        /// </summary>
        public List<WorkListMetaData> AtAGlanceTodayRonds { get; private set; }
       
		/// <summary>
		/// Holds worklists dated one or two days after RondDay, with the same lifetime as the today
		/// list.
		/// </summary>
		public List<WorkListMetaData> AtAGlanceUpcomingRonds { get; private set; }

        /// <summary>
        /// The reference date: instances dated exactly this value go to the today list, and those
        /// for the next two days go to the upcoming list.
        /// </summary>
        public DateTime RondDay { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Failures are logged rather than thrown, so a caller's only sign of failure is that the
        /// lists stay unchanged.
        /// </summary>
        public void LoadAtAGlanceRonds()
        {
			log.Debug("LoadAtAGlanceRonds() :start load at a glance ronds");
			WorklistMetaDataService proxy = new WorklistMetaDataService();
            try
            {
                log.Debug("LoadAtAGlanceRonds() :begin retrieve today's and upcoming Ronds:");
				// Groups the user ticked in the scheduled worklist library. When none are stored,
				// the acting role's GUIDs are used, and if the cache returns no ArrayList, an
				// empty ID array is sent.
				ArrayList slectedRoles = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedScheduledWorkListGroups", false);
                if (slectedRoles == null || slectedRoles.Count == 0)
                {
					log.Debug("no roles selected in the worklist library of the scheduled worklist page");
                    string role = LoginSessionManager.ActingRoleDN;
                    if (RoleCache.GetRoleGuids(role) is ArrayList roleGuids)
                    {
                        slectedRoles = roleGuids;
                    }
                    else
                    {
                        slectedRoles = new ArrayList();
                    }
                }
	
				// Copies the ArrayList into the string array the service expects; a non-string
				// element makes CopyTo throw, which is handled by the catch below.
				string[] securityIDs = new string[slectedRoles.Count];
				slectedRoles.CopyTo(securityIDs);
				ScheduledWorkListLibraryMetaDataData workListList = proxy.GetScheduledWorkListMetaDataByGuid(securityIDs);

                LoadAtAGlanceWorklist(workListList);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "LoadAtAGlanceRonds() :could not retrieve scheduled worklist meta data: " + proxy.Url, true);
            }
            finally
            {
                // Runs on both success and failure, so every call releases its proxy.
                proxy.Dispose();
            }
        }
        
        /// <summary>
        /// Returns the holiday dates the service reports for the window from now to two days after
        /// today. On failure it logs and returns whatever it has collected, possibly nothing, so no
        /// day is then treated as a holiday.
        /// </summary>
        private ArrayList LoadScheduledHolidays()
        {
            var holidays = new ArrayList();

            WorklistMetaDataService proxy = new WorklistMetaDataService();
            try
            {
                ScheduledWorkListLibraryMetaDataData workListList =
                    proxy.GetScheduledWorkListMetaData(DateTime.Now, DateTime.Today.AddDays(2));
                if (workListList != null)
                {
                    // These are seed values only; the helper overwrites them through ref for each
                    // row.
                    int year = 1;
                    int month = 1;
                    int day = 1;
                    foreach (ScheduledWorkListLibraryMetaDataData.HOLIDAYSRow findAllRow in workListList.HOLIDAYS)
                    {
                        Utilities.GetYearMonthDayFromDicomDate(findAllRow.DATE, ref year, ref month, ref day);
                        DateTime date = new DateTime(year, month, day);
                        holidays.Add(date);
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex,
                                             "LoadScheduledHolidays(): could not retrieve scheduled worklist meta data: " +
                                             proxy.Url, true);
            }
            finally
            {
                proxy.Dispose();
            }

            return holidays;
        }

        private void LoadAtAGlanceWorklist(ScheduledWorkListLibraryMetaDataData workListList)
        {
            log.Debug("LoadAtAGlanceWorklist() :load work list for at a glance window");
            // Both lists are recreated here, so each load replaces earlier results instead of
            // appending to them.
            AtAGlanceTodayRonds = new List<WorkListMetaData>();
            AtAGlanceUpcomingRonds = new List<WorkListMetaData>();

            bool isRondDayHoliday = false;
            bool isDayAfterRondDayHoliday = false;
            bool isTwoDaysAfterRondDayHoliday = false;

            DateTime dtRondDay = RondDay;
            // These are the second and third target dates; for a RondDay on a Friday they are
            // Saturday and Sunday.
            DateTime dtDayAfterRondDayHoliday = dtRondDay.AddDays(1);
            DateTime dtDayAfterDayAfterRondDayHoliday = dtRondDay.AddDays(2);
			
			if (workListList != null)
			{
				var holidays = LoadScheduledHolidays();
				// Because of the else-if chain, each holiday sets at most one flag, and dates
				// outside the three targets are ignored.
				foreach (DateTime holiday in holidays)
				{
					if (holiday.Date == dtRondDay.Date)
					{
						isRondDayHoliday = true;
					}
					else if (holiday.Date == dtDayAfterRondDayHoliday.Date)
					{
						isDayAfterRondDayHoliday = true;
					}
					else if (holiday.Date == dtDayAfterDayAfterRondDayHoliday.Date)
					{
						isTwoDaysAfterRondDayHoliday = true;
					}
				}
				// When all three target days are holidays there is nothing to show, so the method
				// returns with both lists empty and skips the sort.
				if (isRondDayHoliday)
				{
					if (isDayAfterRondDayHoliday)
					{
					    if (isTwoDaysAfterRondDayHoliday)
					    {
					        return;
					    }
					}
				}

	            foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListRow currow in workListList.ScheduledList)
				{
					// Builds a standalone dataset holding only this list row and its group and day
					// child rows. ImportRow copies the rows, and every metadata object created for
					// this list shares this one copy.
					ScheduledWorkListLibraryMetaDataData scheduledWorkListLibraryMetaDataData = new ScheduledWorkListLibraryMetaDataData();
					scheduledWorkListLibraryMetaDataData.ScheduledList.ImportRow(currow);

					// retrieve the child rows of the current instance of the scheduled list
					ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow[] listGroupRow = currow.GetScheduledListGroupRows();
					ScheduledWorkListLibraryMetaDataData.ScheduledDayRow[] scheduledDayRow = currow.GetScheduledDayRows();

					foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow listGroup in listGroupRow)
					{
						scheduledWorkListLibraryMetaDataData.ScheduledListGroup.ImportRow(listGroup);
					}

					foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow listDays in scheduledDayRow)
					{
						scheduledWorkListLibraryMetaDataData.ScheduledDay.ImportRow(listDays);
					}

					// for each group that has access to the scheduled list create a meta data object
					foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow securityRow in listGroupRow)
					{
						ScheduledWorkListMetaData metaData = new ScheduledWorkListMetaData();
						metaData.WorkListGroups.Add(securityRow.GroupSecurityID);
						metaData.WorkListName = currow.Caption;
						metaData.WorkListCanBeTagged = true;
						metaData.WorkListType = currow.ListType();
						metaData.ScheduledWorkListDetails = scheduledWorkListLibraryMetaDataData;
						metaData.ListRef = currow.ScheduledListRef;
						metaData.DefaultSortColumnsXml = currow.DefaultSortColumnsXml;
						metaData.ListUid = currow.ScheduledListUid;
						ScheduledWorkListLibraryMetaDataData.ScheduledDayRow[] scheduledDayRows = currow.GetScheduledDayRows();
						int[] workListRepeats = new int[scheduledDayRows.Length];

						bool isRondDayOnTodaysDayRepeat = false;
						bool isRondDayOnDayAfterRondDayRepeatRepeat = false;
						bool isRondDayOnTwoDaysAfterRondDayRepeat = false;
						// ScheduledDay is compared with DayOfWeek as an integer, with Sunday as 0.
						// Example: with RondDay a Friday (5), a list repeating on 5 and 0 sets the
						// today flag and the two-days-after flag. Because of the else-if chain,
						// each repeat value sets at most one flag.
						for (int i = 0; i < scheduledDayRows.Length; i++)
						{
							workListRepeats[i] = scheduledDayRows[i].ScheduledDay;
							if (workListRepeats[i] == (int)dtRondDay.DayOfWeek)
							{
								isRondDayOnTodaysDayRepeat = true;
							}
							else if (workListRepeats[i] == (int)dtDayAfterRondDayHoliday.DayOfWeek)
							{
								isRondDayOnDayAfterRondDayRepeatRepeat = true;
							}
							else if (workListRepeats[i] == (int)dtDayAfterDayAfterRondDayHoliday.DayOfWeek)
							{
							   isRondDayOnTwoDaysAfterRondDayRepeat = true;
							}
						}
						metaData.WorkListRepeat = workListRepeats;

						// These are three independent checks on the same metaData object; its
						// ThisInstanceDate is overwritten before each fetch.
						if (isRondDayOnTodaysDayRepeat && !isRondDayHoliday)
						{
							metaData.ThisInstanceDate = dtRondDay;
							LoadAtAGlanceMetaData(metaData);
						}
						if (isRondDayOnDayAfterRondDayRepeatRepeat && !isDayAfterRondDayHoliday)
						{
							metaData.ThisInstanceDate = dtDayAfterRondDayHoliday;
							LoadAtAGlanceMetaData(metaData);
						}
						if (isRondDayOnTwoDaysAfterRondDayRepeat && !isTwoDaysAfterRondDayHoliday)
						{
						    metaData.ThisInstanceDate = dtDayAfterDayAfterRondDayHoliday;
							LoadAtAGlanceMetaData(metaData);
						}
					}
				}
            }
            // Sorting replaces the list references, so callers should read the properties again
            // after a load.
            AtAGlanceTodayRonds  = ScheduledWorkListSorter.Sort(AtAGlanceTodayRonds);
            AtAGlanceUpcomingRonds = ScheduledWorkListSorter.Sort(AtAGlanceUpcomingRonds);
        }

		/// <summary>
		/// Fetches the concrete instance for ListUid on ThisInstanceDate. A null result adds
		/// nothing, and exceptions are logged, so one failing instance does not stop the others.
		/// </summary>
		private void LoadAtAGlanceMetaData(ScheduledWorkListMetaData myWorkList)
		{
            log.Debug("LoadAtAGlanceMetaData() :load Ronds' Meta Data Info");
			WorklistMetaDataService proxy = new WorklistMetaDataService();

			try
			{
				WorkListMetaDataData dataset = proxy.GetSingleScheduledWorkListMetaData(myWorkList.ListUid,
					myWorkList.ThisInstanceDate);
				if (dataset != null)
				{
					// Caches both the instance data and the scheduled definition before extracting
					// the worklists.
					WorklistCache.AddToCache(dataset);
					WorklistCache.AddToCache(myWorkList);

					List<WorkListMetaData> workListOptions =
						WorkListMetaData.ExtractScheduledWorklists(WorkListMetaData.ExtractWorkListData(dataset));

					foreach (WorkListMetaData worklist in workListOptions)
					{
						// Gives each extracted worklist the shared dataset copy built in
						// LoadAtAGlanceWorklist.
						worklist.ScheduledWorkListDetails = myWorkList.ScheduledWorkListDetails;
						// Uses exact DateTime equality, so only the instance set from RondDay
						// itself matches; the two later dates go to the upcoming list.
						if (myWorkList.ThisInstanceDate == RondDay)
						{
							AtAGlanceTodayRonds.Add(worklist);
						}
						else
						{
							AtAGlanceUpcomingRonds.Add(worklist);
						}
					}


				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, string.Format("{0}could not retrieve Ronds meta data: {1}", "LoadAtAGlanceMetaData() :", proxy.Url), true);
			}
			finally
			{
				proxy.Dispose();
			}


		}
        #endregion
    }
}
