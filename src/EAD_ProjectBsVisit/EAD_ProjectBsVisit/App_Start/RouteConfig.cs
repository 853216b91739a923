/*
 * Registers a single conventional route where the path gives controller, action and an optional
 * id, so a request to / runs AdminHome's index action.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace EAD_ProjectBsVisit
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "AdminHome", action = "index", id = UrlParameter.Optional }
            );
        }
    }
}
