/*
 * Store-side management of a store's users: the current user for a channel, paging, reading,
 * updating and issuing invite codes. Each action is delegated to IStoreUsersStoreAppService. Every
 * action needs Store.Store.StoreUsers, and update and invite also need their own Update and Create
 * policies. Unlike the admin invite action, this one takes no store id, which leaves the target
 * store to the service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize("Store.Store.StoreUsers")]
[Route("api/store/store/store-users")]
public class StoreUsersStoreController : StoreController
{
    private readonly IStoreUsersStoreAppService _storeUsersStoreAppService;

    public StoreUsersStoreController(IStoreUsersStoreAppService storeUsersStoreAppService)
    {
        _storeUsersStoreAppService = storeUsersStoreAppService;
    }

    /// <summary>
    /// channelId is not part of the route, so it binds from the query string and is passed to the
    /// service as is.
    /// </summary>
    [HttpGet]
    [Route("current-user")]
    public virtual async Task<StoreUsersCurrentDto> GetCurrentUserAsync(Guid channelId)
    {
        return await _storeUsersStoreAppService.GetCurrentUserAsync(channelId).ConfigureAwait(false);
    }
    

    /// <summary>
    /// The literal page segment outranks {id}, so a GET to page never reaches GetAsync.
    /// </summary>
    [Route("page")]
    [HttpGet]
    public virtual async Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input)
    {
        return await _storeUsersStoreAppService.GetPageAsync(input).ConfigureAwait(false);
    }

    [Route("{id}")]
    [HttpGet]
    public virtual async Task<StoreUsersDto> GetAsync(Guid id)
    {
        return await _storeUsersStoreAppService.GetAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// Shares its route with GetAsync but uses PUT, and needs Store.Store.StoreUsers.Update as well
    /// as the class policy.
    /// </summary>
    [Authorize("Store.Store.StoreUsers.Update")]
    [Route("{id}")]
    [HttpPut]
    public virtual async Task<StoreUsersUpdateResponseDto> UpdateAsync(Guid id,
        StoreUsersUpdateDto input)
    {
        return await _storeUsersStoreAppService.UpdateAsync(id, input).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Takes no input at all; whatever identifies the store for the new code is resolved inside the
    /// service.
    /// </summary>
    [Authorize("Store.Store.StoreUsers.Create")]
    [Route("invite")]
    [HttpGet]
    public virtual async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCode()
    {
        return await _storeUsersStoreAppService.CreateStoreInviteCode().ConfigureAwait(false);
    }
}
