#region Using directives

using System;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CreateWorklists
{
	/// <summary>
	/// ToString returns the localized text, so a list control shows that text for the group.
	/// </summary>
	class WorklistComboBoxElement
	{
		readonly string description;
		readonly WorkListGroups worklistGroup;

		/// <summary>
		/// Gets the worklist group value.
		/// </summary>
		public WorkListGroups WorklistGroup
		{
			get { return worklistGroup; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="group">The worklist group value.</param>
		public WorklistComboBoxElement(WorkListGroups group)
		{
			worklistGroup = group;

			// The text is looked up once here, so a later language change does not reach an
			// existing element.
			switch (group)
			{
				case WorkListGroups.Standard:
					description = LR.GetString("LR_STANDARD_WORKLISTS");
					break;

				case WorkListGroups.Scheduled:
					description = LR.GetString("LR_SCHEDULED_WORKLISTS");
					break;

				case WorkListGroups.Personal:
					description = LR.GetString("LR_PERSONAL_WORKLISTS");
					break;

				case WorkListGroups.Signature:
					description = LR.GetString("LR_SIGNATURE_WORKLISTS");
					break;

				case WorkListGroups.LocalCache:
					description = LR.GetString("LR_LOCAL_CACHE_WORKLISTS");
					break;

				default:
					// Every group shown needs its own case here, or constructing its element
					// fails.
					throw new ApplicationException("WorklistComboBoxElement: Unknown worklist group " + group);
			}
		}


		/// <summary>
		/// Returns the localized description of the worklist group.
		/// </summary>
		/// <returns>Displayable text</returns>
		public override string ToString()
		{
			return description;
		}
	}
}
