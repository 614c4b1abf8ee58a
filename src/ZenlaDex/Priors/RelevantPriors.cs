using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;
using log4net;
using System.Collections.Generic;
using ZenlaDex.WorkList;

namespace ZenlaDex.Priors
{
    /// <summary>
    /// This class provides a fetch relevant priors method that may be used by applications to access Impax relevant priors features.
    /// </summary>
    /// <example>
    /// This example shows how to use RelevantPriors to perform a background relevant priors fetch for a list of Impax WorkListItems.
    /// <code>
    /// RelevantPriors relevantPriors = new RelevantPriors(this);
    /// relevantPriors.OpenItems += new OpenItemsHandler(this.OpenItems);
    /// List<PacsStudy> priorsFetchList = relevantPriors.FetchRelevantPriorsAsync(workItemstoFetchPriors, WorkListItemOpenActions.Default, studyRetrieveService);
    /// private void OpenItems(object sender, OpenItemsEventArgs e)
    ///  {
    ///    foreach (PacsStudy prior in e.Items)
    ///    {
    ///         Console.WriteLine(prior.LastName + " found relevant " + prior.StudyDescription);
    ///    }
    ///    ArrayList items = new ArrayList(priorsFetchList);
    ///    R1AppFramework.OpenItems(items, WorkListItemOpenActions.OpenPriors);
    /// }
    /// </code>
    /// </example>
    public class RelevantPriors : IRelevantPriors
    {
        #region Fields 

        /// <summary>
        /// Signature matches PacsStudy.RelevantPriorsCallbackDelegate so the callback can re-post
        /// itself to the GUI thread through BeginInvoke.
        /// </summary>
        private delegate void PriorsCallBack(System.Collections.Generic.List<PacsStudy> priorsList, WorkListItemOpenActions action);

        private static readonly ILog log = LogManager.GetLogger(typeof(RelevantPriors));

        /// <summary>
        /// Control whose thread OpenItems is raised on; when null, the callback raises the event on
        /// whatever thread delivers it.
        /// </summary>
        private readonly Control control;

        #endregion Fields

        #region Constructors

        public RelevantPriors(Control guiControl)
        {
            this.control = guiControl;
        }

        #endregion Constructors

        public event OpenItemsHandler OpenItems;

        #region Methods 
        /// <summary>
        /// Fetches the relevant priors of the first study and of the other studies of the same (or a linked) patient
        /// right away and returns them. The priors of the remaining studies are fetched asynchronously and
        /// delivered through the OpenItems event.
        /// </summary>
        /// <param name="workList"></param>
        /// <param name="action"></param>
        /// <param name="studyRetrieveService"></param>
        /// <returns></returns>
        public List<PacsStudy> FetchRelevantPriorsAsync(List<PacsStudy> workList,
            WorkListItemOpenActions action, IStudyRetrieveService studyRetrieveService)
        {
            // Stays null when the list is empty or its first entry is null; callers must handle a
            // null return.
            List<PacsStudy> highestPriorityList = null;

            if (workList != null && workList.Count > 0)
            {
                PacsStudy firstStudy = workList[0];

                // Remove first item if necessary
                if (workList.Contains(firstStudy))
                {
                    // The caller's list is modified: the first study and every study of the same
                    // or a linked patient are removed, leaving only the studies handed to the
                    // background fetch.
                    workList.Remove(firstStudy);
                }

                // A null first study is still removed above but gets no synchronous fetch; the
                // rest of the list goes to the background.
                if (firstStudy != null)
                {
                    List<PacsStudy> firstPatientList = new List<PacsStudy>();
                    firstPatientList.Add(firstStudy);
                    log.Info("FetchRelevantPriorsAsync: firstStudy is " +
                             firstStudy.GlobalStudyId.StudyUid + ", " + firstStudy.Status);

                    PatientIdentifier patientIdFirstStudy = firstStudy.PatientId;
                    List<PacsStudy> patientMatch = new List<PacsStudy>();
                    foreach (PacsStudy s in workList)
                    {
                        // Null entries are skipped here and stay in the list, so they are passed
                        // on to the asynchronous fetch.
                        if (s != null)
                        {
                            if ((   s.PatientId.Equals(patientIdFirstStudy)) || 
                                    PatientLinkManager.Instance.ArePatientIdsLinked(patientIdFirstStudy, s.PatientId))
                            {
                                log.Debug("FetchRelevantPriorsAsync: Adding to firstPatientList: " + s.GlobalStudyId.StudyUid);
                                firstPatientList.Add(s);
                                patientMatch.Add(s);
                            }
                        }
                    }
                    // Matches are removed after the loop, because removing from workList while
                    // enumerating it would throw.
                    foreach(PacsStudy pm in patientMatch)
                    {
                        workList.Remove(pm);
                    }
                    // Synchronous call; the caller waits until the first patient's priors are
                    // fetched.
                    highestPriorityList = PacsStudy.FetchRelevantPriors(firstPatientList, studyRetrieveService);
                }

                if (workList.Count > 0)
                {
                    PacsStudy.RelevantPriorsCallbackDelegate collectionCallbackHelper = RelevantPriorsCallback;
                    // Default and OpenContexts become their selected-priors variants for the
                    // background results; any other action is passed through unchanged.
                    switch (action)
                    {
                        case WorkListItemOpenActions.Default:
                        {
                            action = WorkListItemOpenActions.OpenSelectedPriors;
                            break;
                        }
                        case WorkListItemOpenActions.OpenContexts:
                        {
                            action = WorkListItemOpenActions.OpenContextsSelectedPriors;
                            break;
                        }
                    }
                    log.Debug("FetchRelevantPriorsAsync: calling FetchRelevantPriorsAsync for: " +
                              workList.Count + " items");
                    PacsStudy.FetchRelevantPriorsAsync(workList, action, studyRetrieveService, collectionCallbackHelper);
                }
            }
            else
            {
                log.Error("FetchRelevantPriorsAsync: Cannot fetch priors with no studies");
            }
            return highestPriorityList;
        }

        /// <summary>
        /// Raises OpenItems for the fetched priors on the GUI control's thread.
        /// </summary>
        /// <param name="priorsList"></param>
        /// <param name="action"></param>
        private void RelevantPriorsCallback(System.Collections.Generic.List<PacsStudy> priorsList, WorkListItemOpenActions action)
        {
            // BeginInvoke posts asynchronously, so the fetching thread is not blocked while
            // handlers run; the re-entered call then takes the else branch on the GUI thread.
            if (control != null && control.InvokeRequired)
                control.BeginInvoke(new PriorsCallBack(RelevantPriorsCallback), new object[] { priorsList, action });
            else
            {
                log.Debug("RelevantPriorsCallback: got priors callback - calling open items for: " +
                          priorsList.Count + " items");
                // The event args take an ArrayList copy of the priors rather than the list itself.
                OpenItemsEventArgs openItemsEventArgs = new OpenItemsEventArgs(new System.Collections.ArrayList(
                                                                               priorsList), action);
                // With no subscribers, the background results are logged and discarded.
                if (OpenItems != null)
                {
                    OpenItems(this, openItemsEventArgs);
                }
            }
        }
        #endregion Methods
    }
}
