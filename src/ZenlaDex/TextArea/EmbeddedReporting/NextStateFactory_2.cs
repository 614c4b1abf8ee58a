/*
 * Picks the next reporting state from two type arguments: ExtAddendumState while the typed or
 * online controller is working on an addendum, ReportState otherwise. When the argument is one of
 * the abstract "digital or offline", "online" or "new inline addendum" bases, it is resolved to a
 * concrete state. That choice depends on the current dictation mode or on whether interactive
 * (online) dictation is used. Any other argument is used as it stands. Every result comes from
 * FlyweightStateFactory for the embedded reporting context, and the interactive online branches
 * first initialise the existing dictation through the controller.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

/// <summary>
/// Two generic parameters are given ...
/// For dealing with report side dictations types.
/// </summary>
namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Callers name both states, but each call consults only one of the two arguments, chosen by
    /// the controller's IsAddendum flag.
    /// </summary>
    internal static class NextStateFactory<ExtAddendumState, ReportState>
        where ExtAddendumState : AddendumBaseState
        where ReportState : ReportStates.StudyState
    {
        /// <summary>
        /// Generates the Inline-Addendum States or... Normal-Report-Dictation states, 
        /// according to the given GENERIC parameters.
        /// </summary>
        /// <returns>A newly created state object or shared flyweight object.</returns>
        public static ZenlaDex.TextArea.EmbeddedReporting.ReportStates.AbstractApplicationState NewState()
        {
            // The single context: every state is fetched for it, and the reporting model and the
            // current state are read from it.
            EmbeddedReportingContext ear = EmbeddedReportingContext.Instance;

            if (ControllerRegistry.Instance.TypedOrOnlineController.IsAddendum)
            {
                if (typeof(ExtAddendumState) == typeof(AbstractEditDigitalOrOfllineAddendumDictationState))
                {
                    // In the addendum branch the dictation mode comes from the controller's model,
                    // whereas the report branches read it from the context's reporting model.
                    if (ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode == DictationMode.Digital)
                    {
                        return FlyweightStateFactory<EditDigitalAddendumDictationState>.GetFlyweight(ear);
                    }

                    return FlyweightStateFactory<ZenlaDex.TextArea.Addendum.EditOfflineAddendumDictationState>.GetFlyweight(ear);
                }

                else if (typeof(ExtAddendumState) == typeof(AbstractEditOnlineAddendumDictationState))
                {
                    if (ear.EmbeddedReportingModel.UseInteractiveForCurrent)
                    {
                        // With interactive use for the current report, the existing dictation is
                        // initialised (argument true) before the online-enabled state is returned;
                        // the typed-only path below does not do this.
                        ControllerRegistry.Instance.TypedOrOnlineController.InitializeExistingDictation(true);
                        return FlyweightStateFactory<ZenlaDex.TextArea.Addendum.EditOnlineAddendumDictationOnOnlineEnabledStationState>.GetFlyweight(ear);
                    }

                    return FlyweightStateFactory<ZenlaDex.TextArea.Addendum.EditOnlineAddendumDictationOnTypedOnlyStationState>.GetFlyweight(ear);
                }

                // Addendum state types other than the two abstract bases are fetched as given.
                return FlyweightStateFactory<ExtAddendumState>.GetFlyweight(ear);
            }

            else
            {
                // The type tests compare exact types, so a subclass of one of these bases skips
                // them and reaches the final else, which fetches it as given.
                if (typeof(ReportState) == typeof(AbstractEditOnlineDictationState))
                {
                    if (ear.EmbeddedReportingModel.UseInteractiveForCurrent)
                    {
                        ControllerRegistry.Instance.TypedOrOnlineController.InitializeExistingDictation(true);
                        return FlyweightStateFactory<ReportStates.EditOnlineDictationOnOnlineEnabledStationState>.GetFlyweight(ear);
                    }
                    return FlyweightStateFactory<ReportStates.EditOnlineDictationOnTypedOnlyStationState>.GetFlyweight(ear);
                }

                else if (typeof(ReportState) == typeof(AbstractViewDigitalOrOfflineDictationState))
                {
                    // Digital mode gives the digital view state; every other mode gives the
                    // offline one.
                    if (ear.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Digital)
                    {
                        return FlyweightStateFactory<ReportStates.ViewDigitalDictationState>.GetFlyweight(ear);

                    }

                    return FlyweightStateFactory<ReportStates.ViewOfflineDictationState>.GetFlyweight(ear);
                }

                else if (typeof(ReportState) == typeof(AbstractEditDigitalOrOfflineDictationState))
                {
                    // The same mode test as for viewing, here choosing between the edit states.
                    if (ear.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Digital)
                    {
                        return FlyweightStateFactory<ReportStates.EditDigitalDictationState>.GetFlyweight(ear);
                    }

                    return FlyweightStateFactory<ReportStates.EditOfflineDictationState>.GetFlyweight(ear);
                }

                else if (typeof(ReportState) == typeof(AbstractNewInlineAddendumState))
                {
                    // Unlike the online branches, this test reads UseInteractive rather than
                    // UseInteractiveForCurrent. Example: with UseInteractive true and the current
                    // state already NewInlineAddendumOnOnlineEnabledStationState, the test fails
                    // and the typed-only state is returned; from any other current state the
                    // online-enabled one is.
                    if (ear.EmbeddedReportingModel.UseInteractive &&
                        ! (ear.CurrentState is ReportStates.NewInlineAddendumOnOnlineEnabledStationState))
                    {
                        return FlyweightStateFactory<ReportStates.NewInlineAddendumOnOnlineEnabledStationState>.GetFlyweight(ear);
                    }

                    return FlyweightStateFactory<ReportStates.NewInlineAddendumOnTypedOnlyStationState>.GetFlyweight(ear);
                }

                ////// To get the associated object of the ReportState throug the Factory-Method, so that 
                ////// a new object of a sub-state can be created, if such a sub-condition can't be
                ////// determined in the concrete state, e. g. if an event could finish different, not in the
                ////// the outer State designated Substates.
                else return FlyweightStateFactory<ReportState>.GetFlyweight(ear);
            }
        }
    }
}
