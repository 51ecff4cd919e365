using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Identity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.OpenIddict.Controllers;
using Volo.Abp.OpenIddict.ExtensionGrantTypes;
using Volo.Abp.Security.Claims;

namespace QuaviNia.XTime.Store.Grants
{
    /// <summary>
    /// Handles the WeChatMiniProgramStoreGrantType token request: it turns a WeChat login code into
    /// a customer and signs that user in. It derives from the OpenIddict controller base to reuse
    /// Forbid and SignIn.
    /// </summary>
    public class StoreWeChatMiniProgramExtensionGrant : AbpOpenIdDictControllerBase, ITokenExtensionGrant, ITransientDependency
    {

        private readonly ILogger<StoreWeChatMiniProgramExtensionGrant> _logger;
        private readonly IGrantAppService _grantAppService;
        private readonly IdentityRoleManager _roleManager;
        private readonly ICurrentTenant _currentTenant;

        /// <summary>
        /// The token endpoint matches this against grant_type. It must equal the custom flow
        /// allowed on the OpenIddict server.
        /// </summary>
        public string Name => "WeChatMiniProgramStoreGrantType";

        public StoreWeChatMiniProgramExtensionGrant(ILogger<StoreWeChatMiniProgramExtensionGrant> logger,
            IGrantAppService grantAppService,
            IdentityRoleManager roleManager,
            ICurrentTenant currentTenant)
        {
            _logger = logger;
            _grantAppService = grantAppService;
            _roleManager = roleManager;
            _currentTenant = currentTenant;
        }

        public async Task<IActionResult> HandleAsync(ExtensionGrantContext context)

        {
            // client_id and clientId are separate parameters. clientId carries the tenant id that
            // is parsed below.
            var code = context.Request?.GetParameter("code").ToString();
            var clientId = context.Request?.GetParameter("client_id").ToString();
            var inviter = context.Request?.GetParameter("inviter").ToString();
            var applicationClientId = context.Request?.GetParameter("clientId").ToString();
            var storeIdStr = context.Request?.GetParameter("storeId").ToString();
            _logger.LogInformation("code:{Code},clientId:{ClientId},inviter:{Inviter},applicationClientId:{ApplicationClientId},storeId:{storeIdStr}", code, clientId, inviter, applicationClientId, storeIdStr);

            try
            {
                // A missing or malformed clientId or storeId throws here and ends in the Forbid of
                // the catch block.
                var tenantId = Guid.Parse(applicationClientId);
                // With no storeId, Guid.Empty is passed on rather than null.
                var storeId = Guid.Empty;
                if (!string.IsNullOrEmpty(storeIdStr))
                {
                    storeId = Guid.Parse(storeIdStr);
                }



                var iUser = await _grantAppService.GetCustomerForWeChat(tenantId, inviter, code,storeId).ConfigureAwait(false);

                _logger.LogInformation($"iUser:{iUser}");

                // A null user means the code resolved to no customer, so the client gets a Forbid
                // whose error names the code.
                if (iUser == null)
                {
                    return Forbid(new AuthenticationProperties(new Dictionary<string, string>
                    {
                        [OpenIddictServerAspNetCoreConstants.Properties.Error] = $"微信快捷登录失败 Code:{code}",
                    }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
                }

                _logger.LogInformation($"GetCustomerForWeChat完毕,UserId:{iUser}");

                // Giving the identity an authentication type makes it count as authenticated.
                var principal =
                    await CreateUserPrincipal(iUser, TokenValidationParameters.DefaultAuthenticationType).ConfigureAwait(false);
                _logger.LogInformation("principal");
                principal.SetScopes(context.Request.GetScopes());
                _logger.LogInformation("SetScopes");
                principal.SetResources(await GetResourcesAsync(context.Request.GetScopes()).ConfigureAwait(false));
                _logger.LogInformation("SetResources");
                // Sets the destinations of the claims. Claims without a destination do not reach
                // the issued tokens.
                await OpenIddictClaimsPrincipalManager.HandleAsync(context.Request, principal).ConfigureAwait(false);
                _logger.LogInformation("OpenIddictClaimsPrincipalManager.HandleAsync");
                return SignIn(principal, OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
            }
            catch (Exception exception)
            {
                // Any failure, parse errors included, becomes a Forbid whose error text carries
                // the exception message.
                _logger.LogError(exception, "门店小程序微信登陆失败");
                return Forbid(new AuthenticationProperties(new Dictionary<string, string>
                {
                    [OpenIddictServerAspNetCoreConstants.Properties.Error] = $"微信快捷登录失败:{exception.Message}",
                }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
            }
        }


        /// <summary>
        /// Builds the principal from the user's roles and profile fields. Null strings become empty
        /// claim values.
        /// </summary>
        private async Task<ClaimsPrincipal> CreateUserPrincipal(IdentityUser iUser,
            string claimsIdentityName = "USLOGININFO")
        {
            var identity = new ClaimsIdentity(claimsIdentityName);
            // When Roles is null, no role claim is added and sign-in still goes ahead.
            if (iUser.Roles != null)
            {
                _logger.LogInformation("角色不为空,UserId:{UserId}", iUser.Id);
                foreach (var identityUserRole in iUser.Roles)
                {
                    _logger.LogInformation("identityUserRoleId:{IdentityUserRoleId}", identityUserRole.RoleId);
                    // A role id that resolves to no role is skipped rather than treated as an
                    // error.
                    var role = await _roleManager.GetByIdAsync(identityUserRole.RoleId).ConfigureAwait(false);
                    if (role != null)
                    {
                        _logger.LogInformation("roleName:{RoleName}", role.Name);
                        identity.AddClaim(new Claim(AbpClaimTypes.Role, role.Name));
                    }
                }
            }
            else
                _logger.LogInformation("角色为空,UserId:{UserId}", iUser.Id);

            identity.AddClaim(new Claim(AbpClaimTypes.Email, iUser.Email ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.EmailVerified, iUser.EmailConfirmed.ToString()));
            identity.AddClaim(new Claim(AbpClaimTypes.PhoneNumber, iUser.PhoneNumber ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.PhoneNumberVerified, iUser.PhoneNumberConfirmed.ToString()));
            identity.AddClaim(new Claim(AbpClaimTypes.UserName, iUser.UserName ?? ""));
            identity.AddClaim(new Claim(AbpClaimTypes.UserId, iUser.Id.ToString()));
            identity.AddClaim(new Claim(AbpClaimTypes.Name, iUser.Name ?? ""));

            _logger.LogInformation("TenantId:{TenantId}",_currentTenant.Id);
            // With no current tenant, Id is null and Nullable.ToString gives an empty claim value.
            identity.AddClaim(new Claim(AbpClaimTypes.TenantId, _currentTenant.Id.ToString()));

            return new ClaimsPrincipal(identity);
        }
    }
}
