using System;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Model that provides the available and enumerated attributes.
	/// </summary>
	public interface IAvailableColumnsModel : IDisposable
	{
		/// <summary>
		/// The attributes available depend on the worklist type.
		/// </summary>
		List<AttributeStruct> GetAvailableAttributes(WorkListTypes worklistType);

		/// <summary>
		/// Allowed values for one attribute, identified by class and name.
		/// </summary>
		List<EnumeratedAttribute> GetEnumeratedAttributes(string attrClass, string attrName);
	}
}
