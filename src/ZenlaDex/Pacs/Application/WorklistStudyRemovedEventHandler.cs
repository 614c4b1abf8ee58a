/*
 * Reacts to a study leaving the worklist. It first clears the study's in-view and viewable marks
 * and drops it from the text area. It then clears the current context if the study is among those
 * selected on screen, and finally rebuilds the key-value pairs. All behaviour comes from delegates
 * passed to the constructor, so the handler keeps no state beyond them.
 */
using System;
using System.Linq;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.TextArea;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.Application
{
    class WorklistStudyRemovedEventHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WorklistStudyRemovedEventHandler));

        /// <summary>
        /// Checked only for null; the removal itself goes through removeOpenStudyInTextAreaAction.
        /// </summary>
        private readonly TextAreaController textAreaController;

        readonly Action<MarkItemsInViewEvent> publishMarkItemsInViewEventAction;
        readonly Action<MarkItemsViewableEvent> publishMarkItemsViewableEventAction;
        readonly Action<PacsStudy> removeOpenStudyInTextAreaAction;
        readonly Func<PacsStudy[]> selectedStudyOnScreenFunc;
        readonly Action clearCurrentContextAction;
        readonly Action buildKeyValuePairsFromPacsStudiesAction;

        /// <summary>
        /// None of the arguments is checked here, so each delegate that Handle reaches must be
        /// non-null when it runs.
        /// </summary>
        public WorklistStudyRemovedEventHandler(
            Action<MarkItemsInViewEvent> publishMarkItemsInViewEventAction,
            Action<MarkItemsViewableEvent> publishMarkItemsViewableEventAction,
            TextAreaController textAreaController,
            Action<PacsStudy> removeOpenStudyInTextAreaAction,
            Func<PacsStudy[]> selectedStudyOnScreenFunc,
            Action clearCurrentContextAction,
            Action buildKeyValuePairsFromPacsStudiesAction)
        {
            this.publishMarkItemsInViewEventAction = publishMarkItemsInViewEventAction;
            this.publishMarkItemsViewableEventAction = publishMarkItemsViewableEventAction;
            this.textAreaController = textAreaController;
            this.removeOpenStudyInTextAreaAction = removeOpenStudyInTextAreaAction;
            this.selectedStudyOnScreenFunc = selectedStudyOnScreenFunc;
            this.clearCurrentContextAction = clearCurrentContextAction;
            this.buildKeyValuePairsFromPacsStudiesAction = buildKeyValuePairsFromPacsStudiesAction;
       }

        public void Handle(WorklistStudyRemovedEvent args)
        {
            log.DebugFormat("{0}caught WorklistStudyRemovedEvent", "Handle<WorklistStudyRemovedEvent>: ");

            // A null study skips the marking and text-area steps and is logged as an error, but
            // the selection check and rebuild below still run.
            if ((null != args.Study))
            {
                log.DebugFormat("{0}marking study not in view", "Handle<WorklistStudyRemovedEvent>: ");
                publishMarkItemsInViewEventAction(new MarkItemsInViewEvent(args.Study, false));
                publishMarkItemsViewableEventAction(new MarkItemsViewableEvent(args.Study, false));

                if (null != textAreaController)
                {
                    removeOpenStudyInTextAreaAction(args.Study);
                }
            }
            else
            {
                log.ErrorFormat("{0}study is null", "Handle<WorklistStudyRemovedEvent>: ");
            }

            // Uses object.Equals, so a match depends on PacsStudy's equality, and with a null
            // study only null entries in the selection match. The function must not return null,
            // or Any throws.
            if (selectedStudyOnScreenFunc().Any(study => Equals(study, args.Study)))
            {
                clearCurrentContextAction();
            }

            // Runs on every call, after any context clear.
            buildKeyValuePairsFromPacsStudiesAction();
        }
    }
}
