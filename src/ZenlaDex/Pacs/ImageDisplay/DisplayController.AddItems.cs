/*
 * Takes a batch of studies and places them on the cycle bar and in the image area, then activates
 * one of them. UpdateWorkListItemOpenActions first rewrites each study's open action to fit
 * whether its patient is already cycled or set aside. FindCycleAndSetAsideItems then splits the
 * studies into set-aside and cycle groups from those rewritten actions, so it must run after the
 * rewrite. AddItems hands each group to displayCycleController and, when relevance is requested,
 * fetches and adds relevant priors. It then activates a study through ActivateSetAsideStudy and
 * ActivateCycleStudy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea;
using ZenlaDex.CycleControl;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.DataGrid;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex;
using ZenlaDex.Framework.Services;
using ZenlaDex.Priors;
using log4net;
using ZenlaDex.Scripting;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public partial class DisplayController : ZenlaDex.Framework.BaseController, IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, IScriptDisplay,
		IController, IHandle<CycleItemsEvent>, IHandle<NextPatientChangedEvent>, IHandle<StudyRetrievedFromArchiveEvent>, IHandle<UpdateStudyAttributeEvent>
	{
		/// <summary>
		/// Works on each study the session may view, or that is on CD or remote. Once
		/// unknownPatientIdFound is set, the set-aside rewrite below is skipped for that study and
		/// every later one. For example, a cycled patient's TabActivate study becomes
		/// UpdateAndCycleStudy, which sets the flag and so also skips that same study's set-aside
		/// check.
		/// </summary>
		private void UpdateWorkListItemOpenActions(List<PacsStudy> workList, EventContext context)
		{
			object initiator = null;
			var isStudyRetrieved = false;
			if (context != null)
			{
				initiator = context.initiator;
				// With this context type, the flag is never raised and the set-aside rewrite never
				// runs.
				isStudyRetrieved = context is ForceStudyAdditionContextClassFromAutomaticRefresh;
			}

			bool unknownPatientIdFound = false;
			foreach (var workListItem in workList)
			{
				if (workListItem.StudyIsOnCD || workListItem.IsRemote || loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", workListItem))
				{
					// IsCurrentItem is only ever set to true here, never cleared. Teaching files
					// get it only when their patient is neither cycled nor set aside.
					if (!(initiator is StudyListController) && !(initiator is StudyListDialog) && !(initiator is TeachingFileHandler))
					{
						if (!workListItem.IsATeachingFile || (!displayCycleController.IsPatientCycled(workListItem.PatientId) && 
						                                      !displayCycleController.IsPatientSetAside(workListItem.PatientId)))
							workListItem.IsCurrentItem = true;
					}
					var patient = displayCycleController.GetPatient(workListItem.PatientId);
					// A known patient gaining a study it does not yet list has its snapshot
					// cleared.
					if (patient != null && !patient.StudyList.Contains(workListItem))
					{
						patient.CurrentSnapshot = "";
					}

 					// For a cycled patient, "load but don't cycle" is promoted to CycleList, and
 					// tab or unknown-patient actions are promoted to UpdateAndCycleStudy.
 					if (displayCycleController.IsPatientCycled(workListItem.PatientId))
					{
						if (workListItem.WorkListItemOpenAction == WorkListItemOpenActions.LoadAndDoNOTCycleStudyButMakeVisibleInPatientHPC)
						{
							workListItem.WorkListItemOpenAction = WorkListItemOpenActions.CycleList;
						}
						else if (workListItem.WorkListItemOpenAction == WorkListItemOpenActions.TabActivate ||
						         workListItem.WorkListItemOpenAction == WorkListItemOpenActions.DONTLoadAndDoNOTCycleStudyAsItIsAnUnknownPatient) 
						{
							workListItem.WorkListItemOpenAction = WorkListItemOpenActions.UpdateAndCycleStudy;
							// A string initiator of "NAVIGATING_SNAPSHOT" keeps the flag down.
							if (!unknownPatientIdFound && !isStudyRetrieved && (initiator as string) != "NAVIGATING_SNAPSHOT")
								unknownPatientIdFound = true;
						}
					}

					// For a set-aside patient, cycling actions are demoted to TabActivate when
					// there is no current patient, or to "visible in patient HPC" when there is
					// one.
					if (!unknownPatientIdFound && !isStudyRetrieved && displayCycleController.IsPatientSetAside(workListItem.PatientId))
					{
						if (workListItem.WorkListItemOpenAction == WorkListItemOpenActions.CycleList ||
						    workListItem.WorkListItemOpenAction == WorkListItemOpenActions.UpdateAndCycleStudy || 
						    workListItem.WorkListItemOpenAction == WorkListItemOpenActions.OpenInSeparateTabAndCycle)
						{
							if (displayCycleController.CurrentPatient == null)  
							{
								workListItem.WorkListItemOpenAction = WorkListItemOpenActions.TabActivate;
							}
							else
							{
								workListItem.WorkListItemOpenAction = WorkListItemOpenActions.LoadAndDoNOTCycleStudyButMakeVisibleInPatientHPC;
							}
						}
						else if(workListItem.WorkListItemOpenAction == WorkListItemOpenActions.TabActivate && (initiator as string) != "NAVIGATING_SNAPSHOT")
							unknownPatientIdFound = true;
					}  
				}
			}
		}

		/// <summary>
		/// Adds a Pacs Study to our Cycle Bar and our Image Area,
		/// in that order, and returns the relevant priors that were added to the image area.
		/// </summary>
		public List<PacsStudy> AddItems(List<PacsStudy> workList, EventContext context, bool applyRelevance)
		{
			log.Info("AddItems: adding items to image area");
			var patientStudyListAssociatedWithStudies = new List<PacsStudy>();

			// Null entries are dropped here, and every later step uses studyList rather than
			// workList.
			var studyList = workList.Where(s => s != null).ToList();

			patientLinkingHandler.SyncPatientLinkInfo();

			UpdateWorkListItemOpenActions(studyList, context);

			List<PacsStudy> cycleItems;
			List<PacsStudy> setAsideItems;
			// Studies that are not displayable, not viewable, or have an unrecognised action land
			// in neither list.
			FindCycleAndSetAsideItems(studyList, out setAsideItems, out cycleItems);

			// Studies are added to the image area up front only when the context forces it or both
			// groups are non-empty. Otherwise only fetched priors reach it, through
			// AddPriorsToImageArea.
			if ((context != null && context.ForceStudyAddition) || (setAsideItems.Any() && cycleItems.Any()))
				AddStudiesToImageArea(studyList);

			QueryForAdditionalAttributes(studyList);

			// These defaults hold when there are no cycle items: priors go in separate tabs and
			// are fetched with TabActivate.
			PacsStudy attributesStudyToActivate = null;
			var attributesOriginalItemsToCycle = new List<PacsStudy>();
			var attributesAddAction = AddItemAction.InSeparateTab;
			var attributesWlItemOpenAction = WorkListItemOpenActions.TabActivate;

			if (setAsideItems.Any())
			{
				// Studies marked "load but don't cycle" are never chosen for activation.
				attributesStudyToActivate =
					setAsideItems.FirstOrDefault(
							s =>
							s.WorkListItemOpenAction == WorkListItemOpenActions.TabActivate ||
							s.WorkListItemOpenAction == WorkListItemOpenActions.OpenOriginal ||
							s.WorkListItemOpenAction == WorkListItemOpenActions.DONTLoadAndDoNOTCycleStudyAsItIsAnUnknownPatient);

				attributesOriginalItemsToCycle = new List<PacsStudy>(setAsideItems);

				// An unknown-patient study short-circuits everything. Only that study is added,
				// activated and flashed, and an empty list is returned, so the other set-aside and
				// cycle studies are not added.
				if (attributesStudyToActivate != null && attributesStudyToActivate.WorkListItemOpenAction == WorkListItemOpenActions.DONTLoadAndDoNOTCycleStudyAsItIsAnUnknownPatient)
				{
					displayCycleController.AddItem(attributesStudyToActivate, AddItemAction.InSeparateTab | AddItemAction.Activate | AddItemAction.Flash, context);
					return patientStudyListAssociatedWithStudies;
				}

				// This list is a copy of setAsideItems, so it is non-empty whenever this branch
				// runs.
				if (attributesOriginalItemsToCycle.Any())
					displayCycleController.AddItems(attributesOriginalItemsToCycle, attributesAddAction, context);
			}

			var cycleListItemsToCycle = new List<PacsStudy>();
			if (cycleItems.Any())
			{
				// A study chosen from the set-aside group takes precedence over the first cycle
				// item.
				if (attributesStudyToActivate == null)
					attributesStudyToActivate = cycleItems[0];
				if (attributesStudyToActivate == null)
				{
					log.Error("AddItems: Study to activate is null.");
					return patientStudyListAssociatedWithStudies;
				}

				//Lets escape potential crashes
				var dataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
				// If the cycle-list grid is missing or disposed, this returns an empty list after
				// any set-aside studies have already been added.
				if (dataGrid == null || dataGrid.IsDisposed)
					return patientStudyListAssociatedWithStudies;

				cycleListItemsToCycle = new List<PacsStudy>(cycleItems);

				// This also changes how the set-aside group's priors are added below, because both
				// calls share this variable.
				attributesAddAction = AddItemAction.ToCycleList;


				if (applyRelevance && cycleListItemsToCycle.Any())
					attributesWlItemOpenAction = attributesStudyToActivate.WorkListItemOpenAction;

				if (cycleListItemsToCycle.Any())
					displayCycleController.AddItems(cycleListItemsToCycle, attributesAddAction, context);
			}

			if (applyRelevance)
			{
				// Priors are fetched separately for each group with the same action and add mode,
				// and the returned list is their concatenation.
				if (cycleListItemsToCycle.Any())
					patientStudyListAssociatedWithStudies.AddRange(AddPriorsToImageArea(cycleListItemsToCycle, studyList,
						attributesWlItemOpenAction, context, attributesAddAction));

				if (attributesOriginalItemsToCycle.Any())
					patientStudyListAssociatedWithStudies.AddRange(AddPriorsToImageArea(attributesOriginalItemsToCycle, studyList,
						attributesWlItemOpenAction, context, attributesAddAction));
			}

			// When both groups exist, the same study is activated first by the set-aside rule and
			// then by the cycle rule.
			if (setAsideItems.Any() && attributesAddAction != 0)
				ActivateSetAsideStudy(attributesStudyToActivate, context);

			if (cycleItems.Any())
				ActivateCycleStudy(attributesStudyToActivate, context);

			log.Info("AddItems: finished cycling items");

			return patientStudyListAssociatedWithStudies;
		}

		private List<PacsStudy> AddPriorsToImageArea(List<PacsStudy> workingStudies, IEnumerable<PacsStudy> originalStudies,
			WorkListItemOpenActions workListItemOpenAction, EventContext context, AddItemAction addItemAction)
		{
			// Studies already in the incoming batch are removed with Except. The rest are added to
			// the cycle controller before the image area.
			var studies = relevantPriors.FetchRelevantPriorsAsync(workingStudies, workListItemOpenAction, studyRetrieveService);
			var returnValue = new List<PacsStudy>();
			if (studies != null)
			{
				returnValue = (studies.Except(originalStudies)).ToList();
				if (returnValue.Any())
				{
					displayCycleController.AddItems(returnValue, addItemAction, context);
					AddStudiesToImageArea(returnValue);
				}
			}
			return returnValue;
		}

		private void QueryForAdditionalAttributes(IEnumerable<PacsStudy> listOfStudies)
		{
			// Only studies whose availability is still Unknown are queried, for their best
			// location and GSID attributes.
			var globalStudyIds = listOfStudies
				.Where(study => study.Availability == StudyAvailability.Unknown)
				.Select(study => study.GlobalStudyId)
				.ToArray();

			if (globalStudyIds.Any())
				PacsStudyCache.GetInstance().QueryForMultipleStudiesAndAttributes(globalStudyIds, new string[] { "study_location.best_location", "GSID" });
		}

		/// <summary>
		/// Both out lists are always created fresh, so callers can use Any() on them without null
		/// checks.
		/// </summary>
		private void FindCycleAndSetAsideItems(IEnumerable<PacsStudy> listOfStudies, out List<PacsStudy> setAsideItems, out List<PacsStudy> cycleItems)
		{
			setAsideItems = new List<PacsStudy>();
			cycleItems = new List<PacsStudy>();

			var displayableStudies = listOfStudies.Where(s => s.IsDisplayable);
			foreach (var resultSetItem in displayableStudies)
			{
				if (resultSetItem.StudyIsOnCD || resultSetItem.IsRemote || loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", resultSetItem))
				{
					var openAction = resultSetItem.WorkListItemOpenAction;
					switch (openAction)
					{
						case WorkListItemOpenActions.DONTLoadAndDoNOTCycleStudyAsItIsAnUnknownPatient:
						case WorkListItemOpenActions.TabActivate:
						case WorkListItemOpenActions.OpenOriginal:
 						case WorkListItemOpenActions.LoadAndDoNOTCycleStudyButMakeVisibleInPatientHPC:
							setAsideItems.Add(resultSetItem);
							break;
						case WorkListItemOpenActions.CycleList:
						case WorkListItemOpenActions.Cycle:
						case WorkListItemOpenActions.UpdateAndCycleStudy:
						case WorkListItemOpenActions.OpenInSeparateTabAndCycle:
							cycleItems.Add(resultSetItem);
							break;
						default:
							log.Error(String.Format("{0}Unknown open action {1} for study with patient ID [{2}] and ordinal {3}.", 
								"FindCycleAndSetAsideItems", resultSetItem.WorkListItemOpenAction, resultSetItem.PatientId, resultSetItem.Ordinal));
							break;
					}
				}
			}
		}

		/// <summary>
		/// An unavailable target is swapped for the patient's current available study, unless the
		/// context forces it into view. If the patient has no such study, the original target is
		/// activated anyway.
		/// </summary>
		private void ActivateSetAsideStudy(PacsStudy studyToActivate, EventContext context)
		{
			if (studyToActivate == null) return;

			var patientStudyList = displayCycleController.GetPatient(studyToActivate.PatientId);

			if (!studyToActivate.IsAvailable && !(context is ForceStudyIntoViewContextClass))
			{
				var displayStudy = patientStudyList.StudyList.FirstOrDefault(study => study.IsCurrentItem && study.IsAvailable);
				if (displayStudy != null)
					studyToActivate = displayStudy;
			}

			displayCycleController.ActivateItem(studyToActivate, context);
		}

		/// <summary>
		/// Checks displayModel.CurrentPatient, unlike the open-action rewrite, which reads
		/// displayCycleController.CurrentPatient.
		/// </summary>
		public void ActivateCycleStudy(PacsStudy studyToActivate, EventContext context)
		{
			if (studyToActivate == null) return;

			// CycleList never activates anything here. With no current patient, any action
			// other than UpdateAndCycleStudy activates the first cycle item. Otherwise everything
			// except OpenInSeparateTabAndCycle activates the given study.
			if (studyToActivate.WorkListItemOpenAction != WorkListItemOpenActions.CycleList)
			{
				if (displayModel.CurrentPatient == null && studyToActivate.WorkListItemOpenAction != WorkListItemOpenActions.UpdateAndCycleStudy)
				{
					displayCycleController.ActivateFirstCycleItem();
				}
				else if (studyToActivate.WorkListItemOpenAction != WorkListItemOpenActions.OpenInSeparateTabAndCycle)
				{
					displayCycleController.ActivateItem(studyToActivate, context);
				}
			}
		}

		/// <summary>
		/// Returns silently on any null input. The study is re-read from the cache by its global
		/// ID, so the copied fields and prior lists come from the cached instance.
		/// </summary>
		public void ClientStudyIdFromPacsStudy(PacsStudy study, ClientStudyId clientStudyId)
		{
			if (study == null || clientStudyId == null || study.GlobalStudyId == null)
				return;

			study = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId);

			clientStudyId.Capability = study.GlobalStudyId.Capability;
			clientStudyId.ClusterId = study.GlobalStudyId.ClusterId;
			clientStudyId.Signature = study.GlobalStudyId.Signature;
			clientStudyId.StudyRef = study.GlobalStudyId.StudyRef;
			clientStudyId.StudyUid = study.GlobalStudyId.StudyUid;
			clientStudyId.WorkflowSource = (byte)study.WorkflowSource;

			// Prior lists are written only when non-empty, so an empty list leaves whatever
			// clientStudyId already held.
			if (study.PriorParents.Count > 0)
			{
				clientStudyId.PriorParents = study.PriorParents.Select(parent => parent.GlobalStudyId).ToArray();
			}

			if (study.PriorityRelevantPriors.Count > 0)
			{
				clientStudyId.RelevantPriors = study.PriorityRelevantPriors.Select(prior => prior.GlobalStudyId).ToArray();
			}
		}
	}
}
