/*
 * Component factory for the birthday form element: its two overrides of the base factory return a
 * new BirthDayPluginFactory and a new BirthdayControl on each call, without using the wrapper or
 * context arguments.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories {
  /// <summary>
  /// Summary description for BirthDayComponentFactory.
  /// </summary>
  public class BirthDayComponentFactory : BaseControlComponentFactory {												                 
    public override AbstractPluginFactory CreatePluginFactory( IWrapper wrapper, object context ) { 
      return new BirthDayPluginFactory();
    } // CreatePluginFactory

    public override Control CreateControl( IWrapper wrapper, object context ) {
      return  new BirthdayControl();
    }
  }
}
