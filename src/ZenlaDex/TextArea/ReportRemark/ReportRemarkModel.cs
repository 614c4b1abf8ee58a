/*
 * Holds a report remark in three parts: the text shown, a saved copy to roll back to, and a
 * pending addition typed by the user. Setting Remark normalizes line breaks and also refreshes the
 * saved copy. AddNewRemarkToRemark prepends the pending text under a header, and
 * RestorePreviousRemark drops unsaved changes by copying the saved copy back. Remark's setter and
 * both internal methods raise OnModelChanged(false), while the PreviousRemark and NewRemark
 * setters do not. Read-only is derived from the shared embedded reporting context's current state.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    public class ReportRemarkModel : BaseTaModel
    {
        private string remark;
        private string previousRemark;
        private string newRemark;
        private readonly string userName;

        public ReportRemarkModel(string userName)
        {
            this.userName = userName;
        }

        public string Remark
        {
            get { return remark; }
            set
            {
                if(value != null)
                {
                    // Collapsing "\r\n" to "\n" first keeps "\r" from doubling, so "a\r\nb\nc"
                    // ends up with exactly one Environment.NewLine between a, b and c.
                    remark = value.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                    previousRemark = remark;
                }
                else
                {
                    // A null remark leaves previousRemark unchanged.
                    remark = value;
                }
                this.OnModelChanged(false);
            }
        }

        public string PreviousRemark
        {
            get { return previousRemark; }            
            set { previousRemark = value; }
        }

        public bool HasRemark()
        {
            return !String.IsNullOrEmpty(remark);
        }

        public bool RemarkMandatory { get; set; }

        public bool ReadOnly
        {
            get { return (EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState is ViewValidatedReportState || (EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState is ViewPriorState)); }
        }

        public string NewRemark
        {
            get { return newRemark; }
            set { newRemark = value; }
        }

        internal void AddNewRemarkToRemark()
        {
            if (Utilities.IsStringNullOrEmpty(newRemark)) return;
            var newRemarkDisplay = string.Concat(userName, " - ", DateTime.Now.ToString(), Environment.NewLine, newRemark);
            // For user u and pending text x, the remark becomes "u - <local time>", a line break,
            // x, a line break, then the old remark, so the newest entry comes first.
            remark = newRemarkDisplay + Environment.NewLine + remark;
            newRemark = "";
            this.OnModelChanged(false);
        }

        internal void RestorePreviousRemark()
        {
            remark = previousRemark;
            newRemark = "";
            this.OnModelChanged(false);
        }
    }
}
