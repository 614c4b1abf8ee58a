/*
 * Builds routes by reflecting over the public static methods declared on every type in loadable
 * assemblies from the application folder that carry RestAssemblyAttribute. A first pass maps each
 * RestInfo method's route, with placeholder names removed, to its delegate and MethodInfo. A
 * second pass reads the type's RestResource defaults and each method's default, constraint and
 * action attributes, then creates one Route per action attribute with a typed handler, an HTTP
 * method constraint and data tokens. Retrieve, update, delete and search handlers take the
 * RestInfo method whose normalized route equals theirs. RegisterRoutes adds the result to the
 * global route table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Routing;
using log4net;

namespace ZenlaDex.Framework.Web.Rest
{
	public static class RouteFactory
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Matches each {placeholder} and captures a leading "*" so catch-all segments stay
		/// distinct once names are dropped.
		/// </summary>
		private static Regex MatchRoute = new Regex(@"{(\*?)[^}]*}", RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Each call rebuilds the whole collection, rescanning the assemblies, before adding it to
		/// the global table.
		/// </summary>
		public static void RegisterRoutes()
		{
			foreach (var route in EnumerateRoutes())
			{
				RouteTable.Routes.Add(route);
			}
		}

		/// <summary>
		/// The RestInfo pass must finish before the action pass, because an info method may sit on
		/// a different type, or assembly, than the action it describes; each foreach over
		/// CandidateTypes rescans the folder.
		/// </summary>
		public static RouteCollection EnumerateRoutes()
		{
			log.Debug("RegisterRoutes - begin");
			RouteCollection routes = new RouteCollection();

			// Keyed by normalized route; a later RestInfo method with the same normalized route
			// replaces the earlier entry.
			Dictionary<string, Tuple<RestDynamicDelegate, MethodInfo>> infoMap =
				new Dictionary<string, Tuple<RestDynamicDelegate, MethodInfo>>();
			foreach (var type in new CandidateTypes())
			{
				foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					foreach (RestInfoAttribute restInfo in m.GetCustomAttributes(typeof(RestInfoAttribute), false))
					{
						// Passes no post type, so when no explicit route is given every parameter
						// of the info method becomes a placeholder.
						string info = GetRouteMatchString(BuildRouteForMethod(m, restInfo.Route, null));
						infoMap[info] = new Tuple<RestDynamicDelegate,MethodInfo>()
							{ First = DynamicDelegate.ConstructDelegate(m), Second = m };
					}
				}
			}

			foreach (var type in new CandidateTypes())
			{
				string defaultRoute = string.Empty;
				string defaultStylesheet = null;
				// Only the first RestResourceAttribute is read; a null Route or XmlStylesheet on
				// it keeps the starting value.
				foreach (RestResourceAttribute resourceAttr in type.GetCustomAttributes(typeof(RestResourceAttribute), false))
				{
					if (resourceAttr.Route != null)
						defaultRoute = resourceAttr.Route;
					if (resourceAttr.XmlStylesheet != null)
						defaultStylesheet = resourceAttr.XmlStylesheet;
					break;
				}

				foreach (var m in type.GetMethods(
					BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					// Collected so that a method with several action attributes yields several
					// routes sharing the same defaults and constraints.
					List<Attribute> restActions = new List<Attribute>();

					RouteValueDictionary defaults = new RouteValueDictionary();
					RouteValueDictionary constraints = new RouteValueDictionary();
					var attributes = m.GetCustomAttributes(true);
					foreach (var att in attributes) 
					{
						// RestInfo methods were handled in the first pass; attributes of any other
						// kind fall through and are ignored.
						if (att is RestInfoAttribute)
							continue;
						else if (att is RestDefaultAttribute)
						{
							var def = (RestDefaultAttribute)att;
							// RouteValueDictionary.Add throws on a repeated key, so two defaults
							// with the same name on one method fail registration.
							defaults.Add(def.Name, def.Value);
						}
						else if (att is RestConstraintAttribute)
						{
							var constr = (RestConstraintAttribute)att;
							constraints.Add(constr.Name, constr.Pattern);
						}
						else if (att is RestCreateAttribute) restActions.Add((Attribute)att);
						else if (att is RestRetrieveAttribute) restActions.Add((Attribute)att);
						else if (att is RestUpdateAttribute) restActions.Add((Attribute)att);
						else if (att is RestDeleteAttribute) restActions.Add((Attribute)att);
						else if (att is RestSearchAttribute) restActions.Add((Attribute)att);
					}

					foreach (var restAction in restActions)
					{
						if (restAction is RestCreateAttribute)
						{
							RestCreateAttribute attrib = (RestCreateAttribute)restAction;

							string route = BuildRouteForMethod(m, attrib.Route, null);
							string match = GetRouteMatchString(route);
							log.Debug("RegisterRoutes -  RestCreate, path=" + route + ", method=" + m.Name);

							RouteHandler<CreateHttpHandler> handler = new RouteHandler<CreateHttpHandler>();
							// Copied per action so the httpMethod entry added next does not leak
							// into the shared dictionary; a RestConstraint named "httpMethod"
							// would make that Add throw.
							RouteValueDictionary constraints1 = new RouteValueDictionary(constraints);
							constraints1.Add("httpMethod", new HttpMethodConstraint("PUT"));
							handler.OperationMethodInfo = m;
							handler.OperationMethod = DynamicDelegate.ConstructDelegate(m);
							RouteValueDictionary tokens = new RouteValueDictionary();
							// The posted type comes from the attribute, else the first parameter's
							// type; with neither, the "type" token is null.
							Type postType = attrib.Type;
							if (postType == null && m.GetParameters().Length > 0)
								postType = m.GetParameters()[0].ParameterType;
							tokens.Add("type", postType);
							routes.Add(new Route(route, defaults, constraints1, tokens, handler));
						}
						else if (restAction is RestRetrieveAttribute)
						{
							RestRetrieveAttribute attrib = (RestRetrieveAttribute)restAction;

							Type postType = attrib.DataType;

							string route = BuildRouteForMethod(m, attrib.Route, null);
							string matchRoute = GetRouteMatchString(route);
							log.Debug("RegisterRoutes -  RestRetrieve, path=" + route + ", method=" + m.Name);

							RouteHandler<RetrieveHttpHandler> handler = new RouteHandler<RetrieveHttpHandler>();
							// Example: a retrieve route "orders/{orderId}" and an info route
							// "orders/{id}" both normalize to "orders/{}" and are paired.
							if (infoMap.ContainsKey(matchRoute))
							{
								var item = infoMap[matchRoute];
								handler.InfoMethod = item.First;
								handler.InfoMethodInfo = item.Second;
							}
							RouteValueDictionary constraints1 = new RouteValueDictionary(constraints);
							List<string> httpMethods = new List<string>();
							httpMethods.Add("GET");
							// POST is accepted alongside GET only when the attribute names a data
							// type to read from the body.
							if (postType != null)
								httpMethods.Add("POST");
							constraints1.Add("httpMethod", new HttpMethodConstraint(httpMethods.ToArray()));
							handler.OperationMethodInfo = m;
							handler.OperationMethod = DynamicDelegate.ConstructDelegate(m);
							RouteValueDictionary tokens = new RouteValueDictionary();
							// The method's stylesheet wins over the resource default; with
							// neither, no "xmlStylesheet" token is added.
							if (attrib.XmlStylesheet != null)
								tokens.Add("xmlStylesheet", attrib.XmlStylesheet);
							else if (defaultStylesheet != null)
								tokens.Add("xmlStylesheet", defaultStylesheet);
							if (postType != null)
								tokens.Add("type", postType);
							// The "chunked" token is present only when set; its absence means
							// false.
							if (attrib.Chunked) {
								tokens.Add("chunked", true);
							}
							routes.Add(new Route(route, defaults, constraints1, tokens, handler));
						}
						else if (restAction is RestUpdateAttribute)
						{
							RestUpdateAttribute attrib = (RestUpdateAttribute)restAction;

							Type postType = attrib.DataType;
							// Without a DataType the declaring type is the posted type, and
							// BuildRouteForMethod then leaves parameters of that type out of the
							// path.
							if (postType == null)
								postType = m.DeclaringType;

							// Because the post-type parameter is skipped here but not in the
							// RestInfo pass, an info method pairs with an update route only when
							// their normalized routes still agree.
							string route = BuildRouteForMethod(m, attrib.Route, postType);
							string matchRoute = GetRouteMatchString(route);
							log.Debug("RegisterRoutes -  RestUpdate, path=" + route + ", method=" + m.Name);

							RouteHandler<UpdateHttpHandler> handler = new RouteHandler<UpdateHttpHandler>();
							if (infoMap.ContainsKey(matchRoute))
							{
								var item = infoMap[matchRoute];
								handler.InfoMethod = item.First;
								handler.InfoMethodInfo = item.Second;
							}
							RouteValueDictionary constraints1 = new RouteValueDictionary(constraints);
							constraints1.Add("httpMethod", new HttpMethodConstraint("POST"));
							handler.OperationMethodInfo = m;
							handler.OperationMethod = DynamicDelegate.ConstructDelegate(m);
							RouteValueDictionary tokens = new RouteValueDictionary();
							tokens.Add("type", postType);
							routes.Add(new Route(route, defaults, constraints1, tokens, handler));
						}
						else if (restAction is RestDeleteAttribute)
						{
							RestDeleteAttribute attrib = (RestDeleteAttribute)restAction;

							string route = BuildRouteForMethod(m, attrib.Route, null);
							string matchRoute = GetRouteMatchString(route);
							log.Debug("RegisterRoutes -  RestDelete, path=" + route + ", method=" + m.Name);

							RouteHandler<DeleteHttpHandler> handler = new RouteHandler<DeleteHttpHandler>();
							if (infoMap.ContainsKey(matchRoute))
							{
								var item = infoMap[matchRoute];
								handler.InfoMethod = item.First;
								handler.InfoMethodInfo = item.Second;
							}
							RouteValueDictionary constraints1 = new RouteValueDictionary(constraints);
							constraints1.Add("httpMethod", new HttpMethodConstraint("DELETE"));
							handler.OperationMethodInfo = m;
							handler.OperationMethod = DynamicDelegate.ConstructDelegate(m);
							RouteValueDictionary tokens = new RouteValueDictionary();
							routes.Add(new Route(route, defaults, constraints1, tokens, handler));
						}
						else if (restAction is RestSearchAttribute) {
							RestSearchAttribute attrib = (RestSearchAttribute)restAction;

							string route = BuildRouteForMethod(m, attrib.Route, null);
							string matchRoute = GetRouteMatchString(route);
							log.Debug("RegisterRoutes - RestSearch, path=" + route + ", method=" + m.Name);

							RouteHandler<SearchHttpHandler> handler = new RouteHandler<SearchHttpHandler>();
							if (infoMap.ContainsKey(matchRoute)) {
								var item = infoMap[matchRoute];
								handler.InfoMethod = item.First;
								handler.InfoMethodInfo = item.Second;
							}
							RouteValueDictionary constraints1 = new RouteValueDictionary(constraints);
							constraints1.Add("httpMethod", new HttpMethodConstraint("GET"));
							handler.OperationMethodInfo = m;
							handler.OperationMethod = DynamicDelegate.ConstructDelegate(m);
							RouteValueDictionary tokens = new RouteValueDictionary();
							// Same stylesheet precedence as for retrieve; search routes carry no
							// "type" token.
							if (attrib.XmlStylesheet != null)
								tokens.Add("xmlStylesheet", attrib.XmlStylesheet);
							else if (defaultStylesheet != null)
								tokens.Add("xmlStylesheet", defaultStylesheet);
							routes.Add(new Route(route, defaults, constraints1, tokens, handler));
						}
					}
				}
			}

			return routes;
		}

		/// <summary>
		/// Example: "orders/{id}/{*rest}" becomes "orders/{}/{*}", so routes differing only in
		/// parameter names compare equal.
		/// </summary>
		private static string GetRouteMatchString(string route)
		{
			string matchString = MatchRoute.Replace(route, "{$1}");
			return matchString;
		}

		/// <summary>
		/// An explicit route is used verbatim. Otherwise, for each RestResourceAttribute on the
		/// declaring type, its route is appended followed by "/{name}" for every parameter whose
		/// type is not the post type. Example: resource "orders" and Update(string id, Order o)
		/// with post type Order give "orders/{id}". A type without the attribute yields an empty
		/// route.
		/// </summary>
		private static string BuildRouteForMethod(MethodInfo methodInfo, string explicitRoute, Type postType)
		{
			StringBuilder sb = new StringBuilder();
			if (explicitRoute != null) {
				sb.Append(explicitRoute);
			} else {
				string localRoute;
				foreach (RestResourceAttribute attrib in methodInfo.DeclaringType.GetCustomAttributes(typeof(RestResourceAttribute), false))
				{
					localRoute = attrib.Route;
					if (localRoute != null)
						sb.Append(localRoute);
					foreach (var param in methodInfo.GetParameters())
					{
						// With a null post type Equals is always false, so every parameter becomes
						// a placeholder.
						if (param.ParameterType.Equals(postType))
							continue;	// Skip post payload
						sb.Append("/{");
						sb.Append(param.Name);
						sb.Append("}");
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Lazily yields all types of marked assemblies; each GetEnumerator call rescans and
		/// reloads from disk.
		/// </summary>
		public class CandidateTypes : IEnumerable<Type>
		{
			public IEnumerator<Type> GetEnumerator()
			{
				var PossibleTokens = new List<Assembly>();
				var di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
				// Searches subfolders too, yet loads by simple name only, so a DLL found outside
				// the probing path, or a native DLL, fails to load and is skipped.
				var FilePaths = di.GetFiles(@"*.dll", SearchOption.AllDirectories);
				foreach(var p in FilePaths)
				{
					// Strips the four-character ".dll" extension, e.g. "Foo.Web.dll" becomes
					// "Foo.Web", the simple name Assembly.Load expects.
					string name = p.Name.Substring(0, p.Name.Length - 4);
					Assembly TokenAssembly;
					try
					{
						TokenAssembly = System.Reflection.Assembly.Load(name);
					}
					catch (BadImageFormatException) { continue; }
					catch (FileNotFoundException) { continue; }
					catch (FileLoadException) { continue; }

					// Only assemblies marked with RestAssemblyAttribute contribute types; others
					// are loaded but skipped.
					if(TokenAssembly.GetCustomAttributes(typeof(RestAssemblyAttribute), false).Length > 0)
					{
						foreach(var type in TokenAssembly.GetTypes())
						{
							yield return type;
						}
					}
				}
			}

			/// <summary>
			/// The non-generic enumerator forwards to the generic one so both share the same scan.
			/// </summary>
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
