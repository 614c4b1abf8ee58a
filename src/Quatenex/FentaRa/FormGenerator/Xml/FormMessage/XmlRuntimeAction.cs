/*
 * Maps the required qforms:action element, resolved through the form message namespace manager,
 * onto a typed ActionTypeEnum property. Reading converts the element's text through a fixed table
 * of eleven lowercase words, and writing converts back through the mirror table. Unknown text
 * reads as Uninitialized. Writing Uninitialized, or any unlisted value, stores "none", so that
 * value reads back as None rather than Uninitialized.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public class XmlRuntimeAction : XmlRequiredNodeToPropertyMapper
	{
		/// <summary>
		/// Hands the tag name, the previous node and the shared namespace manager instance to the
		/// base mapper, which supplies the MappedNode used below.
		/// </summary>
		internal XmlRuntimeAction(XmlNode parentNode, XmlBaseNode previousNode)
			: base(parentNode, "qforms:action", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
		}

		#region Public Properties

		internal ActionTypeEnum Value
		{
			get
			{				
				return ConvertStringToActionType(MappedNode.InnerText);
			}
			set
			{
				MappedNode.InnerText = ConvertActionTypeToString(value);
			}
		}
		
		#endregion

		#region Private Helper Method

		private ActionTypeEnum ConvertStringToActionType(string stringValue)
		{
			// Matching is exact and case-sensitive, so "Save" or " save" falls through to
			// Uninitialized.
			switch (stringValue)
			{
					case "none":
						return ActionTypeEnum.None;
					case "get":
						return ActionTypeEnum.Get;
					case "save":
						return ActionTypeEnum.Save;
					case "delete":
						return ActionTypeEnum.Delete;
					case "validate":
						return ActionTypeEnum.Validate;
					case "unvalidate":
						return ActionTypeEnum.Unvalidate;
					case "import":
						return ActionTypeEnum.Import;
					case "export":
						return ActionTypeEnum.Export;
					case "refresh":
						return ActionTypeEnum.Refresh;
					case "create":
						return ActionTypeEnum.Create;
					case "error":
						return ActionTypeEnum.Error;
					default:
						return ActionTypeEnum.Uninitialized;
			}
		}

		private string ConvertActionTypeToString(ActionTypeEnum actionType)
		{
			switch (actionType)
			{
					case ActionTypeEnum.None:
						return "none";
					case ActionTypeEnum.Get:
						return "get";
					case ActionTypeEnum.Save:
						return "save";
					case ActionTypeEnum.Delete:
						return "delete";
					case ActionTypeEnum.Validate:
						return "validate";
					case ActionTypeEnum.Unvalidate:
						return "unvalidate";
					case ActionTypeEnum.Import:
						return "import";
					case ActionTypeEnum.Export:
						return "export";
					case ActionTypeEnum.Refresh:
						return "refresh";
					case ActionTypeEnum.Create:
						return "create";
					case ActionTypeEnum.Error:
						return "error";
					// Reached by Uninitialized and by any value outside the eleven listed, all
					// written as "none".
					default:
						return "none";
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Left empty because this mapper keeps no child node mappers, only the element's text.
		/// </summary>
		protected internal override void RemapChildNodes()
		{
		}

		#endregion

	}
}
