using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.StudyComments
{
    /// <summary>
    /// Dialog that holds the favourite (canned) study comments control; the control sets the
    /// dialog's OK and Cancel buttons and closes it.
    /// </summary>
    public class FavouriteStudyCommentsDialog : BaseFormView
    {
        public FavouriteStudyCommentsDialog()
        {
            Text = LR.GetString("LR_STUDY_COMMENTS");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 360);
        }

        /// <summary>
        /// The favourites control is placed on the dialog itself (it reaches the dialog as its Parent).
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            return this;
        }
    }
}
