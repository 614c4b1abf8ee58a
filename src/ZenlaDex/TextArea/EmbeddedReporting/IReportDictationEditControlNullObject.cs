/*
 * Implements the dictation edit control contract with no behaviour. Every command returns without
 * effect, and every query hands back a fixed value: false, 0, -1, empty strings or Int32.MinValue.
 * A caller holding this object therefore gets predictable answers where a real control would
 * record, play or edit dictation.
 */
using System;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    public class IReportDictationEditControlNullObject :
        IReportDicationEditControl
    {
        public void DisplayExistingDictation(ZenlaDex.Clinical.Data.DictationBody[] dictationBodies, int reportKey, int patientKey)
        {
        }

        public void InitializeExistingDictation()
        {
        }

        /// <summary>
        /// Reports failure for any flag value, so no new dictation is started here.
        /// </summary>
        public bool InitializeNewDictation(bool currutpOnError)
        {
            return false;
        }

        public void RecordDictation()
        {
        }

        public void RecordDictation(ReportStates.RecordEvent @event)
        {
        }

        public void RecordStandbyDictation()
        {
        }

        public void RecordStandbyDictation(RecordStandbyEvent recordStandbyEvent)
        {
        }

        public void StopDictation()
        {
        }

        public void PlayDictation()
        {
        }

        public void FastForwardDictation()
        {
        }

        public void FastRewindDictation()
        {
        }

        public void EnterRecordStandbyState()
        {
        }

        /// <summary>
        /// The ref arguments come back exactly as they were passed in.
        /// </summary>
        public void FinishDictation(bool getDictation, bool adaptAccoustic, bool isSignOff, ref ZenlaDex.Clinical.Data.DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint)
        {
        }

        public void EnterRecordState()
        {
        }

        public void EnterStopState()
        {
        }

        public void FinishDictation(bool getDictation, bool adaptAccoustic, bool isFullValidation, ref ZenlaDex.Clinical.Data.DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint, out int resultCode)
        {
            // Int32.MinValue is the only result code this overload produces.
            resultCode = Int32.MinValue;
        }

        public void RetrieveSoundVolume(out int volume)
        {
            // Always reports a volume of zero.
            volume = 0;
        }

        public void ForceCorrupt()
        {
        }

        public override bool Equals(object anotherObject)
        {
            // A null argument compares equal, so Equals(null) on this object returns true. Any
            // other argument falls back to object's reference equality.
            if (anotherObject == null)
                return true;
            else
                return base.Equals(anotherObject);
        }

        public override int GetHashCode()
        {
            // Uses object's hash, which matches the reference equality used for non-null
            // arguments.
            return base.GetHashCode();
        }
        #region IReportDictationEditControl Members


        public bool DictationEmpty
        {
            // Reports that dictation is present, never empty.
            get { return false; }
        }

        public void SwitchRecognizer()
        {
        }

        public bool RemoveInteractiveMetaData()
        {
            return false;
        }

        #endregion

        #region IReportDictationEditControl Members

        public void NavigateNextField()
        {
        }

        public void NavigatePreviousField()
        {
        }

        #endregion

        public void GetPrefixAndSuffix(out int currentLanguageId, out string prefix, out string prefixPhonetics, out string suffix, out string suffixPhonetics)
        {
            // A language id of -1 is returned, paired with four empty strings.
            currentLanguageId = -1;
            prefix = string.Empty;
            prefixPhonetics = string.Empty;
            suffix = string.Empty;
            suffixPhonetics = string.Empty;
        }

        public void UnsubscribeObserverInteractive()
        {
        }

        public void SubscribeObserverInteractive()
        {
        }
    }
}
