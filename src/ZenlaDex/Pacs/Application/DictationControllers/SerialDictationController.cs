/*
 * A shared base for serial-port dictation controllers that holds the port and message-format
 * settings as public properties. It publishes study status changes when dictation starts or
 * completes. StartDictation and CompleteDictation first let BaseDictationController pick studies
 * to leave out, then publish a StatusUpdateEvent for each remaining study. For the worklist path,
 * GetIdentifierListToCommunicate looks up HIS AE titles, gathers study uids including referenced
 * ones, and runs Order worklist queries whose rows ParseResultsList turns into the values to send.
 * What it collects depends on whether the instance is a LanierSerialDictationController or an
 * RTASSerialDictationController.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using log4net;
using System.Xml.Serialization;
using ZenlaDex.Messaging;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
#endregion

namespace ZenlaDex.Pacs.Application.DictationControllers
{
  /// <summary>The base class for Serial Communication Dictation Controller</summary>
  public abstract class SerialDictationController : BaseDictationController
  {
    #region Fields
    /// <summary>
    /// A single backslash, used to split a study's list of referenced study uids.
    /// </summary>
    public const string ReferencedStudyUidSeperator = "\\";

    /// <summary>
    /// These port settings are passed as strings to Win32Com each time a port is opened, which
    /// happens once per message.
    /// </summary>
    protected string serialComPort;
    protected string serialBaudRate;
    protected string serialParity;
    protected string serialDataBits;
    protected string serialStopBit;
    /// <summary>
    /// Chooses between the Order worklist lookup and sending each study's own identifiers.
    /// </summary>
    protected bool serialPerformMWL;
    protected bool serialTruncateIdentifiers;
    protected bool serialTrimIdentifiers;
    protected int serialMaxPatientIdLength;
    protected int serialMaxStudyIdLength;
    protected string serialJustification;
    protected int serialPadCharCode;
    protected int serialStartMsgCharCode;
    protected int serialEndMsgCharCode;
    /// <summary>
    /// Milliseconds passed to Thread.Sleep between consecutive messages.
    /// </summary>
    protected int serialPauseBetweenMsgs;
    /// <summary>
    /// AE title used for order queries when the HIS AE title lookup returns an empty string.
    /// </summary>
    protected string serialDefaultModalityAETitle;
    #endregion

    #region "Properties"
    public string SerialComPort
    {
      get { return serialComPort; }
      set { serialComPort = value; }
    }

    public string SerialBaudRateValue
    {
      get { return serialBaudRate; }
      set { serialBaudRate = value; }
    }

    public string SerialParityValue
    {
      get { return serialParity; }
      set { serialParity = value; }
    }

    public string SerialDataBitsValue
    {
      get { return serialDataBits; }
      set { serialDataBits = value; }
    }

    public string SerialStopBitValue
    {
      get { return serialStopBit; }
      set { serialStopBit = value; }
    }

    public bool SerialPerformMWL
    {
      get { return serialPerformMWL; }
      set { serialPerformMWL = value; }
    }

    public bool SerialTruncateIdentifiers
    {
      get { return serialTruncateIdentifiers; }
      set { serialTruncateIdentifiers = value; }
    }

    public bool SerialTrimIdentifiers
    {
      get { return serialTrimIdentifiers; }
      set { serialTrimIdentifiers = value; }
    }

    public int SerialMaxPatientIdLength
    {
      get { return serialMaxPatientIdLength; }
      set { serialMaxPatientIdLength = value; }
    }

    public int SerialMaxStudyIdLength
    {
      get { return serialMaxStudyIdLength; }
      set { serialMaxStudyIdLength = value; }
    }

    public string SerialJustificationValue
    {
      get { return serialJustification; }
      set { serialJustification = value; }
    }

    public int SerialPadCharCode
    {
      get { return serialPadCharCode; }
      set { serialPadCharCode = value; }
    }

    public int SerialStartMsgCharCode
    {
      get { return serialStartMsgCharCode; }
      set { serialStartMsgCharCode = value; }
    }

    public int SerialEndMsgCharCode
    {
      get { return serialEndMsgCharCode; }
      set { serialEndMsgCharCode = value; }
    }

    public int SerialPauseBetweenMsgs
    {
      get { return serialPauseBetweenMsgs; }
      set { serialPauseBetweenMsgs = value; }
    }

    public string SerialDefaultModalityAETitle
    {
      get { return serialDefaultModalityAETitle; }
      set { serialDefaultModalityAETitle = value; }
    }

    #endregion

    #region Constructors

    /// <summary>The base constructor for a Serial Dictation Controller</summary>
    /// <param name="eventAggregator">The event aggregation service to subscribe to.</param>
    protected SerialDictationController(IEventAggregator eventAggregator) : base(eventAggregator)
    {
    }
    #endregion


    #region IController implementation

    /// <summary>
    /// Initializes the source by subscribing to all events of interest and notifying the system that the 
    /// reporting list is ready for action
    /// </summary>
    /// <returns>true indicates successful initialization</returns>
    public override bool Initialize()
    {
      // The ready event is raised only when base initialization succeeds. On failure, false is
      // returned without it.
      bool success = base.Initialize();
      if (success)
      {
        FireApplicationEvent(this, new ReportingListReadyEventArgs(true));
      }
      return success;
    }

    /// <summary>Test availability for a specific action</summary>
    /// <param name="action">DictationActions</param>
    /// <returns>Boolean</returns>
    public override bool ActionSupported(DictationActions action)
    {
      // Only StartDictation and CompleteDictation report true; every other action is unsupported.
      bool retVal = false;
      switch (action)
      {
        case DictationActions.StartDictation:
        case DictationActions.CompleteDictation:
          retVal = true;
          break;
      }
      return retVal;
    }


    /// <summary>Start the dictation part of specified studies.</summary>
    /// <param name="sender">object</param>
    /// <param name="workListItemList">List of PacsStudies</param>
    /// <returns>List of PacsStudies</returns>
    public override List<PacsStudy> StartDictation(object sender, List<PacsStudy> workListItemList)
    {
      // Studies in this list get no status event here, and the list goes back to the caller as it
      // is.
      List<PacsStudy> listDictationPending = base.StartDictation(sender, workListItemList);
      foreach (PacsStudy study in workListItemList)
      {
        if (study != null)
        {
          if (!listDictationPending.Contains(study))
          {
            PacsStudyStatus newStatus = PacsStudyStatus.None;
            // Radiologist rights are checked first, so a user with both rights sets
            // DictationStarted. A user with neither right publishes no event for that study.
            if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", study.GlobalStudyId))
            {
              newStatus = PacsStudyStatus.DictationStarted;
            }
            else
            {
              if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", study.GlobalStudyId))
              {
                newStatus = PacsStudyStatus.TraineeDictationStarted;
              }
            }
            if (newStatus != PacsStudyStatus.None)
            {
              Publish(new StatusUpdateEvent(this, study, newStatus));
            }
          }
        }
      }

      return listDictationPending;
    }

    /// <summary>Complete the dictation part of specified studies.</summary>
    /// <param name="sender">object</param>
    /// <param name="listItems">List of PacsStudies</param>
    /// <returns>List of PacsStudies</returns>
    public override List<PacsStudy> CompleteDictation(object sender, List<PacsStudy> listItems)
    {
      List<PacsStudy> dictationStarted = base.CompleteDictation(sender, listItems);
      foreach (PacsStudy study in listItems)
      {
        if (study != null)
        {
          if (!dictationStarted.Contains(study))
          {
            // Starting from the current status means other statuses pass through unchanged. A
            // study already Dictated or TraineeDictated keeps that status and still has its event
            // published again. Any other status publishes nothing.
            PacsStudyStatus newStatus = study.Status;
            switch (study.Status)
            {
              case PacsStudyStatus.DictationStarted:
                newStatus = PacsStudyStatus.Dictated;
                break;
              case PacsStudyStatus.TraineeDictationStarted:
                newStatus = PacsStudyStatus.TraineeDictated;
                break;
            }
            if (newStatus == PacsStudyStatus.Dictated || newStatus == PacsStudyStatus.TraineeDictated)
            {
              Publish(new StatusUpdateEvent(this, study, newStatus));
            }
          }
        }
      }

      return dictationStarted;
    }

    #endregion

    #region Protected

    /// <summary>
    /// If the configuration lookup or the web call fails, the error is logged and an empty string
    /// is returned. GetIdentifierListToCommunicate then falls back to SerialDefaultModalityAETitle.
    /// </summary>
    protected string GetHisAeTitle(GlobalStudyId gsid)
    {
      StudyOpsWebService proxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());

      try
      {
        proxy.Url = ApplicationConfiguration.Current.GetUri("StudyOpsService").ToString();

        return proxy.GetHisAeTitle(gsid);
      }
      catch(Exception e)
      {
        string msg = "GetHisAeTitle(): There was an error while trying to get the HisAeTitle with url: " + proxy.Url;
        log.Error(msg, e);
        return "";
      }
    }

    /// <summary>
    /// Rows are appended to communicationList by ParseResultsList. Any exception from the query or
    /// the parsing is logged and swallowed, so the list keeps whatever had been added before the
    /// failure.
    /// </summary>
    protected void QueryForOrders(string constraint, string aeTitle, string[] requiredColumns, ArrayList communicationList)
    {
      GlobalAeId destinationAe = new GlobalAeId();
      destinationAe.AeTitle = aeTitle;

      WorkListService workListService = new WorkListService(LoginSessionManager.GetDefaultSession());
      try
      {
        workListService.Url = ApplicationConfiguration.Current.GetUri("WorkListWebService").ToString(); 

        // Note: Always Order worklist type for this query
        ArrayList results = workListService.GetAdhocWorklist(WorkListTypes.Order, constraint, requiredColumns, destinationAe, null);
        ParseResultsList(results, communicationList);
      }
      catch(Exception e)
      {
        string msg = "QueryForOrders(): There was an error while trying to get an Order worklist with url: " + workListService.Url;
        log.Error(msg, e);
      }
    }

    /// <summary>
    /// A new port is opened for every message and closed after the send. Returns the send result,
    /// or false when the port does not open.
    /// </summary>
    protected bool SendCommunications(string formattedCommunication)
    {
      Win32Com WindowsCom = new Win32Com(serialComPort, serialBaudRate, serialParity, serialDataBits, serialStopBit);
      
      if (WindowsCom.OpenPort())
      {
        log.Debug("SendCommunications(): The Com Port " + serialComPort + " opened successfully, sending " + formattedCommunication);

        bool retVal = WindowsCom.SendSerialCommunication(formattedCommunication);
        WindowsCom.ClosePort();
        return retVal;
      }

      log.Error("SendCommunications(): The Com Port failed to open to send " + formattedCommunication);
      return false;
    }

    /// <summary>
    /// listFailures holds the studies to leave out. For a Lanier controller the result holds
    /// two-element arrays of patient id and accession number. For an RTAS controller it holds
    /// strings, either accession numbers or placer order numbers. Any other subclass gets an empty
    /// list.
    /// </summary>
    protected ArrayList GetIdentifierListToCommunicate(List<PacsStudy> workListItemList, List<PacsStudy> listFailures)
    {
      ArrayList gsidList = new ArrayList();
      Hashtable gsidAEQueryList = new Hashtable();
      ArrayList retVal = new ArrayList();
      ArrayList columnData = new ArrayList();
      foreach (PacsStudy workListItem in workListItemList)
      {
        if (workListItem != null)
        {
          if (!listFailures.Contains(workListItem))
          {
            // The HIS AE title is fetched once per list entry, and only the first title seen for a
            // study id is kept. gsidList can still hold the same study id more than once.
            string hisAeTitle = GetHisAeTitle(workListItem.GlobalStudyId);
            if (!gsidAEQueryList.Contains(workListItem.GlobalStudyId))
            {
              gsidAEQueryList.Add(workListItem.GlobalStudyId, hisAeTitle);
            }
            gsidList.Add(workListItem.GlobalStudyId);
            // if Lanier, add the patient id and accession num
            if (this is LanierSerialDictationController)
            {
              // This pair comes from the study itself; pairs from the order queries are added
              // later and checked against the same list.
              string[] patientAccessionNum = new string[] { workListItem.PatientId.PatientId, workListItem.ColumnData["study.accession_number"] as string };
              if (!ContainsPair(retVal, patientAccessionNum))
                retVal.Add(patientAccessionNum);
            }
            else
            {
              // if RTAS, then store the fields to communicate based on the config value
              RTASSerialDictationController rtasController = this as RTASSerialDictationController;
              if (rtasController != null)
              {
                // For AccessionNumber, the study's own accession number is sent directly. For
                // OrderNumber, the study's own uid is queued so that its placer order number comes
                // from the Order worklist query.
                switch (rtasController.SerialFieldToSendValue)
                {
                  case "AccessionNumber":
                    if (!retVal.Contains(workListItem.ColumnData["study.accession_number"] as string))
                      retVal.Add(workListItem.ColumnData["study.accession_number"] as string);
                    break;
                  case "OrderNumber" :
                    columnData.Add(workListItem.GlobalStudyId.StudyUid);
                    break;
                }
              }
            }
          }
        }
      }

      foreach (GlobalStudyId gsid in gsidList)
      {
        // In the second pass, referenced study uids are read from PacsStudyCache and added to
        // columnData without duplicates. For example, "1.2.3\1.2.4" adds "1.2.3" and "1.2.4".
        PacsStudy workListItem = PacsStudyCache.GetInstance().GetPacsStudy(gsid, new string[] {"study.referenced_study_uids"});
        if (workListItem != null)
        {
          if (workListItem.ColumnData.Contains("study.referenced_study_uids")
            && workListItem.ColumnData["study.referenced_study_uids"] != null
            && (workListItem.ColumnData["study.referenced_study_uids"] as string).Length > 0)
          {
            string columnIdentifier = workListItem.ColumnData["study.referenced_study_uids"] as string;

            if (columnIdentifier != null && columnIdentifier.IndexOf(ReferencedStudyUidSeperator, StringComparison.Ordinal) >= 0)
            {
              char[] separators = ReferencedStudyUidSeperator.ToCharArray();
              string[] columnDataA = columnIdentifier.Split(separators);

              foreach (string columnD in columnDataA)
              {
                if (!columnData.Contains(columnD))
                  columnData.Add(columnD);
              }
            }
            else if (columnIdentifier != null && !columnData.Contains(columnIdentifier))
            {
              columnData.Add(columnIdentifier);
            }
          }
        }

        string[] requiredColumns = new string[] {"study.accession_number", "patient.patient_id", "study.placer_order_number"};

        // columnData is shared across the outer loop, so each study id queries every uid collected
        // so far, not only its own, using that study's AE title. Repeated results are dropped in
        // ParseResultsList.
        foreach (string columnName in columnData)
        {
          // The uid is placed in double quotes, for example study.study_uid = "1.2.4".
          string constraint = "study.study_uid = \"" + columnName + "\"";
          string aeTitle = gsidAEQueryList[gsid].ToString();
          // An empty HIS AE title falls back to SerialDefaultModalityAETitle. When both are empty,
          // the query is skipped.
          if (aeTitle.Length < 1)
          {
            aeTitle = serialDefaultModalityAETitle;
          }

          if (!String.IsNullOrEmpty(aeTitle))
            QueryForOrders(constraint, aeTitle, requiredColumns, retVal);
        }
      }

      return retVal;
    }

    #endregion
    
    #region Private

    private void ParseResultsList(ArrayList results, ArrayList communicationList)
    {
      // Column positions are found by name in entry 1 of the results, which holds the column
      // names.
      object[] columnNameList = results[1] as object[];
      if (this is LanierSerialDictationController)
      {
        int patientIdIndex = GetListIndex(columnNameList, "patient.patient_id");
        int accessionNumIndex = GetListIndex(columnNameList, "study.accession_number");
        // Starting at 3 because;  index 0 is the user list name, index 1 is the column names and index 2 is the modality list
        for (int i = 3; i < results.Count; i++)
        {
          object[] currentRow = results[i] as object[];
          string[] patientAccessionNum = new string[] { currentRow[patientIdIndex] as string, currentRow[accessionNumIndex] as string };
          // The flag is set when an equal pair is already in the list, and the row is added only
          // when it is not. String.Equals counts two nulls as equal.
          bool isUnique = false;
          // For a Lanier controller, communicationList holds only string arrays, and this foreach
          // cast depends on that.
          foreach (string[] pair in communicationList)
          {
            if (String.Equals(pair[0], patientAccessionNum[0]))
            {
              if (String.Equals(pair[1], patientAccessionNum[1]))
              {
                isUnique = true;
                break;
              }
            }
          }
          if (!isUnique)
            communicationList.Add(patientAccessionNum);
        }
      }
      else
      {
        RTASSerialDictationController rtasController = this as RTASSerialDictationController;
        if (rtasController != null)
        {
          switch (rtasController.SerialFieldToSendValue)
          {
            case "AccessionNumber" :
              int accessionNumIndex = GetListIndex(columnNameList, "study.accession_number");
              // Starting at 3 because;  index 0 is the user list name, index 1 is the column names and index 2 is the modality list
              for (int i = 3; i < results.Count; i++)
              {
                object[] currentRow = results[i] as object[];
                // Null rows and null values are skipped, and each value is added only once.
                if (currentRow != null)
                {
                  string temp = currentRow[accessionNumIndex] as string;
                  if (temp != null)
                    if (!communicationList.Contains(temp))
                      communicationList.Add(temp);
                }
              }
              break;
            case "OrderNumber":
              int orderNumIndex = GetListIndex(columnNameList, "study.placer_order_number");
              // Starting at 3 because;  index 0 is the user list name, index 1 is the column names and index 2 is the modality list
              for (int i = 3; i < results.Count; i++)
              {
                object[] currentRow = results[i] as object[];
                if (currentRow != null)
                {
                  string temp = currentRow[orderNumIndex] as string;
                  if (temp != null)
                    if (!communicationList.Contains(temp))
                      communicationList.Add(temp);
                }
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Returns true when the list holds a pair with the same patient id and accession number.
    /// </summary>
    private static bool ContainsPair(ArrayList list, string[] pairToFind)
    {
      foreach (object item in list)
      {
        // Entries that are not string arrays are ignored. Because String.Equals treats two nulls
        // as equal, a pair with a null accession number matches another pair with a null accession
        // number.
        string[] pair = item as string[];
        if (pair != null && String.Equals(pair[0], pairToFind[0]) && String.Equals(pair[1], pairToFind[1]))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the position of the first entry equal to attributeToFind, using an exact,
    /// case-sensitive comparison and skipping entries that are not strings. Returns -1 when nothing
    /// matches.
    /// </summary>
    private int GetListIndex(object[] columnNameList, string attributeToFind)
    {
      int retVal = -1;
      for (int i = 0; i < columnNameList.Length; i++)
      {
        string columnName = columnNameList[i] as string;
        if (columnName != null)
        {
          if (columnName.Equals(attributeToFind))
          {
            retVal = i;
            break;
          }
        }
      }
      return retVal;
    }
    #endregion

    #region Logging
    private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    #endregion
  }
}
