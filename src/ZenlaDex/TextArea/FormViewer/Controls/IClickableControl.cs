using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// Enum with all possible interaction modes.
    /// </summary>
    public enum ControlInteractionModes
    {
        /// <summary>
        /// NormalMode is zero, so a control whose mode was never set starts in normal mode.
        /// </summary>
        NormalMode = 0,
        EditMode = 1
    }

    /// <summary>
    /// Implementation of this interface is required by controls wich are intent to be displayed in formviewer.
    /// </summary>
    public interface IClickableControl
    {
        /// <summary>
        /// An array with child controls which should handle mouse down event.
        /// For example, the mouse down event for the Rtf Box control should be handled by the group box control which contains rtf box. 
        /// </summary>
        Control[] ClickableChildControls
        {
            // Mouse-down events on these children go to the implementing control, so clicks on an
            // inner box still select the outer control.
            get;
        }

        /// <summary>
        /// Informs if the control supports the specified interaction mode.
        /// </summary>
        /// <param name="mode">The interaction mode which can be supported by the control. </param>
        /// <returns>True if the mode is supported.</returns>
        bool SupportsInteractionMode(ControlInteractionModes mode);

        /// <summary>
        /// Gets or sets that the current control should be in edit mode.
        /// </summary>
        ControlInteractionModes InteractionMode
        {
            // Set only modes for which SupportsInteractionMode returns true.
            get;
            set;
        }
    }

    /// <summary>
    /// Implementation of this interface is required by controls wich are intent to be highlighted.
    /// </summary>
    public interface IHighlightable
    {
        /// <summary>
        /// Gets or sets that the current control should be highlighted or not.
        /// </summary>
        bool Highlight
        {
            get;
            set;
        }
    }
}
