/*
 * Holds one attribute, named by its class and attribute name, together with a list of values;
 * Values starts as an empty ArrayList and can be replaced.
 */
using System.Collections;

namespace ZenlaDex.AdvancedSearch
{
	public class EnumeratedAttributeQuery
	{
		private string 	attributeClass;
		private string	attributeName;
		private ArrayList 	values = new ArrayList();

		public string AttributeClass
		{
			get { return attributeClass;}
			set { attributeClass = value;}
		}
		public string AttributeName
		{
			get {return attributeName;}
			set {attributeName = value;}
		}
		public ArrayList Values
		{
			get {return values;}
			set {values = value;}
		}
	}
}
