// Stand-in for Volo.Abp.OpenIddict (not served here): the controller base that extension grants
// derive from, the extension-grant types, and the token endpoint POST /connect/token. The password
// grant checks the user with ASP.NET Core Identity; any other grant type goes to the registered
// ITokenExtensionGrant of that name. OpenIddict's server runs in degraded mode with passthrough.
using System.Collections.Immutable;
using System.Security.Claims;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using OpenIddict.Validation.AspNetCore;
using IdentityUser = Volo.Abp.Identity.IdentityUser;
using Volo.Abp.Modularity;
using Volo.Abp.OpenIddict.Controllers;
using Volo.Abp.OpenIddict.ExtensionGrantTypes;
using Volo.Abp.Security.Claims;
using static OpenIddict.Server.OpenIddictServerEvents;

namespace Volo.Abp.OpenIddict.ExtensionGrantTypes
{
    public interface ITokenExtensionGrant
    {
        string Name { get; }

        Task<IActionResult> HandleAsync(ExtensionGrantContext context);
    }

    public class ExtensionGrantContext(HttpContext httpContext, OpenIddictRequest request)
    {
        public HttpContext HttpContext { get; } = httpContext;

        public OpenIddictRequest Request { get; } = request;
    }
}

namespace Volo.Abp.OpenIddict.Controllers
{
    public abstract class AbpOpenIdDictControllerBase : Controller
    {
        protected ClaimsPrincipalManager OpenIddictClaimsPrincipalManager { get; } = new();

        /// <summary>
        /// No scope is registered with a resource in this stand-in, so scopes give no resources.
        /// </summary>
        protected virtual Task<IEnumerable<string>> GetResourcesAsync(ImmutableArray<string> scopes)
        {
            return Task.FromResult(Enumerable.Empty<string>());
        }
    }

    public class ClaimsPrincipalManager
    {
        public Task HandleAsync(OpenIddictRequest request, ClaimsPrincipal principal)
        {
            // Every claim goes to both tokens here; ABP's default handler picks destinations by
            // claim type and granted scopes, keeping most claims out of the identity token.
            foreach (var claim in principal.Claims)
            {
                claim.SetDestinations(OpenIddictConstants.Destinations.AccessToken, OpenIddictConstants.Destinations.IdentityToken);
            }
            return Task.CompletedTask;
        }
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    public class TokenController(UserManager<IdentityUser> userManager, IEnumerable<ITokenExtensionGrant> grants)
        : AbpOpenIdDictControllerBase
    {
        [HttpPost("connect/token"), IgnoreAntiforgeryToken]
        public async Task<IActionResult> HandleAsync()
        {
            var request = HttpContext.GetOpenIddictServerRequest();
            // Refresh-token and other standard grants that ABP handles itself fall through to the
            // extension lookup here and are refused.
            if (!request.IsPasswordGrantType())
            {
                var grant = grants.FirstOrDefault(g => g.Name == request.GrantType);
                return grant == null
                    ? Refuse(OpenIddictConstants.Errors.UnsupportedGrantType, $"{request.GrantType} is not supported.")
                    : await grant.HandleAsync(new ExtensionGrantContext(HttpContext, request));
            }

            var user = await userManager.FindByNameAsync(request.Username ?? "");
            if (user == null || !await userManager.CheckPasswordAsync(user, request.Password ?? ""))
            {
                return Refuse(OpenIddictConstants.Errors.InvalidGrant, "Invalid username or password!");
            }

            var identity = new ClaimsIdentity(TokenValidationParameters.DefaultAuthenticationType);
            identity.AddClaim(new Claim(AbpClaimTypes.UserId, user.Id.ToString()));
            identity.AddClaim(new Claim(AbpClaimTypes.UserName, user.UserName ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.Name, user.Name ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.Email, user.Email ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.PhoneNumber, user.PhoneNumber ?? ""));
            foreach (var role in await userManager.GetRolesAsync(user))
            {
                identity.AddClaim(new Claim(AbpClaimTypes.Role, role));
            }
            var principal = new ClaimsPrincipal(identity);
            principal.SetScopes(request.GetScopes());
            principal.SetResources(await GetResourcesAsync(request.GetScopes()));
            await OpenIddictClaimsPrincipalManager.HandleAsync(request, principal);
            return SignIn(principal, OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        private ForbidResult Refuse(string error, string description)
        {
            return Forbid(new AuthenticationProperties(new Dictionary<string, string>
            {
                [OpenIddictServerAspNetCoreConstants.Properties.Error] = error,
                [OpenIddictServerAspNetCoreConstants.Properties.ErrorDescription] = description
            }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }
    }
}

namespace Volo.Abp.OpenIddict
{
    public class AbpOpenIddictModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            PreConfigure<IMvcBuilder>(mvc => Volo.Abp.AspNetCore.Mvc.MvcBuilderExtensions.AddApplicationPartIfNotExists(mvc, typeof(AbpOpenIddictModule).Assembly));
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddOpenIddict()
                .AddServer(options =>
                {
                    options.SetTokenEndpointUris("connect/token");
                    options.AllowPasswordFlow().AllowCustomFlow("WeChatMiniProgramStoreGrantType");
                    options.AcceptAnonymousClients();
                    options.AddEphemeralEncryptionKey().AddEphemeralSigningKey();
                    options.EnableDegradedMode();
                    options.AddEventHandler<ValidateTokenRequestContext>(handler => handler.UseInlineHandler(_ => default));
                    options.UseAspNetCore().EnableTokenEndpointPassthrough().DisableTransportSecurityRequirement();
                })
                .AddValidation(options =>
                {
                    options.UseLocalServer();
                    options.UseAspNetCore();
                });
            context.Services.AddAuthentication(OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);
        }
    }
}
