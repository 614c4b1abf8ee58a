/*
 * Attaches the base line-item plugins to the wrapper first, then a BirthDayValuePlugin, which is
 * created here but not kept.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories {
  public class BirthDayPluginFactory : BaseLineItemPluginFactory {
    public override void AttachPlugins(IWrapper wrapper) {
      base.AttachPlugins( wrapper );
      new BirthDayValuePlugin( wrapper );
    } // AttachPlugins
  }
}
