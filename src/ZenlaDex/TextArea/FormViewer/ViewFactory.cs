/*
 * Translates between form XML and configurable-GUI view trees. Create builds an outer view holding
 * one chapter view per top-level control of the first area. Each chapter carries its INDEX and one
 * control definition for each child whose type has an entry in the control definition table.
 * CreatePatientInfoView does the same for the first chapter only, under a patient info outer view.
 * Property values are parsed to int, bool or string according to the property definition's type,
 * and values that cannot be parsed are logged and dropped. SerializeView goes the other way and
 * writes every property back as a string.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;
using log4net;
using ZenlaDex.TextArea.ViewConfiguration;
using ZenlaDex.TextArea.FormViewer;
using Quatenex.FentaRa.ConfigurableGui.View;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
using Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition;
using Quatenex.FentaRa.FormGenerator.Xml.ControlDefinition;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace ZenlaDex.TextArea.FormViewer
{
	/// <summary>
	/// Summary description for ViewFactory.
	/// </summary>
	public sealed class ViewFactory
	{
        /// <summary>
        /// Assembly-qualified type names passed to each View as its component factory.
        /// </summary>
        private const string _chapterComponentFactory = "ZenlaDex.TextArea.FormViewer.ComponentFactories.ChapterComponentFactory, impax-client-main";
        private const string _outerComponentFactory = "ZenlaDex.TextArea.FormViewer.ComponentFactories.OuterComponentFactory, impax-client-main";
        private const string _patientInfoOuterComponentFactory = "ZenlaDex.TextArea.FormViewer.ComponentFactories.PatientInfoOuterComponentFactory, impax-client-main";
		private static readonly ILog log = LogManager.GetLogger(typeof (ZenlaDex.TextArea.FormViewer.ViewFactory));
		
		// prevent out of the box instantiation
		private ViewFactory(){}
		
        #region Patient Info

        // patient info window
        public static IView CreatePatientInfoView(XmlFormDefinitionSection formDefinition, Hashtable controlDefinitions)
        {
            XmlAreaDefinition xmlArea = formDefinition.AreaDefinitions[0];

            IView view = CreatePatientInfoOuterView();

            // Only the first control of the first area is read as the chapter, and its own
            // properties, such as INDEX, are not used.
            XmlControl xmlChapter = xmlArea.Controls[0];
            foreach (XmlControl xmlControl in xmlChapter.ChildControls)
            {
                // A type missing from the table gives null from the Hashtable indexer, and
                // CreateControlDefinition then returns null, so that control is skipped.
                IControlDefinition cd = CreateControlDefinition(xmlControl, (XmlControlDefinition)controlDefinitions[xmlControl.Type]);

                if (cd != null)
                {
                    view.ControlDefinitions.Add(cd);
                }
            }      
            
            return view;
        }


        #endregion

		// form viewer
		public static IView Create(XmlFormDefinitionSection formDefinition, Hashtable controlDefinitions)
		{
			XmlAreaDefinition xmlArea = formDefinition.AreaDefinitions[0];

			// Each view gets a new Guid as its id; the empty string prefix turns it into text.
			IView view = new View("" + Guid.NewGuid(), "OuterControl", _outerComponentFactory);
			
			// loop through chapters
			foreach (XmlControl xmlChapter in xmlArea.Controls)
			{
				IView chapter = CreateViewForChapter(xmlChapter);
				
				foreach (XmlControl xmlControl in xmlChapter.ChildControls)
				{
					// Controls whose type has no definition in controlDefinitions are skipped.
					IControlDefinition cd = CreateControlDefinition(xmlControl, (XmlControlDefinition)controlDefinitions[xmlControl.Type]);

					if (cd != null)
					{
						chapter.ControlDefinitions.Add(cd);
					}
				}      

				view.ControlDefinitions.Add(chapter);
			}
			return view;
		}

		private static IView CreatePatientInfoOuterView()
		{
			IView view = new View("" + Guid.NewGuid(), "OuterControl", _patientInfoOuterComponentFactory);
			
			return view;
		}

		private static IView CreateViewForChapter(XmlControl xmlChapter)
		{
			IView view = new View("" + Guid.NewGuid(), "ChapterControl", _chapterComponentFactory);
			// Convert.ToInt32 gives 0 for a null INDEX and throws a FormatException for a
			// non-numeric one.
			view.SetProperty("INDEX", typeof(int), Convert.ToInt32(xmlChapter.Properties["INDEX"]));
			return view;
		}

		public static IControlDefinition CreateControlDefinition(string controlName, Hashtable controlDefinitions)
		{
			XmlControlDefinition xmlControlDefinition = (XmlControlDefinition)controlDefinitions[controlName];

            if (xmlControlDefinition == null)
            {
                return null;
            }
			// Builds a bare XmlControl of the given type with a new id and sets none of its
			// properties.
			return CreateControlDefinition(new XmlControl() { Type = controlName, Id = Guid.NewGuid().ToString() }, xmlControlDefinition);
		}

		private static IControlDefinition CreateControlDefinition(XmlControl xmlControl, XmlControlDefinition xmlControlDefinition)
		{
			if (xmlControl == null || xmlControlDefinition == null)
			{
				return null;
			}

			// The definition's own id is a new Guid; the XmlControl's Id is not carried over.
			IControlDefinition controlDefinition = new ControlDefinition(Guid.NewGuid().ToString(), xmlControl.Type, xmlControlDefinition.Implementation);
            
			foreach (XmlControlProperty property in (XmlRequiredNodeToCollectionMapper)xmlControl.Properties)
			{
                IControlProperty cp = CreateControlProperty(property, xmlControlDefinition);

                if (cp != null)
                {
				    controlDefinition.ControlProperties.Add(cp);
                }
			}
			return controlDefinition;
		}

		private static IControlProperty CreateControlProperty(XmlControlProperty xmlControlProperty, XmlControlDefinition controlDefinition)
		{
			bool parsed = false;
			object propvalue = null;
			Type type = null;
			// When this lookup gives null, ConvertMessageType falls back to string.
			XmlControlPropertyDefinition xmlControlPropertyDefinition = controlDefinition.Properties[xmlControlProperty.Name];

			type = ConvertMessageType(xmlControlPropertyDefinition);
			parsed = Parse(xmlControlProperty.Value, type, ref propvalue);

			ControlProperty ret = null;
			if (parsed)
			{
				ret = new ControlProperty(xmlControlProperty.Name, type, propvalue);
			}
			else
			{
                string msg = "A line item property \"" + xmlControlProperty.Name + "\" out of the Form xml message can't be parsed. The property is ignored. Value=" + xmlControlProperty.Value;
				log.Warn("CreateControlProperty: " + msg);
			}

            return ret;
		}

		private static Type ConvertMessageType(XmlControlPropertyDefinition xmlControlPropertyDefinition)
		{
			if (xmlControlPropertyDefinition == null)
			{
				return typeof(string);
			}
			switch (xmlControlPropertyDefinition.Type)
			{
				// dimension, positiveInteger and integer all map to int; any other type name maps
				// to string.
				case "dimension":
				case "positiveInteger":
				case "integer":
					return typeof(int);
				case "boolean":
					return typeof(bool);
				default:
					return typeof(string);
			}
		}


		private static bool Parse(string stringValue, Type targetType, ref object returnValue)
		{
			bool retVal;
			try
			{
				// Switches on the type's full name. For example, "12" with int yields 12 and true,
				// while "abc" with int or "yes" with bool throws inside and yields false.
				switch (targetType.ToString())
				{
					case "System.Boolean":
						returnValue = bool.Parse(stringValue);
						break;
					case "System.Int32":
						returnValue = int.Parse(stringValue);
						break;
					default:
						// Strings are kept as they are, including null, so a string target always
						// parses.
						returnValue = stringValue;
						break;
				}
				retVal = true;
			}
			catch (Exception)
			{
				retVal = false;
			}
			return retVal;
		}
        
		internal static void AddProperty(string propertyName, Type propertyType, object propertyValue, IControlDefinition controlDefinition)
		{
			ControlProperty cp = new ControlProperty(propertyName, propertyType, propertyValue);
			controlDefinition.ControlProperties.Add(cp);
		}

		public static string SerializeView(IView view, FormViewerLayouts layout)
		{
			XmlFormMessage form = new XmlFormMessage();

			XmlAreaDefinition xmlArea = new XmlAreaDefinition();
			form.DefinitionSection.AreaDefinitions.Add(xmlArea);

			// SingleLine writes one chapter with INDEX "1" that holds every top-level definition.
			// Other layouts expect each top-level definition to be an IView chapter, since the
			// foreach casts every element to IView.
			if (layout == FormViewerLayouts.SingleLine)
			{
				XmlControl xmlChapter = new XmlControl();
				xmlChapter.Properties["INDEX"] = "1";
				foreach (IControlDefinition definition in view.ControlDefinitions)
				{
					xmlChapter.ChildControls.Add(CreateControl(definition));
				}
				xmlArea.Controls.Add(xmlChapter);
			}
			else
			{
				foreach (IView definition in view.ControlDefinitions)
				{
					xmlArea.Controls.Add(CreateChapter(definition));
				}
			}
				return form.Xml;
		}	

		public static XmlControl CreateChapter(IView view)
		{
			XmlControl xmlChapter = new XmlControl();
			// Requires an INDEX property on the view, whose value is written back as text.
			xmlChapter.Properties["INDEX"] = view.ControlProperties["INDEX"].Value.ToString();
			foreach (IControlDefinition definition in view.ControlDefinitions)
			{
				xmlChapter.ChildControls.Add(CreateControl(definition));
			}
			return xmlChapter;
		}

		public static XmlControl CreateControl(IControlDefinition view)
		{
			XmlControl xmlControl = new XmlControl();        
			// Only the type and the properties are written; Id is not set.
			xmlControl.Type = view.Type;

			foreach (IControlProperty controlProp in view.ControlProperties)
			{
				AddControlProperty(controlProp, xmlControl);
			}
			return xmlControl;
		}

		public static void AddControlProperty(IControlProperty controlProp, XmlControl xmlControl)
		{
            // Convert.ToString turns null into an empty string and formats values with the current
            // culture; for example, true becomes "True", which bool.Parse accepts when the XML is
            // read back.
            xmlControl.Properties[controlProp.Name] = Convert.ToString(controlProp.Value);
		}
	}
}
