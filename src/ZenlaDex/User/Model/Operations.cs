/*
 * Top-level operations document whose categories appear as repeated category elements without a
 * wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model
{
	[ XmlRoot( "operations" ) ]
	public class Operations : ModelObject
	{
		[ XmlElement( "category" ) ]
		public List<OperationCategory> Categories{ get; set; }
	}

	
}
