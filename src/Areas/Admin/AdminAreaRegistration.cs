/*
 * Registers the Admin area's route, so a path like Admin/Users reaches the Admin controller's
 * Users action, with Index as the default action and id optional.
 */
using System.Web.Mvc;

namespace Sample.Areas.Admin
{
    public class AdminAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Admin"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Admin_default",
                "Admin/{action}/{id}",
                new { controller = "Admin", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
