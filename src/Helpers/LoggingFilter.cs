/*
 * Web API action filter hooked before and after each action it decorates: the pre-action hook does
 * no work, and the post-action hook passes straight through to the base attribute.
 */
using System.Web;

namespace WebApi.Helpers
{
    using System.Web.Http.Controllers;
    using System.Web.Http.Filters;

    public class LoggingFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {

        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
