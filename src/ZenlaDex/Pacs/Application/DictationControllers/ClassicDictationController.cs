/*
 * Enables both start and complete actions and publishes study status events itself around the base
 * list processing. Each list call first queues every study with the builder under radiologist or
 * trainee status, chosen by permission. It then lets the base class run the model updates,
 * withdraws the studies that failed and fires the events, so only successful studies are
 * announced. After a successful Initialize it announces that the reporting list is ready. The
 * script overloads wrap one temporary study in a list and take the same path, with the controller
 * as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Scripting;
using ZenlaDex.Clinical.Data;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.Application.DictationControllers
{
    public class ClassicDictationController : BaseDictationController
    {
        public ClassicDictationController(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        public override bool Initialize()
        {
            // Base initialization reads the SingleClickDictate preference, which it does only for
            // ClassicDictationController instances.
            bool result = base.Initialize();

            if (result)
            {
                // Published only when base initialization succeeded; a failed initialize sends no
                // ready event.
                FireApplicationEvent(this, new ReportingListReadyEventArgs(true));
            }

            return result;
        }

        public override bool ActionSupported(DictationActions action)
        {
            bool bActionSupported = false;

            // Any other action reports false.
            switch (action)
            {
                case DictationActions.StartDictation:
                case DictationActions.CompleteDictation:
                    bActionSupported = true;
                    break;
                default:
                    break;
            }

            return bActionSupported;
        }

        public override List<PacsStudy> StartDictation(object sender, List<PacsStudy> workListItemList)
        {
            StudiesByStatusListBuilder Builder = new StudiesByStatusListBuilder(this);
            foreach (PacsStudy WorkListItem in workListItemList)
            {
                if (null != WorkListItem)
                {
                
                    // Radiologist permission wins when the user holds both. Studies with neither
                    // permission are not queued but are still passed to the base call.
                    if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", WorkListItem.GlobalStudyId))
                    {
                        Builder.AddDictationStartedStudy(WorkListItem);
                    }
                    else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", WorkListItem.GlobalStudyId))
                    {
                        Builder.AddTraineeDictationStartedStudy(WorkListItem);
                    }
                }
             }

            // The base call updates each study through the model, shows the error dialog for
            // failures unless the sender is the context server controller, and returns the failed
            // studies.
            List<PacsStudy> FailedToStartDictationEvent = base.StartDictation(sender, workListItemList);
            if (null != FailedToStartDictationEvent && 0 < FailedToStartDictationEvent.Count)
            {
                // Withdrawing failed studies limits the fired events to studies whose update
                // succeeded. Example: three studies queued and one fails, so two are announced.
                Builder.RemoveDictationStartedStudies(FailedToStartDictationEvent);
            }
            // Called even when nothing remains queued.
            Builder.FireUpdateStatusEvents();

            return FailedToStartDictationEvent;
        }


        public override List<PacsStudy> CompleteDictation(object sender, List<PacsStudy> workListItemList)
        {
            StudiesByStatusListBuilder Builder = new StudiesByStatusListBuilder(this);
            foreach (PacsStudy WorkListItem in workListItemList)
            {
                if (null != WorkListItem)
                {
                    if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", WorkListItem.GlobalStudyId))
                    {
                        Builder.AddDictatedStudy(WorkListItem);
                    }
                    else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", WorkListItem.GlobalStudyId))
                    {
                        Builder.AddTraineeDictatedStudy(WorkListItem);
                    }
                }
            }

            List<PacsStudy> FailedToCompleteDictationEvent = base.CompleteDictation(sender, workListItemList);
            if (null != FailedToCompleteDictationEvent && 0 < FailedToCompleteDictationEvent.Count)
            {
                // Same pruning as in StartDictation, applied to the dictated lists.
                Builder.RemoveDictatedStudies(FailedToCompleteDictationEvent);
            }
            Builder.FireUpdateStatusEvents();

            return FailedToCompleteDictationEvent;
        }

        #region Public Methods to Support Dictation Scripting

        // -- Dictation script control methods.
        // -- ================================
        public override void StartDictation(string patientId, string accessionNumber)
        {
            PacsStudy Study = new PacsStudy();
            Study.ColumnData.Add("study.accession_number", accessionNumber);
            Study.ColumnData.Add("patient.patient_id", patientId);
            List<PacsStudy> listItems = new List<PacsStudy>();
            listItems.Add(Study);
            // The sender is the controller itself, so failures raise the error dialog; the
            // returned failure list is dropped.
            StartDictation(this, listItems);
        }

        public override void StartDictation(string studyUid)
	    {
            PacsStudy Study = new PacsStudy();
            Study.GlobalStudyId.StudyUid = studyUid;
            List<PacsStudy> listItems = new List<PacsStudy>();
            listItems.Add(Study);
            StartDictation(this, listItems);
        }

        public override void CompleteDictation(string patientId, string accessionNumber)
        {
            PacsStudy Study = new PacsStudy();
            Study.ColumnData.Add("study.accession_number", accessionNumber);
            Study.ColumnData.Add("patient.patient_id", patientId);

            List<PacsStudy> listItems = new List<PacsStudy>();
            listItems.Add(Study);
            CompleteDictation(this, listItems);
        }

        public override void CompleteDictation(string studyUid)
        {
            PacsStudy Study = new PacsStudy();
            Study.GlobalStudyId.StudyUid = studyUid;

            List<PacsStudy> listItems = new List<PacsStudy>();
            listItems.Add(Study);
            CompleteDictation(this, listItems);
        }

        #endregion

    }
}
