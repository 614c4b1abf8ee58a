/*
 * Hands out one shared MemberHandler: the first Create call builds it and stores it in a static
 * field, and every later call returns that same instance.
 */
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	/// <summary>
	/// Summary description for MemberHandlerFactory.
	/// </summary>
	public sealed class MemberHandlerFactory
	{
		private static IMemberHandler _memberHandler;  
		
		private MemberHandlerFactory() {}

		public static IMemberHandler Create() 
		{
			if (_memberHandler == null) 
			{
				_memberHandler = new MemberHandler();
			}
			return _memberHandler;
		}
	}
}
