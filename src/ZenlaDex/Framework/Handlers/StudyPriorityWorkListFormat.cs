using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows the priority code of a study (HIGH, MED, NORMAL, LOW) as its localized text.
	/// </summary>
	public class StudyPriorityWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			return Utilities.FormatData(Pacs.Framework.DataTypes.Priority, "study.study_priority_id", rawData as string);
		}
	}
}
