using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// IAttachmentViewer
	/// </summary>
	public interface IAttachmentViewer
	{
        /// <summary>
        /// Can display data of the given format?
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
	    bool CanDisplay(AttachmentFormat format);

        /// <summary>
        /// Update the display with the given data
        /// </summary>
        /// <param name="attSet"></param>
        void UpdateDisplay(AttachmentSet attSet);

	    /// <summary>
	    /// Gets the minimal height.
	    /// </summary>
	    /// <returns></returns>
	    int GetMinimumHeight();

	    /// <summary>
	    /// Gets the preferred height.
	    /// </summary>
	    /// <returns></returns>
	    int GetPreferedHeight();

		/// <summary>
		/// Raised when the viewer needs a different height for its content.
		/// </summary>
		event ResizeRequestEventHandler ResizeRequest;

		/// <summary>
        /// Prepares the selection.
        /// </summary>
		void PrepareSelection();
    }
}
