/*
 * Registers HandleErrorAttribute for every MVC action, so unhandled exceptions can render an error
 * view.
 */
using System.Web;
using System.Web.Mvc;

namespace EAD_ProjectBsVisit
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
