using System;

namespace ZenlaDex.Framework.Web.Rest
{
	/// <summary>
	/// Put this attribute on a property inside your posted object that repesents "ETag" = an optimistic concurrency marker.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class RestETagAttribute : Attribute
	{
		/// <summary>
		/// A marker with no state; its presence on the property is all that counts.
		/// </summary>
		public RestETagAttribute()
		{
		}
	}
}
