using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// Should be implemented by controls which provide string input or output
    /// </summary>
    public interface IStringValueControl
    {
        /// <summary>
        /// Updates data of the control with the specified content.
        /// </summary>
        /// <param name="content">Content to update the data of the control.</param>
        void UpdateData(string content);

        /// <summary>
        /// Clears the control data.
        /// </summary>
        void ClearContent();

        /// <summary>
        /// Event that signals the change of data in the control.
        /// </summary>
        event EventHandler ValueChanged;

        /// <summary>
        /// Gets the data.
        /// </summary>
        string GetData();
    }
}
