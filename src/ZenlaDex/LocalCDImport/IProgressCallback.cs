/*
 * Lets an import process drive a progress display: it sets the range, labels, increments, errors
 * and failed studies, signals begin, completion and end, and reads back the selected studies and
 * the IsAborting and IsAcknowledged flags.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.LocalCDImport
{
    public interface IProgressCallback
    {
        void Begin();

        void SetRange(int minimum, int maximum);

        void SetMaximum(int maximum);

        void SetStudyLabel(string text);

        void SetImageLabel(string text);

        void SetStatusLabel(string text);

        /// <summary>
        /// Show the error text
        /// </summary>
        void SetError(string text);

        void Increment(int val);

        void EnableButton(bool enable);

        void ImportComplete();

        void FailedStudy(string pid, string acc, int count);

        List<PacsStudy> SelectedItems
        {
            get;
        }

        bool IsAborting
        {
            get;
        }

        bool IsAcknowledged
        {
            get;
        }

        void End();
    }

}
