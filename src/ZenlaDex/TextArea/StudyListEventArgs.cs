/*
 * Event data carrying one study list item, set in the constructor and exposed read-only.
 */
using System;
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.TextArea
{
	public class StudyListEventArgs : EventArgs
	{
		private readonly StudyListItem studyListItem;

		public StudyListEventArgs(StudyListItem item)
		{
			studyListItem = item;
		}

		public StudyListItem StudyListItem
		{
			get
			{
				return studyListItem;
			}
		}
	}
}
