/*
 * Registers the module's services. It reads the Default connection string and puts StoreDbContext
 * on SQLite with it. It adds the HTTP context accessor that the services use to read the signed-in
 * user. It then wires ASP.NET Core Identity users, roles and the ABP role manager to that same
 * context.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Identity;
using Volo.Abp.Modularity;
using IdentityRole = Volo.Abp.Identity.IdentityRole;
using IdentityUser = Volo.Abp.Identity.IdentityUser;

namespace QuaviNia.XTime.Store;

[DependsOn(typeof(StoreApplicationContractsModule))]
public class StoreApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var connectionString = context.Services.GetConfiguration().GetConnectionString("Default");
        context.Services.AddHttpContextAccessor();
        context.Services.AddDbContext<StoreDbContext>(options => options.UseSqlite(connectionString));
        context.Services.AddIdentityCore<IdentityUser>()
            .AddRoles<IdentityRole>()
            .AddRoleManager<IdentityRoleManager>()
            .AddEntityFrameworkStores<StoreDbContext>();
    }
}
