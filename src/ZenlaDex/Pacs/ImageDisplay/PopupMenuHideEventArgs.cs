using System;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// EventArgs of the snapshot pop-up menu's hide event: whether the menu's pause timer is reset.
	/// </summary>
	public class PopupMenuHideEventArgs : EventArgs
	{
		private readonly bool resetPauseTimer;

		public PopupMenuHideEventArgs(bool resetPauseTimer)
		{
			this.resetPauseTimer = resetPauseTimer;
		}

		public bool ResetPauseTimer
		{
			get { return resetPauseTimer; }
		}
	}
}
