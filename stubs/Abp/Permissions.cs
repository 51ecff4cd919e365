// Stand-in for the framework's permission system (Volo.Abp.Authorization is not served here): any
// policy name is met when the user holds a role that configuration ("Permissions:<role>") grants
// that name or a dot-prefix of it. The default and named policies keep their usual meaning.
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.Security.Claims;

namespace Volo.Abp.Authorization
{
    public class PermissionPolicyProvider(IOptions<AuthorizationOptions> options, IConfiguration configuration)
        : DefaultAuthorizationPolicyProvider(options)
    {
        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
        {
            return await base.GetPolicyAsync(policyName) ?? new AuthorizationPolicyBuilder()
                .RequireAuthenticatedUser()
                .RequireAssertion(context => context.User.FindAll(AbpClaimTypes.Role)
                    .SelectMany(role => configuration.GetSection("Permissions:" + role.Value).GetChildren())
                    .Any(grant => policyName == grant.Value || policyName.StartsWith(grant.Value + ".")))
                .Build();
        }
    }

    public class AbpAuthorizationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAuthorization();
            context.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
        }
    }
}
