using System.Xml.Serialization;

namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
	/// <summary>
	/// What is being dragged, handed to the drag-and-drop callbacks; serializable so it can travel
	/// as the drag data.
	/// </summary>
	public class DragDropInfo
	{
		private DragDropType _dragDropType;

		[XmlAttribute("type")]
		public DragDropType DragDropType
		{
			get { return _dragDropType; }
			set { _dragDropType = value; }
		}
	}
}
