/*
 * Keeps one static table of XML control definitions keyed by their Name, built from a single
 * string in which definitions are separated by a marker comment.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Quatenex.FentaRa.FormGenerator.Xml.ControlDefinition;

namespace ZenlaDex.TextArea.FormViewer
{
	public sealed class ControlDefinitionsFactory
	{
		#region private variables
		/// <summary>
		/// Null until CreateControlDefinitions first runs; each call replaces the whole table
		/// instead of merging into it.
		/// </summary>
		private static Hashtable _controlDefs;
		#endregion

		#region constructor
		private ControlDefinitionsFactory() { }
		#endregion

		#region public properties and methods
		public static Hashtable ControlDefinitions
		{
			get
			{
				return _controlDefs;
			}
		}

		public static void CreateControlDefinitions(string strControlDefinition)
		{
			_controlDefs = new Hashtable();
			Regex rx = new Regex("<!--CONTROLSEPARATOR-->");
			string[] controlDefinitions = rx.Split(strControlDefinition);
			// Starts at 1 so text before the first separator is ignored, e.g.
			// "x<!--CONTROLSEPARATOR-->A<!--CONTROLSEPARATOR-->B" loads only A and B.
			for (int i = 1; i < controlDefinitions.Length; i++) 
			{
				string cntrlDef = controlDefinitions[i];
				XmlControlDefinition controlDefinition = new XmlControlDefinition();
				controlDefinition.LoadXml(cntrlDef);
				// Hashtable.Add throws on a duplicate name, leaving the table partly filled with
				// the earlier definitions.
				_controlDefs.Add(controlDefinition.Name, controlDefinition);
			}
		}

		#endregion

	}
}
