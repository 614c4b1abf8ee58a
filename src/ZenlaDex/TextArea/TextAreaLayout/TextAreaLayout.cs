/*
 * Builds a small clickable layout diagram: a black 202x202 main panel holding five labelled
 * CustomPanels, one for each PanelComponents value. Callers position each child with
 * SizeAndPlaceComponent. A click on any child, or a call to Select, raises PanelClick with the
 * main panel as the sender. Subscribers therefore learn which layout was chosen, not which section
 * was clicked. The main panel is exposed so a host can place it on a form and toggle its Inverted
 * state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.TextAreaLayout;

namespace ZenlaDex.TextArea.TextAreaLayout
{
    public class TextAreaLayout
    {
        public enum PanelComponents
        {
            StudyList,
            Highlights,
            Study,
            Order,
            Report
        }
        public delegate void Click(object sender, EventArgs e);
        /// <summary>
        /// This is the backing delegate for PanelClick. The custom add and remove accessors just
        /// combine and remove handlers, and the field stays null until something subscribes.
        /// </summary>
        private Click panelClick = null;
        public event Click PanelClick
        {
            add { panelClick += value; }
            remove { panelClick -= value; }
        }

        private CustomPanel mainPanel;
        public CustomPanel MainPanel
        {
            get { return mainPanel; }
        }
        private CustomPanel studyListPanel;
        private CustomPanel highlightsPanel;
        private CustomPanel studyPanel;
        private CustomPanel orderPanel;
        private CustomPanel reportPanel;
        private string name = null;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Until this is called, every child keeps CustomPanel's default 10x10 size at location
        /// 0,0, so all five overlap. Locations are relative to mainPanel. A value outside the enum
        /// matches no case and changes nothing.
        /// </summary>
        public void SizeAndPlaceComponent(PanelComponents panel, Size size, Point location)
        {
            switch (panel)
            {
                case (PanelComponents.StudyList):
                    studyListPanel.Size = size;
                    studyListPanel.Location = location;
                    break;
                case (PanelComponents.Highlights):
                    highlightsPanel.Size = size;
                    highlightsPanel.Location = location;
                    break;
                case (PanelComponents.Study):
                    studyPanel.Size = size;
                    studyPanel.Location = location;
                    break;
                case (PanelComponents.Order):
                    orderPanel.Size = size;
                    orderPanel.Location = location;
                    break;
                case (PanelComponents.Report):
                    reportPanel.Size = size;
                    reportPanel.Location = location;
                    break;
            }
        }
        public TextAreaLayout()
        {
            studyListPanel = new CustomPanel();
            // Each child's label is a localised string looked up by key.
            studyListPanel.Text = LR.GetString("LR_STUDY_LIST");
            // All five children share one handler, so the event cannot tell them apart.
            studyListPanel.Click += new EventHandler(panel_Click);

            highlightsPanel = new CustomPanel();
            highlightsPanel.Text = LR.GetString("LR_HIGHLIGHTS");
            highlightsPanel.Click += new EventHandler(panel_Click);

            studyPanel = new CustomPanel();
            studyPanel.Text = LR.GetString("LR_STUDY");
            studyPanel.Click += new EventHandler(panel_Click);

            orderPanel = new CustomPanel();
            orderPanel.Text = LR.GetString("LR_ORDER");
            orderPanel.Click += new EventHandler(panel_Click);

            reportPanel = new CustomPanel();
            reportPanel.Text = LR.GetString("LR_REPORT");
            reportPanel.Click += new EventHandler(panel_Click);

            mainPanel = new CustomPanel();
            // The main panel has empty text, so only its black fill and border are drawn behind
            // the children.
            mainPanel.Text = "";
            mainPanel.BackColor = Color.Black;
            mainPanel.BorderStyle = BorderStyle.FixedSingle;
            mainPanel.Size = new Size(202, 202);
            // Adding the children to mainPanel.Controls is what lets mainPanel.Inverted pass down
            // to them.
            mainPanel.Controls.Add(studyListPanel);
            mainPanel.Controls.Add(highlightsPanel);
            mainPanel.Controls.Add(studyPanel);
            mainPanel.Controls.Add(orderPanel);
            mainPanel.Controls.Add(reportPanel);
        }
        public void Select()
        {
            // Select raises the event with null EventArgs, so handlers must not rely on e.
            panel_Click(this, null);
        }
        private void panel_Click(object sender, EventArgs e)
        {
            // The null check skips raising the event when there are no subscribers. The sender is
            // always replaced by mainPanel.
            if (panelClick != null)
                panelClick(mainPanel, e);
        }
    }
}
