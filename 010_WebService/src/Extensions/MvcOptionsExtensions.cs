/*
 * Prepends one route prefix to every controller selector when the application model is built.
 * Existing attribute routes are combined under the prefix, and selectors without one get the
 * prefix as their whole route. It is registered through UseGeneralRoutePrefix on MvcOptions.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Routing;

namespace WebService.Extensions
{
	public static class MvcOptionsExtensions
	{
		public class RoutePrefixConvention : IApplicationModelConvention
		{
			private readonly AttributeRouteModel _routePrefix;

			public RoutePrefixConvention(IRouteTemplateProvider route)
			{
				_routePrefix = new AttributeRouteModel(route);
			}

			public void Apply(ApplicationModel application)
			{
				foreach (var selector in application.Controllers.SelectMany(c => c.Selectors))
				{
					if (selector.AttributeRouteModel != null)
					{
						selector.AttributeRouteModel = AttributeRouteModel.CombineAttributeRouteModel(_routePrefix,
							   selector.AttributeRouteModel);
					}
					else
					{
						// Every unrouted selector is assigned this same AttributeRouteModel
						// instance.
						selector.AttributeRouteModel = _routePrefix;
					}
				}
			}
		}

		public static void UseGeneralRoutePrefix(this MvcOptions opts, IRouteTemplateProvider routeAttribute)
		{
			opts.Conventions.Add(new RoutePrefixConvention(routeAttribute));
		}

		public static void UseGeneralRoutePrefix(this MvcOptions opts, string prefix)
		{
			opts.UseGeneralRoutePrefix(new RouteAttribute(prefix));
		}
	}
}
