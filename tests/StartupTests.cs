/*
 * Tests of application start-up. The AutoMapper and FluentMigrator service collections are built
 * and checked directly. RegisterDependencies is checked through the MVC and Web API resolvers it
 * installs, and a validator declared in this assembly is shown to reach both validation pipelines.
 * Last comes the SQL that AsComputedColumn adds to a created table.
 */
using System;
using System.Linq;
using System.Web.Http;
using System.Web.Mvc;
using AutoMapper;
using Autofac;
using FluentMigrator.Expressions;
using FluentMigrator.Builders.Create.Table;
using FluentMigrator.Runner.Generators.SqlServer;
using FluentMigrator.Runner;
using FluentMigrator.Runner.Processors;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Extension;
using Web.Framework.Common.Infrastructure.Migrations;
using Web.Framework.Common.Infrastructure.Models;
using Web.Framework.Common.Infrastructure.Services;
using Web.Framework.Common.Infrastructure.Services.Interfaces;
using Web.Framework.Common.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Requires Email, so a LoginModel with no Email gets exactly one error, on that member.
    /// </summary>
    public class LoginValidator : AbstractValidator<LoginModel>
    {
        public LoginValidator()
        {
            RuleFor(x => x.Email).NotEmpty();
        }
    }

    /// <summary>
    /// Registers the validator as a caller module; the test below shows its rule being applied by
    /// MVC and Web API.
    /// </summary>
    public class CallerModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<LoginValidator>().As<IValidator<LoginModel>>();
        }
    }

    /// <summary>
    /// Empty Web API controller, present so the Web API resolver has a controller type to build.
    /// </summary>
    public class ValuesController : ApiController
    {
    }

    public class StartupTests
    {
        [Fact]
        public void AddAutoMapperConfigRegistersTheMenuProfile()
        {
            // AddAutoMapperConfig registers an IMapper that maps Menus to MenuModel and back.
            IMapper mapper = new ServiceCollection().AddAutoMapperConfig().BuildServiceProvider().GetRequiredService<IMapper>();
            MenuModel model = mapper.Map<MenuModel>(new Menus { Id = "1", Name = "Home" });
            Assert.Equal(("1", "Home"), (model.Id, model.Name));
            Assert.Equal("Home", mapper.Map<Menus>(model).Name);
        }

        [Fact]
        public void RegisterDependenciesInstallsTheContainerForMvcAndWebApi()
        {
            App.Request("u1");
            var webApi = GlobalConfiguration.Configuration.DependencyResolver;
            // Each service must resolve from both the MVC and the Web API resolver.
            foreach (Type type in new[] { typeof(IMapper), typeof(IRepository<Menus>), typeof(ISecurityService), typeof(ApplicationUserManager), typeof(IMigrationManager) })
            {
                Assert.IsAssignableFrom(type, DependencyResolver.Current.GetService(type));
                Assert.IsAssignableFrom(type, webApi.GetService(type));
            }
            // ISecurityService is registered once only.
            Assert.Single(DependencyResolver.Current.GetServices<ISecurityService>());
            Assert.NotNull(DependencyResolver.Current.GetService<HomeController>());
            Assert.NotNull(webApi.GetService(typeof(ValuesController)));
        }

        [Fact]
        public void TheCallersValidatorChecksModelsForMvcAndWebApi()
        {
            App.Request(null);
            // The first model has no Email and must fail on Email alone; the second must pass, in
            // both MVC and Web API.
            foreach (var model in new[] { new LoginModel(), new LoginModel { Email = "a@b" } })
            {
                var mvcMetadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, typeof(LoginModel));
                var mvc = ModelValidator.GetModelValidator(mvcMetadata, new ControllerContext()).Validate(null).Select(x => x.MemberName);
                var services = GlobalConfiguration.Configuration.Services;
                var apiMetadata = services.GetModelMetadataProvider().GetMetadataForType(() => model, typeof(LoginModel));
                var providers = services.GetModelValidatorProviders();
                // Collects every validator from every Web API provider, so the one failure seen
                // comes from the registered validator.
                var api = providers.SelectMany(p => p.GetValidators(apiMetadata, providers)).SelectMany(v => v.Validate(apiMetadata, null)).Select(x => x.MemberName);
                Assert.Equal(model.Email == null ? new[] { "Email" } : new string[0], mvc);
                Assert.Equal(model.Email == null ? new[] { "Email" } : new string[0], api);
            }
        }

        [Fact]
        public void AddFluentMigratorBuildsASqlServerRunnerOfTheLibrarysMigrations()
        {
            using (ServiceProvider provider = new ServiceCollection().AddFluentMigrator())
            {
                // The runner targets SQL Server, and its loaded migrations include CreateTables.
                Assert.StartsWith("SqlServer", provider.GetRequiredService<IProcessorAccessor>().Processor.DatabaseType);
                Assert.Contains(provider.GetRequiredService<IMigrationInformationLoader>().LoadMigrations().Values, x => x.Migration is CreateTables);
            }
            // No SQL Server here: MigrateUp gets as far as SqlClient's connection.
            Exception error = Assert.ThrowsAny<Exception>(() => App.Container.Resolve<IMigrationManager>().MigrateUp());
            // The failure is matched by name in the exception text.
            Assert.Contains("Microsoft.Data.SqlClient", error.ToString());
        }

        [Fact]
        public void AsComputedColumnWritesSqlServerComputedColumns()
        {
            var expression = new CreateTableExpression { TableName = "T" };
            var table = new CreateTableExpressionBuilder(expression, null);
            // AsComputedColumn writes "as" followed by the expression, with PERSISTED by default;
            // false leaves PERSISTED out. Both columns come out NOT NULL.
            table.WithColumn("P").AsComputedColumn("[A]+[B]");
            table.WithColumn("N").AsComputedColumn("[A]+[B]", false);
            Assert.EndsWith("([P] as [A]+[B] PERSISTED NOT NULL, [N] as [A]+[B] NOT NULL)", new SqlServer2008Generator().Generate(expression));
        }
    }
}
