using System.Xml;
using Quatenex.FentaRa.Data.Model.Interfaces;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	/// <summary>
	/// Base of the sections of a form message. A section wraps its element of the message, and
	/// puts it back under the message root when content is added while it is detached.
	/// </summary>
	public abstract class XmlFormMessageBodyPart : XmlBaseNode, IMessageBodyPart
	{
		private XmlFormMessage _formMessage;

		/// <summary>
		/// loadSchema is accepted for the callers' sake; no schema is loaded.
		/// </summary>
		protected XmlFormMessageBodyPart(XmlFormMessage formMessage, XmlNode xmlNode, bool loadSchema) : base(xmlNode)
		{
			_formMessage = formMessage;
			MappedDocument.CurrentlyAttachedNode = xmlNode;
		}

		public XmlFormMessage FormMessage
		{
			get { return _formMessage; }
		}

		protected override void Initialize()
		{
		}

		protected internal override void RemapChildNodes()
		{
		}

		internal override XmlNode GetNodeToInsert()
		{
			return MappedNode;
		}

		internal override void InitializeAfterMappedNodeCreation(XmlNode parentNode, string nodeTag, XmlNamespaceManager xmlNamespaceManager)
		{
		}

		/// <summary>
		/// A section is always shown: a detached section element is attached to the message again.
		/// </summary>
		internal void AdaptMappedNodeVisibility()
		{
			if (MappedNode.ParentNode == null && _formMessage != null && _formMessage.MappedNode != MappedNode)
			{
				_formMessage.MappedNode.AppendChild(MappedNode);
			}
		}

		/// <summary>
		/// Called before a child of the section changes, so that the change lands in the message.
		/// </summary>
		protected void EnsureMapping(XmlBaseNode childNode)
		{
			AdaptMappedNodeVisibility();
		}
	}
}
