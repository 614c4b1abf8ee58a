/*
 * A named group of operations serialized as a category element; the optional type attribute
 * separates client categories into user and study groups.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{

	[ RestPath( "operations", "operations" ) ]
	[ XmlRoot( "category" ) ]
	public class OperationCategory : ModelObject
	{
		public OperationCategory()
		{
		}

		public OperationCategory( string name )
		{
			Name = name;
		}

		public OperationCategory( string name, string type )
		{
			Name = name;
			Type = type;
		}

		[ XmlAttribute( "type" ) ]
		public string Type{ get; set; }

		/// <summary>
		/// Returns true only when Type has been set.
		/// </summary>
		public bool TypeSpecified()
		{
			return Type != null;
		}

		[ XmlArray( "operations" ) ]
		[ XmlArrayItem( "operation" ) ]
		public List<Operation> Operations{ get; set; }
	}

}
