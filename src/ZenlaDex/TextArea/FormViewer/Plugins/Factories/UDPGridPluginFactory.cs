/*
 * Attaches the base line-item plugins to the wrapper, then a UDPGridValuePlugin built on that same
 * wrapper, whose instance is not kept here.
 */
namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
	/// <summary>
	/// Summary description for UDPGridPluginFactory.
	/// </summary>
	public class UDPGridPluginFactory : BaseLineItemPluginFactory
	{
		#region PluginFactory Members

		public override void AttachPlugins( Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper )
		{
			base.AttachPlugins( wrapper );
			new ValuePlugin.UDPGridValuePlugin( wrapper );

		}
		#endregion
	}
}
