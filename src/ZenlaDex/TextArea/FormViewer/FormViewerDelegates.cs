using System;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer
{
	/// <summary>
	/// Delegate of the event OnControlManipulatedEvent of the classFormViewer
	/// </summary>
	public delegate void FvControlManipulatedEventHandler(object sender, FvControlManipulatedEventArgs e, string formDefinitionXml);

	/// <summary>
	/// Delegate of the event OnMouseUpEvent of the classFormViewer
	/// </summary>
	public delegate void FvMouseUpEventHandler(object sender, MouseEventArgs e);
}
