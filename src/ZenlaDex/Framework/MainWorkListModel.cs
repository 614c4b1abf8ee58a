/*
 * Holds one process-wide work list model, set through Create. Instance throws
 * InvalidOperationException until Create has been given a non-null model.
 */
using System;

namespace ZenlaDex.Framework
{
	public class MainWorkListModel
	{
		private static IWorkListModel instance;

		public static IWorkListModel Instance
		{
			get
			{
				if (!(instance is IWorkListModel))
				{
					throw new InvalidOperationException("The instance has not been initiated to a WorkListModel");
				}
				return instance;
			}
		}

		public static IWorkListModel Create(IWorkListModel workListModel)
		{
			instance = workListModel;
			return instance;
		}
	}
}
