/*
 * Immutable event data that pairs a study list item with the grid view action taken on it. It also
 * carries a flag saying whether a study lock was just engaged.
 */
using System;
using ZenlaDex.DataGrid;
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.TextArea
{
	public class ExamListActionEventArgs : EventArgs
	{
		private readonly StudyListItem studyListItem;
		private readonly WrappedDataGridButtonClickedEventArgs.ViewAction viewAction;
		private readonly bool studyLockJustEngaged;

		/// <summary>
		/// lockEngaged defaults to false, so callers that pass only the item and the action report
		/// that no lock was newly engaged.
		/// </summary>
		public ExamListActionEventArgs(StudyListItem item, WrappedDataGridButtonClickedEventArgs.ViewAction action, bool lockEngaged = false)
		{
			studyListItem = item;
			viewAction = action;
			studyLockJustEngaged = lockEngaged;
		}

		public StudyListItem Item
		{
			get
			{
				return studyListItem;
			}
		}

		public WrappedDataGridButtonClickedEventArgs.ViewAction ViewAction
		{
			get
			{
				return viewAction;
			}
		}

		public bool StudyLockJustEngaged
		{
			get
			{
				return studyLockJustEngaged;
			}
		}
	}
}
