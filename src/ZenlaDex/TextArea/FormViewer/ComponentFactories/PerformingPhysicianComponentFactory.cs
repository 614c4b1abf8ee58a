/*
 * Builds the performing-physician drop-down for a form control. It reads a name encoding from the
 * control's VALUERETRIEVALPATH XML property, picks the matching favourites list from the
 * application configuration, and passes that list to a new PerformingPhysicianControl.
 * CreatePluginFactory supplies a DropDownValuePluginFactory for the same control type.
 */
using System.Xml;
using System.Windows.Forms;
using System.Collections;

using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using ZenlaDex.TextArea.FormViewer.Controls;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	/// <summary>
	/// Component factory class for the performing physician drop down; the favourites depend on the configured name script
	/// </summary>
	public class PerformingPhysicianComponentFactory : BaseControlComponentFactory
	{
		#region public methods

		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new DropDownValuePluginFactory();
		}

		override public Control CreateControl(IWrapper wrapper, object context)
		{
            ArrayList performingPhysicianFavourites = new ArrayList();
			// Used when no VALUERETRIEVALPATH property or no "type" entry is found, which sends
			// the choice on to the preferred name script.
			string encoding = "SingleByte";

			//Get the encoding
			foreach (IControlProperty property in wrapper.ControlDefinition.ControlProperties)
			{
				if (property.Name == "VALUERETRIEVALPATH")
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml((string) property.Value);
					// The property value must be well-formed XML. LoadXml throws on anything else,
					// and a missing properties node keeps the default encoding.
					XmlNode node = doc.SelectSingleNode("modelDataPath/properties");
					if (node == null) 
					{
						break;
					}

					for (int count = 0; count < node.ChildNodes.Count; count ++)
					{
						// Each child's name attribute is compared, and the first one named "type"
						// supplies the encoding through its inner text.
						string name = node.ChildNodes[count].Attributes["name"].Value;
						string value = node.ChildNodes[count].InnerText;
						if (name == "type")
						{
							encoding = value;
							break;
						}
					}
					// Only the first VALUERETRIEVALPATH property is examined, even if its XML held
					// no "type" entry.
					break;
				}
			}

			//return control
			switch (encoding)
			{
				case "Ideographic":
					performingPhysicianFavourites = Pacs.Framework.ApplicationConfiguration.Current.PerformingPhysicianNameIdeographicFavourites;
					break;
				case "Phonetic":
					performingPhysicianFavourites = Pacs.Framework.ApplicationConfiguration.Current.PerformingPhysicianNamePhoneticFavourites;
					break;
				case "SingleByte":
				// Any unrecognised encoding text lands here too, so the favourites then depend on
				// the configured preferred person name script.
				default:
					switch (Pacs.Framework.ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript)
					{
						case TextAreaGuiConfiguration.PersonNameScripts.SingleByte :
							performingPhysicianFavourites = Pacs.Framework.ApplicationConfiguration.Current.PerformingPhysicianNameSingleByteFavourites;
							break;
						case TextAreaGuiConfiguration.PersonNameScripts.Ideographic :
						// Ideographic and any other script use the general favourites list, not
						// the ideographic-specific one used for the "Ideographic" encoding.
						default:
							performingPhysicianFavourites = Pacs.Framework.ApplicationConfiguration.Current.PerformingPhysicianNameFavourites;
							break;
					}
					break;
			}
			// The encoding text is appended verbatim, e.g. "Phonetic" gives
			// "PerformingPhysicianControlPhonetic".
			return new PerformingPhysicianControl(performingPhysicianFavourites) { Name = "PerformingPhysicianControl" + encoding };
		}
		#endregion
	}
}
