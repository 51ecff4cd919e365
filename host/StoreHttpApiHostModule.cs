/*
 * Root module of the web host: it depends on the HTTP API, application, token-server and
 * permission modules, adds the WeChat mini-program token grant, and on start-up prepares the
 * database and seed identities before requests are served.
 */
using Microsoft.AspNetCore.Identity;
using QuaviNia.XTime.Store.Grants;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Identity;
using Volo.Abp.Modularity;
using Volo.Abp.OpenIddict;
using Volo.Abp.OpenIddict.ExtensionGrantTypes;
using IdentityRole = Volo.Abp.Identity.IdentityRole;
using IdentityUser = Volo.Abp.Identity.IdentityUser;

namespace QuaviNia.XTime.Store;

[DependsOn(
    typeof(StoreHttpApiModule),
    typeof(StoreApplicationModule),
    typeof(AbpOpenIddictModule),
    typeof(AbpAuthorizationModule)
)]
public class StoreHttpApiHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Adds one more ITokenExtensionGrant; the token endpoint picks among all registered grants
        // by their Name.
        context.Services.AddTransient<ITokenExtensionGrant, StoreWeChatMiniProgramExtensionGrant>();
    }

    /// <summary>
    /// Creates the database and seeds the roles and the admin user when absent.
    /// </summary>
    public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        // EnsureCreatedAsync does nothing when the database already has its tables, so model
        // changes never reach an existing database this way.
        await scope.ServiceProvider.GetRequiredService<StoreDbContext>().Database.EnsureCreatedAsync();
        var roleManager = scope.ServiceProvider.GetRequiredService<IdentityRoleManager>();
        // Each role is looked up first, so repeated starts create none twice.
        foreach (var role in new[] { "admin", "store", "customer" })
        {
            if (!await roleManager.RoleExistsAsync(role))
            {
                await roleManager.CreateAsync(new IdentityRole { Name = role });
            }
        }
        var configuration = context.ServiceProvider.GetRequiredService<IConfiguration>();
        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<IdentityUser>>();
        // The ! operators only silence nullable warnings; nothing here checks that Admin:UserName
        // and Admin:Password are set.
        if (await userManager.FindByNameAsync(configuration["Admin:UserName"]!) == null)
        {
            // Display name is fixed to admin, whatever user name is configured.
            var admin = new IdentityUser { UserName = configuration["Admin:UserName"], Name = "admin" };
            await userManager.CreateAsync(admin, configuration["Admin:Password"]!);
            await userManager.AddToRoleAsync(admin, "admin");
        }
    }
}
