using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

using log4net;

namespace ZenlaDex.QC
{
    /// <summary>
    /// Destination panel of a QC split or segment that creates a new PACS study: the user checks
    /// the accession number, date and time taken from the source study and creates the study,
    /// which is handed on through OnCreateNewStudy with a newly made study UID and the source
    /// study's patient.
    /// </summary>
    public class NewPacsStudyControl : BaseQCControl
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.QC.NewPacsStudyControl");

        public delegate void CreateNewStudy(object sender, PacsStudy newStudy);
        public event CreateNewStudy OnCreateNewStudy;

        private readonly TextBox accessionNumberText = new TextBox();
        private readonly TextBox studyDateText = new TextBox();
        private readonly TextBox studyTimeText = new TextBox();
        private readonly TextBox studyDescriptionText = new TextBox();
        private readonly Button createButton = new Button();

        public NewPacsStudyControl()
            : base()
        {
            int top = 5;
            AddRow(LR.GetString("LR_ACC_NUMBER"), accessionNumberText, ref top);
            AddRow(LR.GetString("LR_STUDY_DATE"), studyDateText, ref top);
            AddRow(LR.GetString("LR_STUDY_TIME"), studyTimeText, ref top);
            AddRow(LR.GetString("LR_STUDY_DESCRIPTION"), studyDescriptionText, ref top);

            createButton.Text = LR.GetString("LR_CREATE");
            createButton.Location = new Point(130, top);
            GuiUtilities.SizeButton(this, createButton);
            createButton.Click += new EventHandler(createButton_Click);
            Controls.Add(createButton);
            Height = createButton.Bottom + 5;
            Layout += new LayoutEventHandler(NewPacsStudyControl_Layout);
        }

        /// <summary>
        /// The text boxes and the create button start after the widest label, in the font the control is shown in.
        /// </summary>
        private void NewPacsStudyControl_Layout(object sender, LayoutEventArgs e)
        {
            int left = 0;
            foreach (Control control in Controls)
            {
                if (control is Label)
                    left = Math.Max(left, control.Right + 5);
            }
            foreach (Control control in Controls)
            {
                if (!(control is Label))
                    control.Left = left;
            }
        }

        private void AddRow(string caption, TextBox textBox, ref int top)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = caption;
            label.Location = new Point(5, top + 3);
            textBox.Location = new Point(130, top);
            textBox.Width = 150;
            Controls.Add(label);
            Controls.Add(textBox);
            top += textBox.Height + 5;
        }

        public string CurrentStudyAccessionNumber
        {
            get { return accessionNumberText.Text; }
            set { accessionNumberText.Text = value; }
        }

        public string CurrentStudyDate
        {
            get { return studyDateText.Text; }
            set { studyDateText.Text = value; }
        }

        public string CurrentStudyTime
        {
            get { return studyTimeText.Text; }
            set { studyTimeText.Text = value; }
        }

        /// <summary>
        /// The study split: the new study is its patient's.
        /// </summary>
        public PacsStudy SourceStudy { get; set; }

        public override bool Initialize()
        {
            return base.Initialize();
        }

        public override void ShutDown()
        {
            OnCreateNewStudy = null;
            base.ShutDown();
        }

        private void createButton_Click(object sender, EventArgs e)
        {
            PacsStudy study = new PacsStudy();
            if (SourceStudy != null)
            {
                // The source study's patient columns (its id, name, birth date, sex).
                foreach (DictionaryEntry entry in SourceStudy.ColumnData)
                {
                    if (((string)entry.Key).StartsWith("patient."))
                    {
                        study.ColumnData[entry.Key] = entry.Value;
                    }
                }
            }
            study.GlobalStudyId.StudyUid = NewStudyUid();
            study.ColumnData["study.study_uid"] = study.GlobalStudyId.StudyUid;
            study.ColumnData["study.accession_number"] = accessionNumberText.Text.Trim();
            study.ColumnData["study.study_date"] = studyDateText.Text.Trim();
            study.ColumnData["study.study_time"] = studyTimeText.Text.Trim();
            study.ColumnData["study.study_description"] = studyDescriptionText.Text.Trim();
            log.Debug("createButton_Click(): new study " + study.GlobalStudyId.StudyUid);

            if (OnCreateNewStudy != null)
            {
                OnCreateNewStudy(this, study);
            }
        }

        /// <summary>
        /// A study UID made from a new UUID under the UUID root 2.25 (the UUID as one decimal number).
        /// </summary>
        private static string NewStudyUid()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            int[] digits = new int[40];
            int length = 1;
            foreach (byte b in bytes)
            {
                int carry = b;
                for (int i = 0; i < length; i++)
                {
                    int value = digits[i] * 256 + carry;
                    digits[i] = value % 10;
                    carry = value / 10;
                }
                while (carry > 0)
                {
                    digits[length++] = carry % 10;
                    carry /= 10;
                }
            }
            char[] text = new char[length];
            for (int i = 0; i < length; i++)
            {
                text[i] = (char)('0' + digits[length - 1 - i]);
            }
            return "2.25." + new string(text);
        }
    }
}
