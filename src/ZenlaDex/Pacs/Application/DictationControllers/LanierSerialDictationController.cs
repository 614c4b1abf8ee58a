/*
 * Sends patient id and accession number pairs over a serial port when dictation starts, in
 * addition to the status updates done by the base StartDictation. StartDictation first lets the
 * base class pick the studies to leave out. It then builds the pairs either from an Order worklist
 * lookup or straight from each study's columns, and sends each pair as its own framed message
 * through SendCommunications. FormatPatientId and FormatAccessionNumber size each field from the
 * serial settings kept in the base class: maximum lengths, truncate, trim, justification and pad
 * character.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Reflection;
using ZenlaDex.LanguageResources;
using log4net;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Pacs.Framework;
#endregion

namespace ZenlaDex.Pacs.Application.DictationControllers
{
  /// <summary>
  /// This is the LANIER serial dictation controller
  /// </summary>
  public class LanierSerialDictationController : SerialDictationController
  {
    #region Constructors
    /// <summary>
    /// LANIER DICTATION CONTROLLER CONSTRUCTOR
    /// </summary>
    /// <param name="eventAggregator">Event Service Object</param>
    public LanierSerialDictationController(IEventAggregator eventAggregator) : base(eventAggregator)
    {
    }
    #endregion

    #region "Properties"
    /// <summary>
    /// Character code sent right after SerialStartMsgCharCode in every message. When it is left
    /// unset it is 0, and Convert.ToChar still adds that character to each frame.
    /// </summary>
    public int SerialSecondStartMsgCharCode
    {
      get;
      set;
    }
#endregion

    #region Base overrides

    /// <summary>
    /// This function provides the implementation for starting the dictation process
    /// </summary>
    /// <param name="sender"> object</param>
    /// <param name="workListItemList">List of items</param>
    /// <returns>List of PacsStudy items</returns>
    public override List<PacsStudy> StartDictation(object sender, List<PacsStudy> workListItemList)
    {
      // Studies in this returned list are skipped below, and the same list is returned unchanged,
      // so a failed serial send never changes what the caller sees.
      List<PacsStudy> dictationStarted = base.StartDictation(sender, workListItemList);

      bool isFailure = false;
      ArrayList listFailures = new ArrayList();
      
      if (SerialPerformMWL)
      {
        // Each entry is a two-element string array of patient id and accession number, with
        // duplicate pairs already removed. The list can also hold orders found through referenced
        // study uids.
        ArrayList communications = GetIdentifierListToCommunicate(workListItemList, dictationStarted);
        for (int i = 0; i < communications.Count; i++)
        {
          string[] patientIDandAccessionNum = communications[i] as string[];
          // The accession number may be null because it comes from an "as string" cast, so an
          // empty string is used instead. With padding, an empty accession number becomes a full
          // field of pad characters.
          string communication = FormatSerialCommunicationString(patientIDandAccessionNum[0], patientIDandAccessionNum[1] ?? string.Empty);
          bool communicationResult = SendCommunications(communication);
          if (communicationResult)
            log.Debug("StartDictation(): Successfully sent serial communication " + communication);
          else
          {
            isFailure = true;
            listFailures.Add(patientIDandAccessionNum);
            log.Debug("StartDictation(): Error sending serial communication " + communication);
          }
          // The pause only goes between messages, so a single message, or a pause of 0, causes no
          // wait. The wait blocks the calling thread.
          if (i < communications.Count - 1 && serialPauseBetweenMsgs > 0)
            System.Threading.Thread.Sleep(serialPauseBetweenMsgs);
        }
      }
      else
      {
        for (int i = 0; i < workListItemList.Count; i++)
        {
          PacsStudy workListItem = workListItemList[i];
          if (workListItem != null)
          {
            if (!dictationStarted.Contains(workListItem))
            {
              string[] patientIDandAccessionNum = new string[2];
              patientIDandAccessionNum[0] = workListItem.PatientId.PatientId;
              patientIDandAccessionNum[1] = (workListItem.ColumnData["study.accession_number"] as string) ?? string.Empty;

              string communication = FormatSerialCommunicationString(patientIDandAccessionNum[0], patientIDandAccessionNum[1]);
              bool communicationResult = SendCommunications(communication);
              if (communicationResult)
                log.Debug("StartDictation(): Successfully sent serial communication " + communication);
              else
              {
                isFailure = true;
                listFailures.Add(patientIDandAccessionNum);
                log.Debug("StartDictation(): Error sending serial communication " + communication);
              }
              // This checks the position in the whole list, so skipped entries still count, and
              // the wait is left out only after the list's last entry.
              if (i < workListItemList.Count - 1 && serialPauseBetweenMsgs > 0)
                System.Threading.Thread.Sleep(serialPauseBetweenMsgs);
            }
          }
        }
      }

      // One error dialog is shown for the whole batch, however many sends failed. The failed pairs
      // themselves are only written to the debug log.
      if (isFailure)
      {
        ErrorDialog errorDlg = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"), LR.GetString("LR_SERIAL_DICTATION_ERROR"), MessageBoxButtons.OK);
        errorDlg.ShowDialog();
        if (listFailures.Count > 0)
        {
          foreach (string[] patIDandAccNum in listFailures)
          {
            log.Debug("StartDictation(): Failed to send this combination to the serial dictation system: " + patIDandAccNum[0] + ":" + patIDandAccNum[1]);
          }
        }
      }
      
      return dictationStarted;
    }
    #endregion

    #region Private
    private string FormatSerialCommunicationString(string patientId, string accessionNumber)
    {
      string patientIdString = FormatPatientId(patientId);
      string accessionNumberString = FormatAccessionNumber(accessionNumber);

      // The frame is start character, second start character, patient id field, accession field
      // and end character, with no separator between the fields. For example, fields "000123" and
      // "ABCDEF" are sent as the two start characters, then "000123ABCDEF", then the end
      // character. Convert.ToChar throws for a code outside 0 to 65535.
      string retVal = Convert.ToChar(SerialStartMsgCharCode).ToString() + Convert.ToChar(SerialSecondStartMsgCharCode).ToString() + patientIdString + accessionNumberString + Convert.ToChar(SerialEndMsgCharCode).ToString();

      return retVal;
    }

    /// <summary>
    /// Uses the same rules as FormatPatientId, bounded by SerialMaxStudyIdLength. A longer id with
    /// truncation on and a maximum of 6 turns "ABCDEFGH" into "ABCDEF" for Left and "CDEFGH" for
    /// Right. Any other justification value turns a longer id into an empty string and leaves an id
    /// of exactly the maximum length unchanged.
    /// </summary>
    private string FormatAccessionNumber(string accessionNumber)
    {
      string retVal = "";
      if (accessionNumber.Length >= SerialMaxStudyIdLength)
      {
        if (accessionNumber.Length == SerialMaxStudyIdLength)
        {
          retVal = accessionNumber;
        }
        
        if (SerialTruncateIdentifiers)
        {
          switch (SerialJustificationValue)
          {
            case "Left":
              retVal = accessionNumber.Substring(0, SerialMaxStudyIdLength);
              break;
            case "Right":
              retVal = accessionNumber.Substring(accessionNumber.Length - SerialMaxStudyIdLength);
              break;
          }
        }
        else
          retVal = accessionNumber;
      }
      else
      {
        // Trimming takes priority over padding, so a short id is sent trimmed at its own length
        // rather than padded to the maximum.
        if (SerialTrimIdentifiers)
        {
          retVal = accessionNumber.Trim();
        }
        else
        {
          switch (SerialJustificationValue)
          {
            // Left places the pad characters after the value: "123" with a maximum of 6 and pad
            // '0' becomes "123000".
            case "Left":
              retVal = accessionNumber.PadRight(SerialMaxStudyIdLength, Convert.ToChar(SerialPadCharCode));
              break;
            case "Right" :
              retVal = accessionNumber.PadLeft(SerialMaxStudyIdLength, Convert.ToChar(SerialPadCharCode));
              break;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// The id must not be null, since its Length is read first. An id of exactly the maximum length
    /// passes through unchanged. A longer id is cut only when SerialTruncateIdentifiers is set;
    /// otherwise it is sent whole, wider than the field.
    /// </summary>
    private string FormatPatientId(string patientId)
    {
      string retVal = "";
      if (patientId.Length >= SerialMaxPatientIdLength)
      {
        if (patientId.Length == SerialMaxPatientIdLength)
        {
          retVal = patientId;
        }

        if (SerialTruncateIdentifiers)
        {
          switch (SerialJustificationValue)
          {
            case "Left":
              retVal = patientId.Substring(0, SerialMaxPatientIdLength);
              break;
            case "Right":
              retVal = patientId.Substring(patientId.Length - SerialMaxPatientIdLength);
              break;
          }
        }
        else
          retVal = patientId;
      }
      else
      {
        // With trimming on, a short patient id is trimmed of white space.
        if (SerialTrimIdentifiers)
        {
          retVal = patientId.Trim();
        }
        else
        {
          // Right justification puts the pad characters in front, so "42" with a maximum of 5 and
          // pad '0' becomes "00042". Any justification other than Left or Right gives an empty
          // string.
          switch (SerialJustificationValue)
          {
            case "Left":
              retVal = patientId.PadRight(SerialMaxPatientIdLength, Convert.ToChar(SerialPadCharCode));
              break;
            case "Right":
              retVal = patientId.PadLeft(SerialMaxPatientIdLength, Convert.ToChar(SerialPadCharCode));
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
