/*
 * Starts the application by registering Web API routes, then an MVC default route to Home/Index.
 * After each request's handler is mapped, a Web API controller handler that lacks
 * IRequiresSessionState is swapped for a subclass that adds it, so the session is loaded for API
 * calls too. The session then holds values such as the company connection string that
 * Methods.Padrao writes.
 */
using System.Web;
using System.Web.Http;
using System.Web.Http.WebHost;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;

namespace WebApi
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }

        // Web API não tem sessão por padrão; o Mono só carrega a sessão quando o handler implementa IRequiresSessionState
        protected void Application_PostMapRequestHandler()
        {
            // The second test keeps a handler that already asks for session from being wrapped
            // again; the same route data keeps dispatch on the same controller.
            if (Context.Handler is HttpControllerHandler && !(Context.Handler is IRequiresSessionState))
                Context.Handler = new SessionControllerHandler(Request.RequestContext.RouteData);
        }

        /// <summary>
        /// Adds nothing but the session marker interface.
        /// </summary>
        private class SessionControllerHandler : HttpControllerHandler, IRequiresSessionState
        {
            public SessionControllerHandler(RouteData routeData) : base(routeData) { }
        }
    }
}
