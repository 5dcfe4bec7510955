/*
 * Tests of the data and security layer, each running inside a request started by App.Request so
 * that the current user is known. The repository tests insert, update, save and delete Menus rows
 * and then read them back through a newly resolved IRepository. This checks audit stamping, soft
 * deletion and the ToModel mapping in both directions. The security tests add a user with roles
 * and check UserIsInRoles and OnUserAuthorizationAttribute for signed-in, anonymous and deleted
 * users.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using AutoMapper;
using Autofac;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Extension;
using Web.Framework.Common.Infrastructure.Services;
using Web.Framework.Common.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Gives the authorization filter a real controller and an Index action to describe; the action
    /// is never run, so it returns null.
    /// </summary>
    public class HomeController : Controller
    {
        public ActionResult Index() => null;
    }

    public class DataTests
    {
        [Fact]
        public async Task InsertStampsTheSignedInUserAndTheRowIsFound()
        {
            App.Request("u1");
            var menus = App.Container.Resolve<IRepository<Menus>>();
            DateTime before = DateTime.UtcNow;
            // Id "given" and Deleted true are set so the test can show that InsertAsync replaces
            // the Id and clears Deleted.
            Menus menu = await menus.InsertAsync(new Menus { Id = "given", Name = "Home", Deleted = true });

            Assert.NotEqual("given", menu.Id);
            Assert.False(menu.Deleted);
            // Created and updated stamps both take the signed-in user "u1" and a UTC time taken
            // during the insert.
            Assert.Equal(("u1", "u1"), (menu.CreatedBy, menu.UpdatedBy));
            Assert.InRange(menu.CreatedOnUtc, before, DateTime.UtcNow);
            Assert.InRange(menu.UpdateOnUtc, before, DateTime.UtcNow);
            menus = App.Container.Resolve<IRepository<Menus>>();
            Assert.Equal("Home", menus.FindById(menu.Id).Name);
            Assert.Equal("u1", menus.Find(x => x.Id == menu.Id).CreatedBy);
            Assert.NotNull(await menus.FindAsync(x => x.Id == menu.Id));

            // With no user on the request, the insert stores a null CreatedBy.
            App.Request(null);
            Menus anonymous = menus.Insert(new Menus { Name = "Anonymous" });
            Assert.Null(App.Container.Resolve<IRepository<Menus>>().FindById(anonymous.Id).CreatedBy);
        }

        [Fact]
        public async Task UpdateAndSaveChangesWriteAndDeleteHidesTheRowFromEveryGetAll()
        {
            App.Request("u1");
            var menus = App.Container.Resolve<IRepository<Menus>>();
            Menus menu = menus.Insert(new Menus { Name = "Old" });
            // The user changes between insert and update, so Update must restamp UpdatedBy as "u2"
            // and leave CreatedBy as "u1".
            App.Request("u2");
            menu.Name = "New";
            await menus.Update(menu);
            Menus updated = App.Container.Resolve<IRepository<Menus>>().FindById(menu.Id);
            Assert.Equal(("New", "u1", "u2"), (updated.Name, updated.CreatedBy, updated.UpdatedBy));

            (await menus.FindAsync(x => x.Id == menu.Id)).Action = "Saved";
            menus.SaveChanges();
            (await menus.FindAsync(x => x.Id == menu.Id)).Controller = "SavedAsync";
            await menus.SaveChangesAsync();
            Menus saved = App.Container.Resolve<IRepository<Menus>>().FindById(menu.Id);
            Assert.Equal(("Saved", "SavedAsync"), (saved.Action, saved.Controller));

            // Delete is soft: FindById still returns the row with Deleted true, but GetAll leaves
            // it out, whether it is called with no filter, with a matching filter or with null.
            await menus.Delete(x => x.Id == menu.Id);
            menus = App.Container.Resolve<IRepository<Menus>>();
            Assert.True(menus.FindById(menu.Id).Deleted);
            Assert.DoesNotContain(menus.GetAll(), x => x.Id == menu.Id);
            Assert.DoesNotContain(menus.GetAll(x => x.Name == "New"), x => x.Id == menu.Id);
            Assert.DoesNotContain(menus.GetAll(null), x => x.Id == menu.Id);
            // A Delete that matches no row throws KeyNotFoundException.
            await Assert.ThrowsAsync<KeyNotFoundException>(() => menus.Delete(x => x.Id == "none"));
        }

        [Fact]
        public void ToModelMapsMenusAndModelsBothWaysInMemoryAndInTheDatabase()
        {
            App.Request("u1");
            var menus = App.Container.Resolve<IRepository<Menus>>();
            Menus menu = menus.Insert(new Menus { Name = "Mapped", Controller = "Home", Action = "Index" });

            MenuModel model = menu.ToModel<MenuModel>();
            Assert.Equal((menu.Id, "Mapped", "Home", "Index"), (model.Id, model.Name, model.Controller, model.Action));
            Assert.Equal("Mapped", model.ToModel<Menus>().Name);
            Assert.Equal("Index", menus.GetAll().Where(x => x.Id == menu.Id).ToModel<MenuModel>().Single().Action);
            // ToModel also projects an IQueryable, here from models back to Menus, and keeps the
            // Id.
            Assert.Equal(menu.Id, new[] { model }.AsQueryable().ToModel<Menus>().Single().Id);

            // A mapper built locally with a custom resolver maps by its own rule: "Mapped" becomes
            // "MAPPED".
            var mapper = new MapperConfiguration(c => c.CreateMap<Menus, MenuModel>().ForMember(d => d.Name, o => o.ResolveUsing(s => s.Name.ToUpper()))).CreateMapper();
            Assert.Equal("MAPPED", mapper.Map<MenuModel>(menu).Name);
        }

        [Fact]
        public void UserIsInRolesOnlyForAnActiveSignedInUserHoldingARole()
        {
            Users user = App.AddUser("roles@test", "secret", "Admin");
            App.Request(user.Id);
            // The check passes when the user holds any one of the listed roles: "Admin" is held,
            // even though "User" is not.
            Assert.True(HttpContext.Current.User.UserIsInRoles("User", "Admin"));
            Assert.False(HttpContext.Current.User.UserIsInRoles("User"));
            App.Request(null);
            Assert.False(HttpContext.Current.User.UserIsInRoles("Admin"));

            // After the soft delete, the same user id on a request holds no role at all. Wait
            // blocks because this test is synchronous.
            App.Container.Resolve<IRepository<Users>>().Delete(x => x.Id == user.Id).Wait();
            App.Request(user.Id);
            Assert.False(HttpContext.Current.User.UserIsInRoles("Admin"));
        }

        [Fact]
        public void AuthorizationPassesARoleAndMethodAndRedirectsOrChallengesTheRest()
        {
            Users user = App.AddUser("filter@test", "secret", "User");
            // Roles are given as one comma-separated string, and a null Result means the request
            // is allowed.
            Assert.Null(Authorize(user.Id, "Admin, User", Method.Read));
            Assert.Equal("unauthorized", ((RedirectToRouteResult)Authorize(user.Id, "Admin", Method.Read)).RouteValues["security"]);
            // A user who holds the role is still redirected when Method is left at its default.
            Assert.Equal("unauthorized", ((RedirectToRouteResult)Authorize(user.Id, "User", default)).RouteValues["security"]);
            // Anonymous requests get a challenge rather than the "unauthorized" redirect.
            Assert.IsType<HttpUnauthorizedResult>(Authorize(null, "User", Method.Read));
        }

        /// <summary>
        /// Runs the attribute for HomeController.Index under the given user and returns the result
        /// it left on the context.
        /// </summary>
        private static ActionResult Authorize(string userId, string roles, Method method)
        {
            App.Request(userId);
            var context = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), new HomeController());
            var filterContext = new AuthorizationContext(context, new ReflectedControllerDescriptor(typeof(HomeController)).FindAction(context, "Index"));
            new OnUserAuthorizationAttribute { UserRoles = roles, Method = method }.OnAuthorization(filterContext);
            return filterContext.Result;
        }

        [Fact]
        public void HasAndHasDefinitionRunTheActionAndReturnTheConfiguration()
        {
            var menus = new EntityTypeConfiguration<Menus>();
            var definitions = new EntityTypeConfiguration<DomainEntity>();
            object seen = null;
            // Has and HasDefinition pass the configuration itself to the action and return that
            // same instance, so the calls can be chained.
            Assert.Same(menus, menus.Has(x => seen = x));
            Assert.Same(menus, seen);
            Assert.Same(definitions, definitions.HasDefinition(x => seen = x));
            Assert.Same(definitions, seen);
        }
    }
}
