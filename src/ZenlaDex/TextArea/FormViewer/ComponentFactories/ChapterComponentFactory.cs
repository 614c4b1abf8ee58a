/*
 * Supplies the parts of a chapter element for the configurable GUI: a RowLM layout manager over
 * the wrapper, a member handler from MemberHandlerFactory, an EmptyControl as its control and a
 * ColumnControlFactory for plugins. Each call returns a new object and ignores context.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;
using ZenlaDex.TextArea.FormViewer.LayoutManager;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
    public class ChapterComponentFactory : IComponentFactory
    {
        #region IComponentFactory Members

        public AbstractLayoutManager CreateLayoutManager(IWrapper wrapper, object context)
        {
            return new RowLM(wrapper);
        }

        public IMemberHandler CreateMemberHandler(IWrapper wrapper, object context)
        {
            return MemberHandlerFactory.Create();
        }

        public Control CreateControl(IWrapper wrapper, object context)
        {
            return new EmptyControl();
        }

        public AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
        {
            return new ColumnControlFactory();
        }



        #endregion
    }
}
