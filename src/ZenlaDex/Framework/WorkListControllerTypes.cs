/*
 * Kinds of work list controller, numbered from 0 to 18.
 */
namespace ZenlaDex.Framework
{
    public enum WorkListControllerTypes
    {
        AdvancedFinder,
        SimpleFinder,
        Scheduled,
        StandardInterpretation,
        StandardSignature,
        TeachingFile,
        User,
        PersonalCycle,
        RisStandardInterpretation,
        RisScheduled,
        RisUser,
        /// <summary>
        /// LocalCache is implicitly 11, so the explicit values from 12 onward continue the sequence
        /// without sharing a number.
        /// </summary>
        LocalCache,

        // Controllers no member above means
        DEFAULT_WORKLIST_CONTROLLER = 12,
        Normal = 13,
        PatientCentricController = 14,
        QC = 15,
        Radiology = 16,
        Remote = 17,
        Research = 18
    }
}
