/*
 * Checks that HomeController.Index returns a view whose ViewBag title is "Home Page", calling the
 * controller directly.
 */
using System.Web.Mvc;
using WebApi.Controllers;
using Xunit;

namespace WebApi.Tests
{
    public class HomeControllerTest
    {
        [Fact]
        public void Index_MostraHomePage()
        {
            var resultado = new HomeController().Index() as ViewResult;

            Assert.NotNull(resultado);
            Assert.Equal("Home Page", resultado.ViewBag.Title);
        }
    }
}
