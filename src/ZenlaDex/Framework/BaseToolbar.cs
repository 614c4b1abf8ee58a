namespace ZenlaDex.Framework
{
	/// <summary>
	/// Base class of the toolbars: a component view placed by its container layout.
	/// </summary>
	public class BaseToolbar : BaseComponentView
	{
		public BaseToolbar()
		{
		}
	}
}
