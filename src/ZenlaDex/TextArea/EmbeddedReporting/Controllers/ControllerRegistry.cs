/*
 * Holds one shared set of controller objects for embedded reporting and hands them out through
 * properties on a single instance. TypedOrOnlineController, TextAreaController,
 * PostStudyController and TeachingFileController must be assigned from outside and read as null
 * until then. The other controllers sit in Lazy fields created with the registry, and their
 * properties return the wrapper's Value. ApplicationController is not stored but read through
 * TextAreaController. Clear uses reflection to reset every instance field, so controllers assigned
 * before it must be assigned again afterwards.
 */
using System.Reflection;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Extensions;
using ZenlaDex.TeachingFile;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.StandardText;
using ZenlaDex.TextArea.ReportRemark;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class ControllerRegistry
    {
        /// <summary>
        /// Private, so Instance below is the only object of this type and all callers share its
        /// controllers.
        /// </summary>
        private ControllerRegistry()
        {
        }

        /// <summary>
        /// Static, so Clear, which walks only instance fields, leaves this reference itself
        /// untouched.
        /// </summary>
        public static readonly ControllerRegistry Instance = new ControllerRegistry();

        /// <summary>
        /// Stays null until the setter runs; the diagnostics window's sync handler tests it for
        /// null before use.
        /// </summary>
        private TypedOrOnlineController typedOrOnlineController;
        public TypedOrOnlineController TypedOrOnlineController
        {
            get { return typedOrOnlineController; }
            set
            {
                // The value goes through ArgumentValidation.ThrowIfNull under the controller
                // type's name before it is stored; only Clear bypasses this check by writing the
                // field directly.
                ArgumentValidation.ThrowIfNull(typeof(TypedOrOnlineController).Name, value);
                typedOrOnlineController = value;
            }
        }

        private TextAreaController textAreaController;
        public TextAreaController TextAreaController
        {
            get { return textAreaController; }
            set
            {
                // Same check as TypedOrOnlineController; ApplicationController below reads through
                // this field.
                ArgumentValidation.ThrowIfNull(typeof(TextAreaController).Name, value);
                textAreaController = value;
            }
        }

        private PostStudyController postStudyController;
        public PostStudyController PostStudyController
        {
            get { return postStudyController; }
            set
            {
                // Same check as the other settable controllers; Clear can still reset the field to
                // null.
                ArgumentValidation.ThrowIfNull(typeof(PostStudyController).Name, value);
                postStudyController = value;
            }
        }

        /// <summary>
        /// Computed on each read rather than stored: null while TextAreaController is unset, for
        /// example before its first assignment or after Clear, otherwise that controller's Parent.
        /// </summary>
        public IController ApplicationController
        {
            get
            {
                if (TextAreaController == null)
                {
                    return null;
                }
                return TextAreaController.Parent;
            }
        }

        /// <summary>
        /// Unlike the three controllers above, this property has no null check, so null can be
        /// assigned; Clear resets it like the other fields.
        /// </summary>
        public TeachingFileController TeachingFileController { get; set; }

        /// <summary>
        /// The wrappers are created together with the registry. Each property returns its wrapper's
        /// Value, and Clear sets that Value to null when the wrapper type is assignable to
        /// LazyInitialisable.
        /// </summary>
        private readonly Lazy<BackgroundReportingServiceClientController> lazyBackgroundReportingServiceClientController
          = new Lazy<BackgroundReportingServiceClientController>();
        public BackgroundReportingServiceClientController BackgroundServiceClientController
        {
            get
            {
                return lazyBackgroundReportingServiceClientController.Value;
            }
        }

        private readonly Lazy<ReportRemarkController> lazyReportRemarkController
          = new Lazy<ReportRemarkController>();
        public ReportRemarkController ReportRemarkController
        {
            get
            {
                return lazyReportRemarkController.Value;
            }
        }

        private readonly Lazy<AddendumController> lazyAddendumController
          = new Lazy<AddendumController>();
        public AddendumController AddendumController
        {
            get
            {
                return lazyAddendumController.Value;
            }
        }

        private readonly Lazy<OriginalReportTabController> lazyOriginalReportTabController
          = new Lazy<OriginalReportTabController>();
        public OriginalReportTabController OriginalReportTabController
        {
            get
            {
                return lazyOriginalReportTabController.Value;
            }
        }

        /// <summary>
        /// The field name differs from the property: this wrapper backs ReportDisplayController.
        /// </summary>
        private readonly Lazy<ReportDisplayController> lazyDisplayStudyController
          = new Lazy<ReportDisplayController>();
        public ReportDisplayController ReportDisplayController
        {
            get
            {
                return lazyDisplayStudyController.Value;
            }
        }

        private readonly Lazy<ReportSigningController> lazyReportSigningController
          = new Lazy<ReportSigningController>();
        public ReportSigningController ReportSigningController
        {
            get
            {
                return lazyReportSigningController.Value;
            }
        }

        private readonly Lazy<ReportSaveController> lazyReportSaveController
          = new Lazy<ReportSaveController>();
        public ReportSaveController ReportSaveController
        {
            get
            {
                return lazyReportSaveController.Value;
            }
        }

        private readonly Lazy<StandardTextController> lazyStandardTextController
           = new Lazy<StandardTextController>();
        public StandardTextController StandardTextController
        {
            get
            {
                return lazyStandardTextController.Value;
            }
        }

        private readonly Lazy<ReportPrintController> lazyReportPrintController
           = new Lazy<ReportPrintController>();
        public ReportPrintController ReportPrintController
        {
            get
            {
                return lazyReportPrintController.Value;
            }
        }

        private readonly Lazy<PreliminaryAndWatermarkController> lazyPreliminaryAndWatermarkController
           = new Lazy<PreliminaryAndWatermarkController>();
        public PreliminaryAndWatermarkController PreliminaryAndWatermarkController
        {
            get
            {
                return lazyPreliminaryAndWatermarkController.Value;
            }
        }

        /// <summary>
        /// Backs ReportSpeechController despite the shorter field name.
        /// </summary>
        private readonly Lazy<ReportSpeechController> lazySpeechController
            = new Lazy<ReportSpeechController>();
        public ReportSpeechController ReportSpeechController
        {
            get
            {
                return lazySpeechController.Value;
            }
        }

        private readonly Lazy<AutoTextController> lazyAutoTextController
           = new Lazy<AutoTextController>();
        public AutoTextController AutoTextController
        {
            get
            {
                return lazyAutoTextController.Value;
            }
        }

        private readonly Lazy<AudioWizardController> lazyAudioWizardController
            = new Lazy<AudioWizardController>();
        public AudioWizardController AudioWizardController
        {
            get
            {
                return lazyAudioWizardController.Value;
            }
        }

        /// <summary>
        /// Backs StudyStatusController, not StatusTableController, which has its own wrapper
        /// further down.
        /// </summary>
        private readonly Lazy<StudyStatusController> lazyStatusController
            = new Lazy<StudyStatusController>();
        public StudyStatusController StudyStatusController
        {
            get
            {
                return lazyStatusController.Value;
            }
        }

        private readonly Lazy<PhilipsController> lazyPhilipsController
            = new Lazy<PhilipsController>();
        public PhilipsController PhilipsController
        {
            get
            {
                return lazyPhilipsController.Value;
            }
        }

        private readonly Lazy<PanelBehaviourController> lazyPanelBehaviourController
            = new Lazy<PanelBehaviourController>();
        public PanelBehaviourController PanelBehaviourController
        {
            get
            {
                return lazyPanelBehaviourController.Value;
            }
        }

        private readonly Lazy<ReportingOptionsController> lazyReportingOptionsController
            = new Lazy<ReportingOptionsController>();
        public ReportingOptionsController ReportingOptionsController
        {
            get
            {
                return lazyReportingOptionsController.Value;
            }
        }

        private readonly Lazy<DigitalOrOfflineController> lazyDigitalOrOfflineController
            = new Lazy<DigitalOrOfflineController>();
        public DigitalOrOfflineController DigitalOrOfflineController
        {
            get
            {
                return lazyDigitalOrOfflineController.Value;
            }
        }

        private readonly Lazy<EmbeddedReportingLifeCycleController> lazyEmbeddedReportingLifeCycleController
            = new Lazy<EmbeddedReportingLifeCycleController>();
        public EmbeddedReportingLifeCycleController EmbeddedReportingLifeCycleController
        {
            get
            {
                return lazyEmbeddedReportingLifeCycleController.Value;
            }
        }

        private readonly Lazy<StatusTableController> lazyStatusTableController
            = new Lazy<StatusTableController>();
        public StatusTableController StatusTableController
        {
            get
            {
                return lazyStatusTableController.Value;
            }
        }

        private readonly Lazy<LockingController> lazyLockingController
            = new Lazy<LockingController>();
        public LockingController LockingController
        {
            get
            {
                return lazyLockingController.Value;
            }
        }

        private readonly Lazy<RedDotController> lazyRedDotController
            = new Lazy<RedDotController>();
        public RedDotController RedDotController
        {
            get
            {
                return lazyRedDotController.Value;
            }
        }

        private readonly Lazy<ReportingStatusController> lazyReportingStatusController
            = new Lazy<ReportingStatusController>();
        public ReportingStatusController ReportingStatusController
        {
            get
            {
                return lazyReportingStatusController.Value;
            }
        }

        private readonly Lazy<CommonReportAndAddendumController> lazyCommonReportAndAddendumController
              = new Lazy<CommonReportAndAddendumController>();
        public CommonReportAndAddendumController CommonReportAndAddendumController
        {
            get
            {
                return lazyCommonReportAndAddendumController.Value;
            }
        }

        private readonly Lazy<ClaimOrUnclaimStudiesController> lazyClaimOrUnclaimStudiesController
            = new Lazy<ClaimOrUnclaimStudiesController>();
        public ClaimOrUnclaimStudiesController ClaimOrUnclaimStudiesController
        {
            get
            {
                return lazyClaimOrUnclaimStudiesController.Value;
            }
        }

        /// <summary>
        /// The field name is spelled with one l; Clear works by field type, so renaming it does not
        /// affect the reset.
        /// </summary>
        private readonly Lazy<ReportOptionsDialogController> lazyReportOptionsDialogControler
            = new Lazy<ReportOptionsDialogController>();
        public ReportOptionsDialogController ReportOptionsDialogController
        {
            get
            {
                return lazyReportOptionsDialogControler.Value;
            }
        }

        /// <summary>
        /// Resets the registry in place instead of replacing Instance, so code holding Instance
        /// keeps the same object but sees the reset fields.
        /// </summary>
        public void Clear()
        {
            // Instance fields of any visibility are visited, which covers the private field behind
            // every property here; the static Instance field is excluded.
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            this.GetType().GetFields(bindingFlags)
                .Each((field) =>
                {
                    // Wrapper fields whose type is assignable to LazyInitialisable keep their
                    // wrapper object, and only its Value is set to null.
                    if (typeof(LazyInitialisable).IsAssignableFrom(field.FieldType))
                    {
                        var controler = (LazyInitialisable)field.GetValue(this);
                        // Skipped when the field holds no wrapper, avoiding a null dereference.
                        if (controler != null)
                        {
                            controler.Value = null;
                        }
                    }
                    else
                    {
                        // Every other field, including those behind TypedOrOnlineController,
                        // TextAreaController, PostStudyController and TeachingFileController, is
                        // set straight to null, bypassing the property setters' null checks.
                        field.SetValue(this, null);
                    }
                });
        }
    }
}
