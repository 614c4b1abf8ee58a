/*
 * Hosts a report edit control beside a collapsible standard-text side panel and keeps that panel's
 * layout in user preferences. The outer split container puts the report editor in its left panel;
 * its fixed right panel holds an inner split container with a 20-pixel vertical toggle button and
 * the standard-text control. Callers assign both controls and then call ShowStandardTexts or
 * HideStandardTexts, which do nothing until a standard-text control has been assigned.
 * ExpandCollapse applies the inner panel's collapsed state to the splitter, the button, the label
 * and the control, and saves that state and the splitter distance. Each method catches its own
 * exceptions, mostly logging them, so callers never see a failure.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.StandardText
{
    public partial class ReportStandardTextContainer : UserControl
    {
        private readonly static ILog Log =
            LogManager.GetLogger(typeof (ReportStandardTextContainer));

        /// <summary>
        /// Set only by AssignStandardTextControl; ShowStandardTexts, HideStandardTexts and the
        /// splitter handler return early while it is false.
        /// </summary>
        public bool IsStandardTextAssigned { get; set; }

        /// <summary>
        /// Set true by ShowStandardTexts and cleared by HideStandardTexts and
        /// AssignStandardTextControl; ExpandCollapse saves the collapsed state, and the splitter
        /// handler saves the distance, only while it is true.
        /// </summary>
        public bool IsShown { get; set; }

        /// <summary>
        /// Gates saving the splitter distance; it is cleared around programmatic splitter changes
        /// so that those positions are not stored as the user's choice.
        /// </summary>
        public bool PersistWidth { get; set; }

        public StandardTextControl sdTextControl { get; private set; }

        public ReportStandardTextContainer()
        {
            try
            {
                InitializeComponent();
                IsStandardTextAssigned = false;
                IsShown = false;
                PersistWidth = false;
                // The control starts with the side panel collapsed, so only the report editor
                // shows until ShowStandardTexts runs.
                HidePanel2();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void HidePanel2()
        {
            try
            {
                // The minimum size drops to 0 before collapsing; ExpandCollapse later raises it to
                // 25 or 100.
                reportingSplitContainer.Panel2MinSize = 0;
                reportingSplitContainer.Panel2Collapsed = true;
                reportingSplitContainer.IsSplitterFixed = true;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public void AssignReportEditControl(WordReportEditControl wordReportEditControl)
        {
            try
            {
                // The editor fills the left panel; nothing removes an earlier editor, so a second
                // call adds another control.
                wordReportEditControl.Dock = DockStyle.Fill;
                reportingSplitContainer.Panel1.Controls.Add(wordReportEditControl);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public void ShowStandardTexts()
        {
            try
            {
                if (!IsStandardTextAssigned)
                {
                    return;
                }

                // The outer panel is uncollapsed first; the inner panel's state is then restored
                // from preferences and is false (expanded) when none is stored.
                reportingSplitContainer.Panel2Collapsed = false;
                standardTextContainer.Panel2Collapsed = false;
                standardTextContainer.Panel2Collapsed = GetStandardTextPanelCollapsed();
                // IsShown is still false here, so ExpandCollapse does not write the restored state
                // back; PersistWidth turns on only after the splitter is positioned.
                ExpandCollapse();
                IsShown = true;
                PersistWidth = true;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public void HideStandardTexts()
        {
            try
            {
                if (!IsStandardTextAssigned)
                {
                    return;
                }

                IsShown = false;
                PersistWidth = false;
                HidePanel2();

                if (sdTextControl != null)
                {
                    // Hides the control and then calls its StandardTextControlVisibleChanged
                    // directly with null arguments.
                    sdTextControl.Visible = false;
                    sdTextControl.StandardTextControlVisibleChanged(null, null);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public void AssignStandardTextControl(StandardTextControl sdTextControl)
        {
            try
            {
                // The control is docked into the inner right panel but stays hidden;
                // ShowStandardTexts must be called to display it.
                this.sdTextControl = sdTextControl;
                this.sdTextControl.Dock = DockStyle.Fill;
                standardTextContainer.Panel2.Controls.Add(this.sdTextControl);
                HidePanel2();
                IsStandardTextAssigned = true;
                IsShown = false;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// The stored value is the outer splitter distance, meaning the report editor's width. A
        /// missing preference gives 600, and non-integer text also gives 600 after the parse error
        /// is logged.
        /// </summary>
        private static int GetStandardTextWidth()
        {
            try
            {
                XmlElement xmlElement = UserPreferences.Get(
                    "zenlaDex-PreferencesImpaxTextAreaSticky",
                    "StandardTextWidth",
                    false);

                if (xmlElement != null)
                {
                    return int.Parse(xmlElement.InnerText);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return 600;
        }

        private static void SetStandardTextWidth(int width)
        {
            try
            {
                UserPreferences.Set(
                    "zenlaDex-PreferencesImpaxTextAreaSticky",
                    "StandardTextWidth",
                    width.ToString(),
                    false);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// The StandardTextPinned key holds the inner panel's collapsed flag as bool text. A
        /// missing or unparsable value yields false (expanded), and the parse failure is not
        /// logged.
        /// </summary>
        private static bool GetStandardTextPanelCollapsed()
        {
            try
            {
                XmlElement xmlElement = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                            "StandardTextPinned", false);

                if (xmlElement != null)
                {
                    try
                    {
                        return bool.Parse(xmlElement.InnerText);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return false;
        }

        private static void SetStandardTextPanelCollapsed(bool collapsed)
        {
            try
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                    "StandardTextPinned", collapsed.ToString(), false);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void reportingSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                if (!IsStandardTextAssigned)
                {
                    return;
                }

                if (!IsShown)
                {
                    return;
                }

                // Saving only while the inner panel is expanded keeps a collapsed-strip distance
                // such as 1253 from replacing the saved width.
                if ((standardTextContainer.Panel2Collapsed == false) && (PersistWidth))
                {
                    SetStandardTextWidth(reportingSplitContainer.SplitterDistance);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void expandStandardTextPanel_Click(object sender, EventArgs e)
        {
            try
            {
                // PersistWidth is off during the toggle so that any splitter move caused by
                // ExpandCollapse is not saved; it is re-enabled afterwards.
                PersistWidth = false;
                standardTextContainer.Panel2Collapsed = !standardTextContainer.Panel2Collapsed;
                ExpandCollapse();
                PersistWidth = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void ExpandCollapse()
        {
            try
            {
                // Setting panel2 size to the minimum value before changing the
                // splitter distance keeps the report edit control from flashing
                // when it is expanded via the "expand" button.

                try
                {
                    reportingSplitContainer.Panel2.Size = new System.Drawing.Size(0, 0);
                    // When collapsed, the right panel needs only 25 pixels for the toggle strip;
                    // when expanded, it keeps at least 100.
                    reportingSplitContainer.Panel2MinSize = standardTextContainer.Panel2Collapsed ? 25 : 100;
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }

                if (IsShown)
                {
                    // The state is saved only after a user toggle, because during
                    // ShowStandardTexts IsShown is still false.
                    SetStandardTextPanelCollapsed(standardTextContainer.Panel2Collapsed);
                }

                // The user cannot drag the splitter while only the toggle strip is showing.
                reportingSplitContainer.IsSplitterFixed = standardTextContainer.Panel2Collapsed;

                // The button's checked state mirrors the collapsed flag.
                expandStandardTextPanel.Checked = standardTextContainer.Panel2Collapsed;

                // For example, at width 1280 the collapsed distance is 1280 - 25 - 2 = 1253, which
                // leaves 25 pixels on the right; expanded uses the saved distance or 600.
                reportingSplitContainer.SplitterDistance = standardTextContainer.Panel2Collapsed
                                                               ? reportingSplitContainer.Width -
                                                                 reportingSplitContainer.Panel2MinSize -
                                                                 reportingSplitContainer.SplitterWidth
                                                               : GetStandardTextWidth();
                // The localized label offers the opposite action to the current state.
                expandStandardTextPanel.VerticalText = standardTextContainer.Panel2Collapsed
                                                           ? LR.GetString("LR_SHOW_STANDARD_TEXTS")
                                                           : LR.GetString("LR_HIDE_STANDARD_TEXTS");

                // The control's visibility follows the collapsed flag, and each branch calls the
                // control's visibility-change method directly.
                if (standardTextContainer.Panel2Collapsed)
                {
                    if (sdTextControl != null)
                    {
                        sdTextControl.Visible = false;
                        sdTextControl.StandardTextControlVisibleChanged(null, null);
                    }
                }
                else
                {
                    if (sdTextControl != null)
                    {
                        sdTextControl.Visible = true;
                        sdTextControl.StandardTextControlVisibleChanged(null, null);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
