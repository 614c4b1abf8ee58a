/*
 * Component factory for the UDP grid element, built like the birthday factory: its overrides
 * return a new UDPGridPluginFactory and a new UDPGrid control on each call, without using the
 * wrapper or context.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories {
  /// <summary>
  /// Summary description for UDPGridComponentFactory.
  /// </summary>
  public class UDPGridComponentFactory : BaseControlComponentFactory {
    public override AbstractPluginFactory CreatePluginFactory( IWrapper wrapper, object context ) { 
      return new UDPGridPluginFactory();
    } // CreatePluginFactory

    public override Control CreateControl( IWrapper wrapper, object context ) {
      return new UDPGrid();
    }
  }
}
