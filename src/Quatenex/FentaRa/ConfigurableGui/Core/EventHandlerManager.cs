using System;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Removes every handler of an event, one by one, through a remover for that event.
	/// </summary>
	public class EventHandlerManager
	{
		private EventHandlerManager()
		{
		}

		/// <summary>
		/// eventDelegate is the event's current delegate (null when it has no handler).
		/// </summary>
		public static void RemoveEventHandlers(Delegate eventDelegate, DelegateRemover remover)
		{
			if (eventDelegate == null)
			{
				return;
			}
			foreach (Delegate handler in eventDelegate.GetInvocationList())
			{
				remover(handler);
			}
		}
	}
}
