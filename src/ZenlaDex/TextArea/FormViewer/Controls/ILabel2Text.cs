namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// Interface used by controls wich have a second display label.
    /// </summary>
    public interface ILabel2Text
    {
        /// <summary>
        /// Gets or Sets the Second label of the control.
        /// </summary>
        string Label2Text { get; set; }
    }
}
