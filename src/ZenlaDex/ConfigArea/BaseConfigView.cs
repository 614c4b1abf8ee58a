namespace ZenlaDex.ConfigArea
{
    using System;
    using System.Windows.Forms;
    using Quatenex.FentaRa.UI.WinForms.CooperControls;
    using ZenlaDex.Framework;

    /// <summary>
    /// Base of the configuration area's views, filling their container: a navigator panel on the left,
    /// a splitter and a details panel filling the rest. The controllers place their navigator and details
    /// components in the two panels.
    /// </summary>
    public class BaseConfigView : BaseComponentView
    {
        /// <summary>
        /// The two containers a configuration view offers.
        /// </summary>
        public enum EConfigViewContainers
        {
            Navigator,
            Details
        }

        protected Panel navigatorPanel;
        protected CooperSplitter cooperSplitter;
        protected Panel detailsPanel;

        public BaseConfigView()
        {
            navigatorPanel = new Panel();
            cooperSplitter = new CooperSplitter();
            detailsPanel = new Panel();
            SuspendLayout();
            Dock = DockStyle.Fill;
            navigatorPanel.Dock = DockStyle.Left;
            navigatorPanel.Location = new System.Drawing.Point(0, 0);
            cooperSplitter.Dock = DockStyle.Left;
            detailsPanel.Dock = DockStyle.Fill;
            // Docked controls are laid out in reverse order of adding: the fill panel goes first.
            Controls.Add(detailsPanel);
            Controls.Add(cooperSplitter);
            Controls.Add(navigatorPanel);
            ResumeLayout(false);
        }

        /// <summary>
        /// The navigator's width, in pixels (the controllers' positions: 250, 300 by default), so a
        /// position read from a view of another width, or one not laid out yet, fits every view.
        /// </summary>
        public int SplitterPosition
        {
            get
            {
                return navigatorPanel.Width;
            }
            set
            {
                if (value > 0)
                {
                    navigatorPanel.Width = value;
                }
            }
        }

        /// <summary>
        /// Leaves only the details panel: the navigator and the splitter are hidden.
        /// </summary>
        public void HideNavPanel()
        {
            navigatorPanel.Visible = false;
            cooperSplitter.Visible = false;
        }

        public Control GetContainer(EConfigViewContainers container)
        {
            return container == EConfigViewContainers.Navigator ? navigatorPanel : detailsPanel;
        }
    }
}
