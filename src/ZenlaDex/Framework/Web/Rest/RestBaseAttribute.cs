using System;
using System.Web.Routing;

namespace ZenlaDex.Framework.Web.Rest {

	/// <summary>
	/// Base of the REST attributes: the route template of the resource or operation, and the XSL
	/// stylesheet its XML answers refer to.
	/// </summary>
	public abstract class RestBaseAttribute : Attribute {

		/// <summary>
		/// Route template, e.g. "orders/{id}"; null lets the route be built from the parameters.
		/// </summary>
		public string Route { get; set; }

		/// <summary>
		/// Stylesheet path below the application's Content folder, or null for none.
		/// </summary>
		public string XmlStylesheet { get; set; }
	}

	/// <summary>
	/// REST Attribute.
	/// Attribute designed to configure REST style resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RestResourceAttribute : RestBaseAttribute {
	}

	/// <summary>
	/// REST Method Attribute .
	/// Attribute designed to configure REST style resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class RestInfoAttribute : RestBaseAttribute{

		/// <summary>
		/// Default ctor .
		/// </summary>
		public RestInfoAttribute() {
		}

		/// <summary>
		/// Constructor that takes route data .
		/// </summary>
		/// <param name="route">Route information</param>
		public RestInfoAttribute(string route) {
			// Route is declared on RestBaseAttribute; this overload only sets it, so the
			// parameterless form leaves it at that base default.
			Route = route;
		}
	}
}
