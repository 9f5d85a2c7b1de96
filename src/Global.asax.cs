/*
 * Runs once at startup to register MVC areas, then Web API routes, then the MVC routes.
 */
using System;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace Sample
{
    public class Global : System.Web.HttpApplication
    {

        void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
            // This runs after the Web API routes are added, so api/ URLs reach Web API before any
            // MVC route.
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
