/*
 * Holds one process-wide set of references to the application's views, reached through Instance.
 * Views are stored here by whatever code creates them. Three setters reject null, while StudyView,
 * StudyListView and EmbeddedReportingUserControl accept it. DigitalOrOfflineRecorderView and
 * WordEditReportControl store nothing and read through the DigitalOrOfflineRecorderContext and
 * ControllerRegistry singletons instead.
 */
using System.Windows.Forms;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Views;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.Views
{
    public class ViewRegistry
    {
    	 private TextAreaView textAreaView;
        private PostStudyView postStudyView;
        private EmbeddedReportingView embeddedReportingView;
		private StudyView studyView;
		
		
		public StudyListView StudyListView { get; set; }

		public EmbeddedReportingUserControl EmbeddedReportingUserControl { get; set; }
		
		/// <summary>
		/// The private constructor keeps Instance as the only registry.
		/// </summary>
		private ViewRegistry()
        {
        }

        public static readonly ViewRegistry Instance = new ViewRegistry();
        
        public TextAreaView TextAreaView
        {
            get
            {
                return this.textAreaView;
            }
            set
            {
                ArgumentValidation.ThrowIfNull("TextAreaView", value);
                this.textAreaView = value;
            }
        }

        public PostStudyView PostStudyView
        {
            get
            {
                return this.postStudyView;
            }
            set
            {
                ArgumentValidation.ThrowIfNull("PostStudyView", value);
                this.postStudyView = value;
            }
        }

        public EmbeddedReportingView EmbeddedReportingView
        {
            get
            {
                return this.embeddedReportingView;
            }
            set
            {
                ArgumentValidation.ThrowIfNull("IASpeechReportingView", value);
                this.embeddedReportingView = value;
            }
        }

        /// <summary>
        /// Walks up from TextAreaView to its form, so TextAreaView must be set first; FindForm
        /// returns null while the view is not on a form.
        /// </summary>
        public Form ApplicationForm
        {
            get
            {
                return this.TextAreaView.FindForm();
            }
        }

    	/// <summary>
    	/// Unlike the view setters above, this one accepts null.
    	/// </summary>
    	public StudyView StudyView
    	{
    		get
    		{
    			return this.studyView;
    		}
    		set
    		{
    			this.studyView = value;
    		}
    	}

        public DigitalOrOfflineRecorderView DigitalOrOfflineRecorderView
        {
            get
            {
                return DigitalOrOfflineRecorderContext.Instance.DigitalOrOfflineRecorderView;
            }
        }

        /// <summary>
        /// Read from the controller each time, so Clear does not reset it.
        /// </summary>
        public WordReportEditControl WordEditReportControl
        {
            get
            {
                return ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl;
            }
        }

        /// <summary>
        /// Writes the fields directly and so bypasses the setters' null checks. Afterwards the
        /// getters return null until the views are registered again; the recorder view and the Word
        /// control are not affected.
        /// </summary>
        public void Clear()
        {
            embeddedReportingView = null;
            postStudyView = null;
            textAreaView = null;
            studyView = null;
            StudyListView = null;
            EmbeddedReportingUserControl = null;

        }
    }
}
