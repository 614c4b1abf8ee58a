/*
 * Carries a fixed TopMost flag but passes ShowTextArea, the same name ShowTextAreaEventArgs uses,
 * to the base class.
 */
namespace ZenlaDex.Framework
{
	public class TopMostTextAreaEventArgs : ApplicationEventArgs
	{
		public bool TopMost { get; private set; }


		#region constructor

		public TopMostTextAreaEventArgs(bool topMost)
			: base("ShowTextArea")
		{
			TopMost = topMost;
		}

		#endregion
	}
}
