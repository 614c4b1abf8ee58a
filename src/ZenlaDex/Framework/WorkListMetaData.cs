/*
 * Holds everything needed to show one worklist and builds these objects from the worklist DataSet.
 * ExtractWorkListData walks each UserList row and copies its metadata, list and rule rows into a
 * fresh per-list DataSet. It reads the AccelerateViewing flag from schema-validated properties
 * XML, rebuilds the display columns, and keeps the list only if its type and the user's rights
 * allow. AddExtraColumns and WorkListColumnComparer add the fixed View, Group and Rank columns and
 * order columns by Ordinal, while RemoveColumn keeps the column list and the UserListColumn rows
 * in step. The Extract helpers then filter the result by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using log4net;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Security;
using ZenlaDex.Clinical.Data;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Linq;

namespace ZenlaDex.Framework {

  /// ---------------------------------------------------------------------------
  /// <summary>
  /// 	Application WorkList metadata.  Contains everything needed to display a worklist.
  /// </summary>
  /// ---------------------------------------------------------------------------
  public class WorkListMetaData
  {
    private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.WorkListMetaData");

    ///-------------------------------------------------------------------
    /// <summary>
    ///   Define the xsd structure in string format. 
    ///  </summary>
    ///-------------------------------------------------------------------
    private const string xsdMarkup = @"<xsd:schema xmlns:xsd='http://www.w3.org/2001/XMLSchema'>
               <xsd:element name='StandardSignatureOptions'>
                <xsd:complexType>
                 <xsd:sequence>
                   <xsd:element name='AccelerateViewing' type='xsd:boolean' minOccurs='1' maxOccurs='1'/>
                 </xsd:sequence>
                </xsd:complexType>
               </xsd:element>
              </xsd:schema>";
    #region Public Variables

    /// <summary>
    /// Chains to the copy constructor with null, which leaves only empty group and column lists.
    /// </summary>
    public WorkListMetaData() : this(null) {}

    /// <summary>
    /// Groups and columns go into new ArrayLists, but the column objects and the ActiveSortOrdinals
    /// Hashtable itself stay shared with the source, while WorkListDetails is duplicated through
    /// DataSet.Copy. Ordinal, Minimized, ColumnsMoved, ScheduledWorkListDetails, BrowserUrl and
    /// QueryTime are not copied and keep their defaults.
    /// </summary>
    public WorkListMetaData(WorkListMetaData worklistToCopy)
    {
      WorkListGroups = new ArrayList();
      workListColumns = new ArrayList();

      if (worklistToCopy == null)
      {
        return;
      }

      AccelerateViewing = worklistToCopy.AccelerateViewing;
      this.WorkListType = worklistToCopy.WorkListType;
      this.ListRef = worklistToCopy.ListRef;
      this.ScheduledListRef = worklistToCopy.ScheduledListRef;
      this.WorkListName = worklistToCopy.WorkListName;
      this.WorkListCaption = worklistToCopy.WorkListCaption;
      this.ActiveSort = worklistToCopy.ActiveSort;
      this.DefaultSortColumnsXml = worklistToCopy.DefaultSortColumnsXml;
      this.WorkListActive = worklistToCopy.WorkListActive;
      this.WorkListCanBeTagged = worklistToCopy.WorkListCanBeTagged;
      this.ThisInstanceDate = worklistToCopy.ThisInstanceDate;
      this.ThisInstanceGroup = worklistToCopy.ThisInstanceGroup;
      this.ThisInstanceName = worklistToCopy.ThisInstanceName;
      this.WorklistLastUpdatedUserName = worklistToCopy.WorklistLastUpdatedUserName;
      this.WorklistLastUpdatedDateTime = worklistToCopy.WorklistLastUpdatedDateTime;
      
      // A source without a ListUid gives the copy a fresh Guid string, so the copy always has an
      // id.
      this.ListUid = worklistToCopy.ListUid ?? Guid.NewGuid().ToString();
      
      if (worklistToCopy.WorkListGroups != null)
      {
        this.WorkListGroups.AddRange(worklistToCopy.WorkListGroups);
      }
      this.ActiveSortOrdinals = worklistToCopy.ActiveSortOrdinals;

      if (worklistToCopy.WorkListColumns != null)
      {
        this.WorkListColumns.AddRange(worklistToCopy.WorkListColumns);
      }
      if (worklistToCopy.WorkListDetails != null)
      {
        this.WorkListDetails = (WorkListMetaDataData)worklistToCopy.WorkListDetails.Copy();
      }
    }

    public int Ordinal
    {
      get { return ordinal; }
      set { ordinal = value; }
    }
    public bool Minimized { get; set; }
    public string ListUid { get; set; }
    public bool ActiveSort { get; set; }
    public string DefaultSortColumnsXml { get; set; }
    public WorkListTypes WorkListType
    {
      get { return workListType; }
      set { workListType = value; }
    }
    public long ListRef { get; set; }
    public long ScheduledListRef { get; set; }
    public string WorkListName { get; set; }
    public string WorkListCaption
    {
      // Falls back to WorkListName when no caption is set or it is empty.
      get { return !string.IsNullOrEmpty(workListCaption) ? workListCaption : WorkListName; }
      set { workListCaption = value; }
    }
    public string WorklistLastUpdatedUserName { get; set; }
    public string WorklistLastUpdatedDateTime { get; set; }
    public bool WorkListActive { get; set; }
    public bool WorkListCanBeTagged { get; set; }
    public ArrayList WorkListGroups { get; set; }
    public Hashtable ActiveSortOrdinals { get; set; }
    public ArrayList WorkListColumns
    {
      get { return workListColumns; }
      set { workListColumns = value; }
    }
    public DateTime ThisInstanceDate { get; set; }
    public string ThisInstanceGroup { get; set; }
    public string ThisInstanceName { get; set; }
    public bool ColumnsMoved { get; set; }
    public WorkListMetaDataData WorkListDetails { get; set; }
    public ScheduledWorkListLibraryMetaDataData ScheduledWorkListDetails { get; set; }
    public Uri BrowserUrl { get; set; }
    public DateTime QueryTime { get; set; }
    public bool AccelerateViewing { get; set; }
    
    #endregion Public Variables

    /// <summary>
    /// Removes the column from WorkListColumns and sets ColumnsMoved even when no matching row
    /// exists. It returns true only when it deletes a UserListColumn row whose class and name match
    /// the column's Mapping; for example, "patient.patient_id" matches the first live row with
    /// class "patient" and name "patient_id". Null input returns false and changes nothing.
    /// </summary>
    public bool RemoveColumn(WorkListDataColumn column)
    {
      if (column == null)
      {
        return false;
      }

      WorkListColumns.Remove(column);
      ColumnsMoved = true;

      if (WorkListDetails != null)
      {
        foreach (WorkListMetaDataData.UserListColumnRow row in WorkListDetails.UserListColumn.Rows)
        {
          switch (row.RowState)
          {
            // Detached rows are only logged, when warnings are on, and are never matched.
            case DataRowState.Detached:
              if (log.IsWarnEnabled)
              {
                string message = string.Format("Column {0}.{1} is detached from the DataSet.  This is an odd state.",
                                               row.AttributeClass, row.AttributeName);
                log.Warn(message);
              }
              break;
            // Skipped because a deleted row's current values can no longer be read.
            case DataRowState.Deleted:
              break; //nothing to do
            default:
              // A mapping without exactly one dot never matches, so such a call ends with false.
              string[] parts = column.Mapping.Split(new char[] { '.' });
              if (parts.Length == 2 && parts[0] == row.AttributeClass &&
                  parts[1] == row.AttributeName)
              {
                row.Delete();
                // Stops at the first match, so at most one row is deleted per call.
                return true;
              }
              break;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Case-insensitive, culture-invariant match against data columns only; action columns are
    /// passed over, and a null or empty mapping returns null.
    /// </summary>
    public WorkListDataColumn FindColumnByMapping(string mapping)
    {
      if (string.IsNullOrEmpty(mapping))
      {
        return null;
      }

      foreach (WrappedDataGridColumn col in WorkListColumns)
      {
        WorkListDataColumn dataCol = col as WorkListDataColumn;
        if (dataCol != null &&
            string.Compare(dataCol.Mapping, mapping, true, CultureInfo.InvariantCulture) == 0)
        {
          return dataCol;
        }
      }

      return null;
    }
   
    /// <summary>
    /// Adds the View action column at ordinal -3, the Group column at -2 and a Rank column, each
    /// only if the list lacks one, then sorts by Ordinal. Example: three columns with ordinals 0 to
    /// 2 give Rank ordinal 4, since Count is read before anything is added; after sorting the order
    /// is -3, -2, 0, 1, 2, 4.
    /// </summary>
    public static void AddExtraColumns(ArrayList workListColumns)
    {
      log.Debug("AddExtraColumns(): adding extra columns");

      /// NOTE: Refer to WorkListTable.Ensure__DistinctColumns()
      var barIconCol = new WorkListActionColumn { ActionId = "View", Ordinal = -3, Caption = " " };
      var groupCol = new WorkListDataColumn { Mapping = "Group", Ordinal = -2, Caption = "+" };
      var rankCol = new WorkListDataColumn { Mapping = "Rank", Ordinal = workListColumns.Count + 1 };
      rankCol.Caption = rankCol.Mapping;  ///  based on AUTOEVAL-364

      // Each flag turns true when a matching column is already present; any action column counts
      // for the View column, whatever its ActionId.
      bool isBarIconAbsent = false;
      bool isGroupAbsent = false;
      bool isRankAbsent = false;

      //AddIf extra columns are not already there
      foreach (WrappedDataGridColumn wrappedCol in workListColumns)
      {
        WorkListActionColumn actionCol = wrappedCol as WorkListActionColumn;
        if (actionCol != null)
        {
          isBarIconAbsent = true;
          continue;
        }

        WorkListDataColumn dataCol = wrappedCol as WorkListDataColumn;
        if (dataCol != null)
        {
          if (dataCol.Mapping == "Group")
          {
            isGroupAbsent = true;
          }
          else if (dataCol.Mapping == "Rank")
          {
            isRankAbsent = true;
          }
        }
      }

      if (!isBarIconAbsent)
      {
        workListColumns.Add(barIconCol);
      }

      if (!isGroupAbsent)
      {
        workListColumns.Add(groupCol);
      }
      if (!isRankAbsent)
      {
        workListColumns.Add(rankCol);
      }

      //order the columns
      workListColumns.Sort(new WorkListColumnComparer());
    }

    #region Serialization

    /// <summary>
    /// Uses the shared rules model and login store singletons.
    /// </summary>
    public static List<WorkListMetaData> ExtractWorkListData(WorkListMetaDataData workLists)
    {
      return ExtractWorkListData(workLists, PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance);
    }

    /// <summary>
    /// Returns one WorkListMetaData per UserList row that passes the type and rights check, in row
    /// order. Each list gets its own WorkListMetaDataData holding imported copies of its metadata
    /// row, its UserList row, the first ListGroup row, its rule and rule set rows and its column
    /// rows.
    /// </summary>
    public static List<WorkListMetaData> ExtractWorkListData(WorkListMetaDataData workLists, IPriorityGroupingRulesModel pgrModel, ILoginSessionStore authorizer)
    {
      WorklistCache.AddToCache(workLists);

      List<WorkListMetaData> worklists = new List<WorkListMetaData>();

      bool usingImpaxRis = ApplicationConfiguration.Current.UsingImpaxRIS;
      // ListUids the user left minimized; a list whose ListUid appears here starts minimized.
      ArrayList minimizedWorklists = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky", "MinimizedWorklists", false);

      log.Debug("ExtractWorkListData(): getting info from worklist dataset");

      // Implementing the AccelerateViewing feature.
      // Set up the schema to handle the additional XML data in the ListPropertiesXml field.
      var schemas = new XmlSchemaSet();
      // The schema set is built once and reused for every row.
      schemas.Add("", XmlReader.Create(new StringReader(xsdMarkup)));

      foreach (WorkListMetaDataData.UserListRow listRow in workLists.UserList.Rows)
      {
        var newWorkListDetails = new WorkListMetaDataData();

        // Every list starts active and not minimized; ListUid is set here so that the minimized
        // check below can use it.
        var myWorkList = new WorkListMetaData
                  {
                    ListRef = listRow.ListRef,
                    ListUid = listRow.WorkListMetaDataRow.ListUid,
                    WorkListActive = true,
                    Minimized = false
                  };
        if (minimizedWorklists.Cast<string>().Any(listItem => listItem == myWorkList.ListUid)) // needs to be unique and minimized
        {
          myWorkList.Minimized = true;
        }

        WorkListMetaDataData.WorkListMetaDataRow worklistRow = listRow.WorkListMetaDataRow; //parent
        if (!worklistRow.IsScheduledListRefNull())
        {
          myWorkList.ScheduledListRef = worklistRow.ScheduledListRef;
          WorklistCache.AddToCache(myWorkList.ScheduledListRef, worklistRow.ScheduledListUid, true);
        }

        //copy the worklist metadata into the new normalized worklist
        newWorkListDetails.WorkListMetaData.ImportRow(worklistRow);
        newWorkListDetails.UserList.ImportRow(listRow);
        // Every per-list dataset receives the same first ListGroup row.
        newWorkListDetails.ListGroup.ImportRow(workLists.ListGroup.Rows[0]);
        
        myWorkList.WorkListCaption = worklistRow.Caption;
        myWorkList.ActiveSort = worklistRow.ActiveSort;
        myWorkList.DefaultSortColumnsXml = worklistRow.DefaultSortColumnsXml;
        // A null last-updated user becomes an empty string.
        myWorkList.WorklistLastUpdatedUserName = worklistRow.IsLastUpdatedUserNull() ? "" : worklistRow.LastUpdatedUser;
        myWorkList.WorklistLastUpdatedDateTime = worklistRow.LastUpdated.ToString();
        myWorkList.ListUid = worklistRow.ListUid;
  
        myWorkList.ActiveSortOrdinals = new Hashtable();
        
        // Any failure while reading the properties XML is logged and the list is still built;
        // AccelerateViewing then keeps its default false.
        try
        {
          if (!worklistRow.IsListPropertiesXmlNull() && !string.IsNullOrEmpty(worklistRow.ListPropertiesXml))
          {
            using (var stream = new MemoryStream(Encoding.Default.GetBytes(worklistRow.ListPropertiesXml)))
            {
              using (var reader = new StreamReader(stream))
              {
                var signatureOptions = XDocument.Load(reader, LoadOptions.None);

                // get signature options for this worklist
                bool errors = false;
                // Each validation problem is logged and sets errors instead of throwing, so an
                // invalid document leaves AccelerateViewing false.
                signatureOptions.Validate(schemas, (o, e) =>   
                {
                   log.Error(e.Exception);
                   errors = true;
                }, true);

                // Only the first AccelerateViewing element is read.
                if (!errors && signatureOptions.Descendants("AccelerateViewing").Any())
                {
                  var xe = signatureOptions.Descendants("AccelerateViewing").First();
                  myWorkList.AccelerateViewing = Convert.ToBoolean(xe.Value); 
                }
                else
                {
                    myWorkList.AccelerateViewing = false;
                }

                reader.Close();
              }
              stream.Close();
            }
          }
          else
          {
              myWorkList.AccelerateViewing = false;
          }
      }
        catch (Exception e)
        {
          log.Error("Fail to load signoff worklist settings.", e);
        }
        // When several ordinal rows share a StudyUID, the first one read wins and later ones are
        // ignored.
        foreach (WorkListMetaDataData.ListOrdinalsRow listRow2 in worklistRow.GetListOrdinalsRows())
        {
          if (!myWorkList.ActiveSortOrdinals.Contains(listRow2.StudyUID))
          {
            myWorkList.ActiveSortOrdinals.Add(listRow2.StudyUID, listRow2.Ordinal);
          }
        }

        if (!worklistRow.IsScheduledDateNull())
        {
          myWorkList.ThisInstanceDate = worklistRow.ScheduledDate;
        }

        ArrayList columns = new ArrayList();

        // For scheduled lists, a saved column layout is looked up by the scheduled ref with the
        // flag true; otherwise it is looked up by the list ref. A null result means no layout was
        // stored.
        var columnStrings = listRow.WorkListMetaDataRow.IsScheduledListRefNull() ?
          WorklistColumns.GetColumns(listRow.ListRef, false) :
          WorklistColumns.GetColumns(listRow.WorkListMetaDataRow.ScheduledListRef, true);

        //copy the worklist rules into the new normalized worklist
        pgrModel.ImportRuleRows(workLists, newWorkListDetails);

        pgrModel.ImportRuleSetRows(workLists, newWorkListDetails);


        // Each deserialized data column is mirrored as a UserListColumn row. A continue only skips
        // that mirroring: skipped columns still stay in columns and are displayed.
        if (columnStrings != null)
        {
          columns = ColumnSerializer.Deserialize(columnStrings);

          foreach (WrappedDataGridColumn column in columns)
          {
            
            WorkListActionColumn actionColumn = column as WorkListActionColumn;
            if (actionColumn != null)
            {
              continue;
            }

            WorkListDataColumn dataColumn = column as WorkListDataColumn;
            if (dataColumn != null)
            {
              // Group and Rank are not stored as rows; AddExtraColumns supplies them.
              if (dataColumn.Mapping == "Group" || dataColumn.Mapping == "Rank")
              {
                continue;
              }

              // Lists of type 5 store no row for the patient id or study priority columns.
              if (worklistRow.ListType == 5 && (dataColumn.Mapping == "patient.patient_id"
                                              || dataColumn.Mapping == "study.study_priority_id"))
              {
                continue;
              }
              else
              {
                // A mapping such as "patient.patient_id" gives class "patient" and name
                // "patient_id"; any other number of dots leaves both empty.
                string[] parts = dataColumn.Mapping.Split(new char[] {'.'});
                string attClass = "";
                string attName = "";
                if (parts.Length == 2)
                {
                  attClass = parts[0];
                  attName = parts[1];
                }

                // The row links to this list's metadata row and takes its ListType, the column's
                // Ordinal and LRConstant, the fixed value 10 and the current time.
                newWorkListDetails.UserListColumn.AddUserListColumnRow
                  (newWorkListDetails.WorkListMetaData[0],
                   newWorkListDetails.WorkListMetaData[0].ListType,
                   attClass,
                   attName,
                   dataColumn.Ordinal,
                   10,
                   dataColumn.LRConstant,
                   System.DateTime.Now);
              }
            }
          }
        }
        else
        {
          //else created directly via SQL so we need to pull it from the SQL table
          WorkListMetaDataData.UserListColumnRow[] userList = worklistRow.GetUserListColumnRows();

          // Without a stored layout, columns are rebuilt from the list's own UserListColumn rows.
          // The mapping is class and name joined by a dot, and the caption is the localized
          // DisplayText or, without one, the mapping itself.
          foreach (WorkListMetaDataData.UserListColumnRow userCol in userList)
          {
            newWorkListDetails.UserListColumn.ImportRow(userCol);

            var dataColumn = new WorkListDataColumn();
            dataColumn.Mapping = userCol.AttributeClass + "." + userCol.AttributeName;
            dataColumn.Ordinal = userCol.Ordinal;
            WorkListDataColumn currentColumn = dataColumn;
            if (!userCol.IsDisplayTextNull())
            {
              currentColumn.Caption = LR.GetString(userCol.DisplayText);
              currentColumn.LRConstant = userCol.DisplayText;
            }
            else
            {
              currentColumn.Caption = currentColumn.Mapping;
            }

            columns.Add(currentColumn);
          }
        }


        // Only the listed types get the View, Group and Rank columns; None, Analysis, ExamList and
        // unknown types keep their columns as read.
        switch (worklistRow.ListType)
        {
          case (int) WorkListTypes.StandardInterpretation:
          case (int) WorkListTypes.Scheduled:
          case 4:
          case (int) WorkListTypes.TeachingFile:
          case (int) WorkListTypes.LocalCache:
          case (int) WorkListTypes.WorkListApplicationUser:
          case (int) WorkListTypes.WorkListApplicationScheduledUser:
          case (int) WorkListTypes.StandardSignature:
          case (int) WorkListTypes.WorkListApplicationSignoffScheduled:
          case (int) WorkListTypes.PersonalCycle:

            WorkListMetaData.AddExtraColumns(columns);
            break;
          case (int) WorkListTypes.None:
            break;
          case (int) WorkListTypes.Analysis:
            break;
          case (int) WorkListTypes.ExamList:
            break;
          default:
            break;
        }

        myWorkList.WorkListColumns = columns;
        // The name takes the caption's value; when the row's caption is empty, the getter returns
        // the still unset name, so the name stays null.
        myWorkList.WorkListName = myWorkList.WorkListCaption;
        myWorkList.WorkListCanBeTagged = false;
        myWorkList.WorkListDetails = newWorkListDetails;

        // Decides whether the list is returned. Scheduled types need the schedule view permission,
        // and teaching file lists need the RIS setting. Any type not listed here, including None,
        // Analysis and ExamList, is logged as unknown and dropped.
        switch (worklistRow.ListType)
        {
          case (int) WorkListTypes.StandardInterpretation:
          case 4:
          case (int) WorkListTypes.LocalCache:
          case (int) WorkListTypes.WorkListApplicationUser:
          case (int) WorkListTypes.WorkListApplicationSignoffScheduled:
          case (int) WorkListTypes.StandardSignature:
          case (int) WorkListTypes.PersonalCycle:
            myWorkList.WorkListType = (WorkListTypes) worklistRow.ListType;
            worklists.Add(myWorkList);
            break;
          case (int) WorkListTypes.Scheduled:
          case (int) WorkListTypes.WorkListApplicationScheduledUser:
            if (authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.VIEW"))
            {
              myWorkList.WorkListType = (WorkListTypes)worklistRow.ListType;
              worklists.Add(myWorkList);
            }
            break;
          case (int) WorkListTypes.TeachingFile:
            if (usingImpaxRis)
            {
              myWorkList.WorkListType = WorkListTypes.TeachingFile;
              worklists.Add(myWorkList);
            }
            break;
          default:
            string message = "ExtractWorkListData(): unknown worklist type: " + worklistRow.ListType;
            log.Error(message);
            break;
        }
      }

      return worklists;
    }

    /// <summary>
    /// Keeps standard interpretation, standard signature, application user and teaching file lists,
    /// in input order.
    /// </summary>
    public static List<WorkListMetaData> ExtractStandardWorklists(List<WorkListMetaData> worklists)
    {
        return (from w in worklists
            where w.WorkListType == WorkListTypes.StandardInterpretation ||
                  w.WorkListType == WorkListTypes.StandardSignature ||
                  w.WorkListType == WorkListTypes.WorkListApplicationUser ||
                  w.WorkListType == WorkListTypes.TeachingFile
            select w).ToList();
    }

    public static List<WorkListMetaData> ExtractScheduledWorklists(List<WorkListMetaData> worklists)
    {
        return (from w in worklists
            where w.WorkListType.IsScheduled()
            select w).ToList();
    }

    public static List<WorkListMetaData> ExtractUserWorklists(List<WorkListMetaData> worklists)
    {
        return (from w in worklists
            where w.WorkListType.IsUser()
            select w).ToList();
    }

    public static List<WorkListMetaData> ExtractCachedWorklists(List<WorkListMetaData> worklists)
    {
        return (from w in worklists
            where w.WorkListType == WorkListTypes.LocalCache
            select w).ToList();
    }

    /// <summary>
    /// Returns the first personal cycle list, or null when there is none.
    /// </summary>
    public static WorkListMetaData ExtractPersonalCycleList(List<WorkListMetaData> worklists)
    {
        return (from w in worklists
                where w.WorkListType == WorkListTypes.PersonalCycle
                select w).FirstOrDefault();
    }

    #endregion Serialization


    #region Private Variables

    /// <summary>
    /// Stays -1 until an ordinal is assigned.
    /// </summary>
    private int ordinal = -1;
    private WorkListTypes workListType = WorkListTypes.StandardInterpretation;
    private ArrayList workListColumns = new ArrayList();
    private string workListCaption;

    #endregion Private Variables
  }

  ///-------------------------------------------------------------
  /// <summary> 
  ///  A utility class to compare the ordinals which are
  ///  units of positioning in sorting. 
  /// </summary>
  ///-------------------------------------------------------------  
  public class WorkListColumnComparer : IComparer
  {

    #region Implementation of IComparer
    /// <summary>
    /// Both arguments must be WrappedDataGridColumn instances, or the cast throws.
    /// </summary>
    public int Compare(object x, object y)
    {
      return Compare((WrappedDataGridColumn)x, (WrappedDataGridColumn)y);

    }
    #endregion
    public int Compare(WrappedDataGridColumn x, WrappedDataGridColumn y)
    {
      // Negative when x sorts first; for example, ordinals -3 and 2 give -5, so the View column
      // precedes a column at ordinal 2.
      return x.Ordinal - y.Ordinal;
    }
  }

  /// ---------------------------------------------------------------------------
  /// <summary>
  /// 	Subclass of worklist related to the scheduled worklist type.
  /// </summary>
  /// ---------------------------------------------------------------------------
  public class ScheduledWorkListMetaData : WorkListMetaData
  {

    #region Public Variables

    public DateTime WorkListDate
    {
      get { return this.workListDate; }
      set { this.workListDate = value; }
    }

    public int[] WorkListRepeat { get; set; }
    #endregion Public Variables

    #region Private Variables

    /// <summary>
    /// Starts at DateTime(0), the minimum date, until it is set.
    /// </summary>
    private DateTime workListDate = new DateTime(0);

    #endregion Private Variables
  }
}
