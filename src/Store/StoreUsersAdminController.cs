/*
 * Turns on nullable reference annotations for this file. The controller exposes admin-side access
 * to store users: the current user, invite codes for a given store, paging, review and single-user
 * reads. Each of these is forwarded to IStoreUsersAdminAppService. The class policy
 * Store.Admin.StoreUsers guards every action. Invite creation also needs the Create policy, and
 * review also needs the Update policy.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using QuaviNia.XTime.Store.Store.Admin;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize("Store.Admin.StoreUsers")]
[Route("api/store/admin/store-users")]
public class StoreUsersAdminController : StoreController
{
    private readonly IStoreUsersAdminAppService _storeUsersAdminAppService;

    public StoreUsersAdminController(IStoreUsersAdminAppService storeUsersAdminAppService)
    {
        _storeUsersAdminAppService = storeUsersAdminAppService;
    }

    /// <summary>
    /// The literal current-user segment outranks {id} in route precedence. No input is taken, so
    /// the service alone determines which record is returned.
    /// </summary>
    [HttpGet]
    [Route("current-user")]
    public virtual async Task<StoreUsersDto> GetCurrentUserAsync()
    {
        return await _storeUsersAdminAppService.GetCurrentUserAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// storeId is not in the route template, so it binds from the query string. The Create policy
    /// is required on top of the class policy.
    /// </summary>
    [Authorize("Store.Admin.StoreUsers.Create")]
    [Route("invite")]
    [HttpGet]
    public virtual async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid storeId)
    {
        return await _storeUsersAdminAppService.CreateStoreInviteCodeAsync(storeId).ConfigureAwait(false);
    }

    /// <summary>
    /// Repeats the class policy, so paging needs no permission beyond what every action here
    /// already requires.
    /// </summary>
    [Authorize("Store.Admin.StoreUsers")]
    [Route("page")]
    [HttpGet]
    public virtual async Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input)
    {
        return await _storeUsersAdminAppService.GetPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// Review is a PUT on {id} that needs Store.Admin.StoreUsers.Update. The service receives the
    /// id and the update DTO unchanged.
    /// </summary>
    [Authorize("Store.Admin.StoreUsers.Update")]
    [Route("{id}")]
    [HttpPut]
    public virtual async Task<StoreUsersUpdateResponseDto> ReviewAsync(Guid id,StoreUsersUpdateDto input)
    {
        return await _storeUsersAdminAppService.ReviewAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// This GET on {id} also binds a StoreUsersRequest input, unlike the store-side GetAsync, which
    /// takes only the id.
    /// </summary>
    [Authorize("Store.Admin.StoreUsers")]
    [Route("{id}")]
    [HttpGet]
    public virtual async Task<StoreUsersDto> GetAsync(Guid id,StoreUsersRequest input)
    {
        return await _storeUsersAdminAppService.GetAsync(id,input).ConfigureAwait(false);
    }
}
