/*
 * Read-only event data that pairs a PacsStudy with the grid view action chosen for it. Both values
 * are fixed in the constructor.
 */
using System;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class StudyListEprActionEventArgs : EventArgs
    {
        private readonly PacsStudy study;
        private readonly WrappedDataGridButtonClickedEventArgs.ViewAction viewAction;

        /// <summary>
        /// Either argument is stored as given, with no null check.
        /// </summary>
        public StudyListEprActionEventArgs(PacsStudy study, WrappedDataGridButtonClickedEventArgs.ViewAction action)
        {
            this.study = study;
            viewAction = action;
        }

        public PacsStudy Study { get { return study; } }

        public WrappedDataGridButtonClickedEventArgs.ViewAction ViewAction { get { return viewAction; } }
    }
}
