/*
 * Styles a wrapped checkbox and keeps it from shrinking below its text. It sets a screen-specific
 * regular font at construction. Once Initialize has attached its handlers, each resize or text
 * change grows the box back to a minimum size measured from the text. Editable maps directly onto
 * the checkbox's Enabled state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin
{
    public class CheckBoxStylePlugin : AbstractPlugin
    {
        private CheckBox _wrappedCheckBox = null;
        private EventHandler _resizeHandler = null;
        private EventHandler _textChangedHandler = null;
        private Size _minimumSize;
        /// <summary>
        /// Read from the application configuration when the plugin is created, before the
        /// constructor body uses it to pick the font.
        /// </summary>
        int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        public CheckBoxStylePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            _wrappedCheckBox = (CheckBox)wrapper.WrappedControl;
            _wrappedCheckBox.Font = GuiFonts.NormalRegular(screenIndex);            
            _resizeHandler = new EventHandler(_wrappedCheckBox_Resize);
            _textChangedHandler = new EventHandler(_wrappedCheckBox_textChanged);
            // Default minimum that holds until the first text change replaces it with a measured
            // size.
            _minimumSize = new Size(20, 20);
        }

        public override void Initialize()
        {
            _wrappedCheckBox.Resize += _resizeHandler;
            _wrappedCheckBox.TextChanged += _textChangedHandler;
        }

        public override void  RemoveEventHandlers()
        {
            _wrappedCheckBox.Resize -= _resizeHandler;
            _wrappedCheckBox.TextChanged -= _textChangedHandler;
        }

        protected override void AddSupportedMembers()
        {
        }

        #region "Public Properties"

        public bool Editable
        {
            get { return _wrappedCheckBox.Enabled; }
            set { _wrappedCheckBox.Enabled = value; }
        }

        #endregion

        #region "Private Methods"

        void _wrappedCheckBox_Resize(object sender, EventArgs e)
        {
            CorrectSize();
        }

        void _wrappedCheckBox_textChanged(object sender, EventArgs e)
        {
            EstimateMinimumSize();
            CorrectSize();
        }

        void EstimateMinimumSize()
        {
            // Reading Handle creates the checkbox's window handle if it does not exist yet, and
            // the Graphics object is disposed right after measuring.
            using (Graphics g = Graphics.FromHwnd(_wrappedCheckBox.Handle))
            {
                _minimumSize = g.MeasureString(_wrappedCheckBox.Text, _wrappedCheckBox.Font).ToSize();
                // Adds 25 pixels of width to the text width; the height stays the measured text
                // height. Text measuring 80 by 17 gives a minimum of 105 by 17, which is below the
                // initial height of 20.
                _minimumSize.Width += 25;
            }
        }

        void CorrectSize()
        {
            // Only ever grows the control. A checkbox of 90 by 15 with a minimum of 105 by 17
            // becomes 105 by 17, while a larger one is left alone. Setting Width or Height raises
            // Resize again, which calls back into this method.
            if (_wrappedCheckBox.Width < _minimumSize.Width)
            {
                _wrappedCheckBox.Width = _minimumSize.Width;
            }

            if (_wrappedCheckBox.Height < _minimumSize.Height)
            {
                _wrappedCheckBox.Height = _minimumSize.Height;
            }
        }

        #endregion
    }
}
