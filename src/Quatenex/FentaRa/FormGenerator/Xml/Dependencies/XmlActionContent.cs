/*
 * Maps the optional "dependencies:content" element of an action, exposing its "value" attribute as
 * a string and its "type" attribute as a ContentType. The element is hidden whenever the owning
 * action's type is not Content.
 */
using System;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	public class XmlActionContent : XmlOptionalNodeToPropertyMapper
	{
		private XmlAction _action;

		#region Construction

		internal XmlActionContent(XmlAction action, XmlNode parentNode, XmlBaseNode previousNode) 
		: base(parentNode, "dependencies:content", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
			_action = action;
					
			// Makes sure the value attribute exists as an empty string, so Value reads "" rather
			// than null on a fresh element.
			if (this.Value == null)
			{
				this.Value = "";
			}
		}

		#endregion

		#region Properties

		public string Value
		{
			get { return this.GetAttribute("value"); }

			set { this.SetAttribute("value", value); }
		}

		public ContentType Type 
		{ 
			get { return ConvertStringToContentType(this.GetAttribute("type")); }
			set { this.SetAttribute("type", ConvertContentTypeToString(value)); }
		}

		#endregion
		
		#region Overrides of XmlOptionalNodeToPropertyMapper
		
		protected internal override void RemapChildNodes()
		{}	

		protected override bool HideMappedNode()
		{
			return _action.Type != ActionType.Content;
		}

		#endregion

		#region Privates

		private ContentType ConvertStringToContentType(string stringValue)
		{
			// Only these two exact lowercase strings map to real values; a missing attribute or
			// any other text reads as Uninitialized.
			switch (stringValue)
			{
				case "fixed-value" :
					return ContentType.FixedValue;

				case "control-value" :
					return ContentType.ControlValue;
				
				//just in case
				default :
					return ContentType.Uninitialized;
			}
		}

		private string ConvertContentTypeToString(ContentType contentType)
		{
			// Uninitialized writes an empty type attribute, which reads back as Uninitialized
			// again.
			switch (contentType)
			{
				case ContentType.FixedValue :
					return "fixed-value";

				case ContentType.ControlValue :
					return "control-value";
				
				//just in case
				default :
					return "";
			}
		}

		new internal void AdaptMappedNodeVisibility()
		{
			base.AdaptMappedNodeVisibility();
		}

		#endregion
	}
}
