using System.Drawing;
using System.Windows.Forms;
using System;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Source is typed as Object, so handlers must cast it to reach the button.
    /// </summary>
    public delegate void FeatureClickEventHandler(Object source, FeatureClickEventArgs eventArgs);
    /// <summary>
    /// Carries the new text, so a listener need not read TooltipText again.
    /// </summary>
    public delegate void TooltipChangedHandler(IButton source, string tooltip);

    /// <summary>
    /// Represents a toolbar button.
    /// </summary>
    public interface IButton
    {
        event FeatureClickEventHandler FeatureClick;
        event TooltipChangedHandler TooltipChanged;

        /// <summary>
        /// Get/set the current feature (ie. button state).
        /// </summary>
        FeatureState CurrentFeature { set; }

        /// <summary>
        /// Gets the current feature identifier.
        /// </summary>
        int FeatureID { get; }

        /// <summary>
        /// Gets the current tooltip text.
        /// </summary>
        string TooltipText { get; }

        /// <summary>
        /// Get/set the size of the button.
        /// </summary>
        Size ButtonSize { get; set; }

        /// <summary>
        /// Get/set the location of the button object.
        /// </summary>
        Point ButtonLocation { get; set; }

        /// <summary>
        /// Get a reference to the button control.
        /// </summary>
        Button Button { get; }
    }
}
