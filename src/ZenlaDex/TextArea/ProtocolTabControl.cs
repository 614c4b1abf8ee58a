/*
 * Shows the procedure protocol of the study currently shown in a StudyModel as a column of caption
 * and value label pairs. The constructor docks the control to fill its parent and creates every
 * label once. OnModelChanged fills the value labels and then lays them out, so nothing is
 * positioned before the first change that carries a protocol. Status codes are translated through
 * TaskData and cached in a static table that every instance shares. Row heights follow the
 * measured text, so long protocol text pushes the later rows down.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.TextArea
{
    public class ProtocolTabControl : UserControl
    { 
        /// <summary>
        /// Layout in pixels: captions start at x 8 and values at x 125 unless a caption is wider.
        /// Rows are at least 22 apart, and value labels are 650 wide, which is also the wrap width
        /// used when measuring text.
        /// </summary>
        private const int X_POSITION_CAPTION_LABELS = 8;
        private const int X_POSITION_VALUE_LABELS = 125;
        private const int Y_OFFSET_BETWEEN_LABELS = 22;
        private const int LABEL_HEIGHT = 25;
        private const int VALUE_LABEL_WIDTH = 650;
        /// <summary>
        /// Search type passed with each status code to TaskData.TranslateCode.
        /// </summary>
        private const string SEARCH_TYPE = "PROTOCOL_STATUS";

        private Label labelProtocol;
        private Label labelInformation;
        private Label labelRemark;
        private Label labelStatus;
        private Label labelUser;
        private Label labelDate;

        private Label labelProtocolValue;
        private Label labelInformationValue;
        private Label labelRemarkValue;
        private Label labelStatusValue;
        private Label labelUserValue;
        private Label labelDateValue;
        /// <summary>
        /// Sits above the first row and holds the localized modified message only when the protocol
        /// is marked modified; otherwise its text is empty.
        /// </summary>
        private Label labelModifiedNotification;
                
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only its Font is used here, to measure text heights, so heights follow the parent's font
        /// rather than each label's own.
        /// </summary>
        private Control parentForm;
        private StudyModel studyModel;
        /// <summary>
        /// The ShownStudyInfo last rendered, compared by ID so that a repeated change event for the
        /// same study leaves the labels as they are.
        /// </summary>
        private StudyInfo oldStudyInfo;
        /// <summary>
        /// Maps an upper-cased status code to its translated text. Because it is static, every
        /// instance shares it, and a code that was translated once is not looked up again.
        /// </summary>
        private static readonly Hashtable HASHTABLE_PROTOCOL_STATUS = new Hashtable();
        private static readonly ILog log = LogManager.GetLogger(typeof(ProtocolTabControl));

        /// <summary>
        /// Rejects a null parent, then docks the control and builds the labels; the labels have no
        /// positions until OnModelChanged lays them out.
        /// </summary>
        public ProtocolTabControl(Control parentForm)
        {
       		log.Info("enter ctor ProtocolPanel");
        	
            ArgumentValidation.ThrowIfNull("parentForm", parentForm);
            this.parentForm = parentForm;

            this.InitializeComponent();
            this.ResizeClientAreaToFitInParent();
            this.CreateChildControls();
        }

        #region IA model
        /// <summary>
        /// The setter rejects null, but the field starts out null, so the getter returns null until
        /// a model is assigned.
        /// </summary>
        public StudyModel StudyModel
        {
            get
            {
                return this.studyModel;
            }
            set
            {
                ArgumentValidation.ThrowIfNull("StudyModel", value);
                this.studyModel = value;
            }
        }

        /// <summary>
        /// True only when a model is set, its data is loaded, a study is shown and that study has a
        /// protocol. When it is false, OnModelChanged changes nothing and the labels keep their old
        /// text.
        /// </summary>
        public Boolean IsProcedureProtocolAvailable
        {
            get 
            { 
                return this.StudyModel != null && this.StudyModel.DataLoaded
                       && this.StudyModel.ShownStudyInfo != null 
                       && this.StudyModel.ShownStudyInfo.ProcedureProtocol != null;
            }
        }

        /// <summary>
        /// Compares IDs, not references, so a new StudyInfo object with the same ID counts as
        /// unchanged; the result is true before anything has been shown. It reads
        /// StudyModel.ShownStudyInfo without a null check, so callers test
        /// IsProcedureProtocolAvailable first, as OnModelChanged does.
        /// </summary>
        public Boolean HasShownStudyChanged
        {
            get
            {
                if (oldStudyInfo != null && oldStudyInfo.ID == this.StudyModel.ShownStudyInfo.ID)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region event handler
        public void OnModelChanged(Object sender, EventArgs eventArgs)
        {

            if (IsProcedureProtocolAvailable)
            {
            	
                log.Info("procedure protocol available on model.");
                
                if (!HasShownStudyChanged) return;
                // Recorded before the labels are filled, so any later event for the same study ID
                // skips the whole refresh.
                oldStudyInfo = this.StudyModel.ShownStudyInfo;

                string modifiedNotificationText = LanguageResources.LR.GetString("LR_PROTOCOL_MODIFIED_MESSAGE");
                string noteStr = string.Empty;


                ProcedureProtocol procedureProtocol = this.StudyModel.ShownStudyInfo.ProcedureProtocol;
                ProcedureProtocolDefinition procedureProtocolDefinition = this.StudyModel.ShownStudyInfo.ProcedureProtocolDefinition;

                labelModifiedNotification.Text = procedureProtocol.Modified ? modifiedNotificationText : noteStr;


                // Without a definition the protocol label is cleared.
                if (procedureProtocolDefinition != null)
                {
                    // For example, Code "CT01" and Name "Head" give "CT01 Head".
                    labelProtocolValue.Text = string.Format("{0} {1}", procedureProtocolDefinition.Code, procedureProtocolDefinition.Name);
                }
                else
                {
                    labelProtocolValue.Text = string.Empty;
                }
               
                labelInformationValue.Text = procedureProtocol.Text;
                labelRemarkValue.Text = procedureProtocol.Remark;

                // Upper-casing makes the cache key ignore case, so "open" and "OPEN" share one
                // entry.
                String status = procedureProtocol.Status.ToUpper();
                if (!HASHTABLE_PROTOCOL_STATUS.ContainsKey(status))
                {
                    try
                    {
                        string translatedText = TaskData.Instance.TranslateCode(status, SEARCH_TYPE);
                        HASHTABLE_PROTOCOL_STATUS[status] = translatedText;
						labelStatusValue.Text = translatedText;
                    }
                    catch (Exception ex)
                    {
                        // Nothing is cached on failure, so the next study with this code tries
                        // again; the status is shown as stored, not upper-cased.
                        log.Error(string.Format("Failed to call translatecode method with code '{0}' from ris info service", status), ex);
                        labelStatusValue.Text = procedureProtocol.Status;
                    }
                }
                else
                {
                    labelStatusValue.Text = (string)HASHTABLE_PROTOCOL_STATUS[status];
                }

                labelUserValue.Text = procedureProtocol.ChangedBy;
                labelDateValue.Text = procedureProtocol.ChangeDate.ToString();

                // Layout must run after the texts are set, because each height is measured from
                // its label's current text.
                this.SetSizeAndPositionOfChildControls();
            }
        }
        #endregion

        #region private
        /// <summary>
        /// AutoSize lets the caption width follow its localized text, and PositionAndSizeLine uses
        /// that width to push the value column to the right.
        /// </summary>
        private Label CreateCaptionLabel(String text)
        {
            Label label = new Label();
            label.Name = String.Format("label{0}", text);
            label.Text = String.Format("{0}:", text);
            label.AutoSize = true;
            this.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Gets a fixed width of 650 and a placeholder height that
        /// SetSizeAndPositionOfChildControls replaces with the measured text height.
        /// </summary>
        private Label CreateValueLabel(String text)
        {
            Size labelSize = new Size(ProtocolTabControl.VALUE_LABEL_WIDTH, LABEL_HEIGHT);
            Label label = new Label();
            label.Name = String.Format("labelValue{0}", text);
            label.Size = labelSize;
            this.Controls.Add(label);
            return label;
        }

        private void CreateChildControls()
        {
            // Lets wrapped text taller than the control scroll.
            this.AutoScroll = true;

            labelModifiedNotification = CreateValueLabel(string.Empty);

            labelProtocol = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_NAME"));
            labelProtocolValue = CreateValueLabel("ProtocolValue");

            labelInformation = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_INFORMATION"));
            labelInformationValue = CreateValueLabel("ProtocolValue");

            labelRemark = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_PROTOCOL_REMARK"));
            labelRemarkValue = CreateValueLabel("RemarkValue");

            labelStatus = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_STATUS"));
            labelStatusValue = CreateValueLabel("RemarkValue");

            labelUser = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_USER"));
            labelUserValue = CreateValueLabel("UserValue");

            labelDate = CreateCaptionLabel(ZenlaDex.LanguageResources.LR.GetString("LR_DATE"));
            labelDateValue = CreateValueLabel("DateValue");
        }

        private void ResizeClientAreaToFitInParent()
        {
            this.Dock = DockStyle.Fill;
        }

        private void SetSizeAndPositionOfChildControls()
        {
            // The notification line starts 5 px from the top, and every row below is placed
            // relative to the row above it.
            int currentYPosition = 5;

            labelModifiedNotification.Location = new System.Drawing.Point(X_POSITION_CAPTION_LABELS, currentYPosition);
            labelModifiedNotification.Height = ComputeTextHeight(labelModifiedNotification);
            labelModifiedNotification.Location = new System.Drawing.Point(X_POSITION_VALUE_LABELS, currentYPosition);
            
            // Each call places its row below the previous value label, so the rows chain down in
            // this order.
            PositionAndSizeLine(labelProtocol, labelProtocolValue, labelModifiedNotification, ref currentYPosition);
            PositionAndSizeLine(labelInformation, labelInformationValue, labelProtocolValue, ref currentYPosition);
            PositionAndSizeLine(labelRemark, labelRemarkValue, labelInformationValue, ref currentYPosition);
            PositionAndSizeLine(labelStatus, labelStatusValue, labelRemarkValue, ref currentYPosition);
            PositionAndSizeLine(labelUser, labelUserValue, labelStatusValue, ref currentYPosition);
            PositionAndSizeLine(labelDate, labelDateValue, labelUserValue, ref currentYPosition);
        }

        private void PositionAndSizeLine(Label captionLabel, Label valueLabel, Label previousLabel, ref Int32 currentYPosition)
        {
            // The row starts below the previous label by its height or by 22, whichever is larger.
            // For example, a label at y 27 with height 45 puts the next row at 72, while one with
            // height 15 puts it at 49.
            currentYPosition = previousLabel.Location.Y + Math.Max(Y_OFFSET_BETWEEN_LABELS, previousLabel.Height);
            captionLabel.Location = new System.Drawing.Point(X_POSITION_CAPTION_LABELS, currentYPosition);

            valueLabel.Height = ComputeTextHeight(valueLabel);
            // The value goes at x 125 unless the caption reaches past it. For example, a caption
            // 130 wide moves its value to 8 + 130 = 138.
            valueLabel.Location = new System.Drawing.Point(Math.Max(X_POSITION_VALUE_LABELS, captionLabel.Width+X_POSITION_CAPTION_LABELS), currentYPosition);
        }
        
        private Int32 ComputeTextHeight(Control control)
        {
            String text = control.Text;

            // MeasureString wraps at 650 px, the value label width, so the height covers every
            // wrapped line; Ceiling rounds up, so 31.2 becomes 32. The Graphics object is disposed
            // after each measurement.
            using(Graphics g = control.CreateGraphics())
            {
                SizeF labelLength = g.MeasureString(text, this.parentForm.Font, ProtocolTabControl.VALUE_LABEL_WIDTH);
                return (Int32)Math.Ceiling(labelLength.Height);
            }
        }

        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
        	if ( log.IsInfoEnabled ) { log.Info("InitializeComponent ProtocolPanel");}
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose, then lets the base class
        /// release the child labels and the handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
