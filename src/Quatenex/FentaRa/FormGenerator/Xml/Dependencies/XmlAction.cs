/*
 * Maps the action element of a dependency: the type attribute is converted to and from ActionType
 * by two switches, and a content child is built on the mapped node. The content's visibility is
 * adapted when the action is built and each time Type is set, so it follows the current type.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// The "dependencies:action" element of a dependency: what happens to the targets. Only a
	/// content action keeps its content element.
	/// </summary>
	public class XmlAction : XmlRequiredNodeToPropertyMapper
	{
		private XmlActionContent _content;

		internal XmlAction(XmlNode parentNode, XmlBaseNode previousNode)
			: base(parentNode, "dependencies:action", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
			_content = new XmlActionContent(this, MappedNode, null);
			_content.AdaptMappedNodeVisibility();
		}

		public ActionType Type
		{
			get { return ConvertStringToActionType(GetAttribute("type")); }
			set
			{
				SetAttribute("type", ConvertActionTypeToString(value));
				// The null check covers a set made before the constructor has created the content.
				if (_content != null)
				{
					_content.AdaptMappedNodeVisibility();
				}
			}
		}

		public XmlActionContent Content
		{
			get { return _content; }
		}

		protected internal override void RemapChildNodes()
		{
			_content.MapChildNode(MappedNode, null);
		}

		private ActionType ConvertStringToActionType(string stringValue)
		{
			switch (stringValue)
			{
				case "content":
					return ActionType.Content;
				case "value":
					return ActionType.Value;
				case "property":
					return ActionType.Property;
				default:
					// A missing or unknown attribute value reads as Uninitialized, and
					// Uninitialized writes back as an empty string.
					return ActionType.Uninitialized;
			}
		}

		private string ConvertActionTypeToString(ActionType actionType)
		{
			switch (actionType)
			{
				case ActionType.Content:
					return "content";
				case ActionType.Value:
					return "value";
				case ActionType.Property:
					return "property";
				default:
					return "";
			}
		}
	}
}
