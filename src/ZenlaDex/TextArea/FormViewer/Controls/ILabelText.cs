namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// Interface for controls that show a first display label.
    /// </summary>
    public interface ILabelText
    {
        /// <summary>
        /// Gets or sets the first label of the control.
        /// </summary>
        string LabelText { get; set; }
    }
}
