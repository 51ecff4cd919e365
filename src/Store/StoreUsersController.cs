/*
 * Lets any authenticated user look up store information for an invite code and submit a join
 * application, both through IStoreUsersAppService. The class-level [Authorize] names no policy, so
 * authentication alone is required.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Store.App.Dtos;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize]
[Route("api/store/app/store-users")]
public class StoreUsersController : StoreController
{
    private readonly IStoreUsersAppService _storeUsersAppService;

    public StoreUsersController(IStoreUsersAppService storeUsersAppService)
    {
        _storeUsersAppService = storeUsersAppService;
    }

    /// <summary>
    /// The attributes declare code as required and 3 to 50 characters long. In the messages, {0} is
    /// the field name and {1} is the length limit. code is not in the route, so it binds from the
    /// query string.
    /// </summary>
    [HttpGet]
    [Route("invite-store-info")]
    public virtual async Task<StoreInviteCodeInfo> SelectBeJoinStoreInfoAsync([Required(ErrorMessage = "{0}不能为空。")]
        [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")] string code)
    {
        return await _storeUsersAppService.SelectBeJoinStoreInfoAsync(code).ConfigureAwait(false);
    }
    
    /// <summary>
    /// The application DTO goes to the service unchanged. The controller does not tie it to an
    /// earlier invite lookup.
    /// </summary>
    [HttpPost]
    [Route("apply")]
    public virtual async Task<StoreUsersJoinStoreApplyResponseDto> CreateJoinStoreApplyAsync(StoreUsersJoinStoreApplyRequestDto input)
    {
        return await _storeUsersAppService.CreateJoinStoreApplyAsync(input).ConfigureAwait(false);
    }
}
