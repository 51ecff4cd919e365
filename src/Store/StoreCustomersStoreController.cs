/*
 * Store-side customer endpoints: page customers, fetch one, update one and create an invite code,
 * each delegating to the customers store app service. The class policy Store.Store.StoreCustomers
 * applies to all actions. Because ASP.NET Core requires every Authorize on the path to pass,
 * updating also needs the .Update policy.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;

namespace QuaviNia.XTime.Store.Store;

/// <summary>
/// 用户信息 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Authorize("Store.Store.StoreCustomers")]
[Route("api/store/store/store-customers")]
public class StoreCustomersStoreController : StoreController
{
    /// <summary>
    /// 用户信息
    /// </summary>
    private readonly IStoreCustomersStoreAppService _storeCustomersStoreAppService;
    public StoreCustomersStoreController(IStoreCustomersStoreAppService storeCustomersStoreAppService)
    {
        _storeCustomersStoreAppService = storeCustomersStoreAppService;
    }

    [HttpGet, Route("page")]
    public virtual async Task<PagedResultDto<StoreCustomersPageResponseDto>> GetPageAsync(StoreCustomersPageRequestDto input)
    {
        return await _storeCustomersStoreAppService.GetPageAsync(input);
    }

    /// <summary>
    /// Lookup criteria arrive as StoreCustomersRequestDto rather than a bare id, and the DTO goes
    /// to the service unchanged.
    /// </summary>
    [HttpGet, Route("{id}")]
    public virtual async Task<StoreCustomersDto> GetAsync(StoreCustomersRequestDto input)
    {
        return await _storeCustomersStoreAppService.GetAsync(input);
    }

    /// <summary>
    /// The "{id}" route segment is the customer's user id.
    /// </summary>
    [HttpPut, Route("{id}")]
    [Authorize("Store.Store.StoreCustomers.Update")]
    public virtual async Task<StoreCustomersUpdateResponseDto> UpdateAsync([FromRoute(Name = "id")] Guid userId, StoreCustomersUpdateDto input)
    {
        return await _storeCustomersStoreAppService.UpdateAsync(userId, input);
    }

    /// <summary>
    /// 创建邀请码
    /// </summary>
    /// <param name="channelId"></param>
    /// <returns></returns>
    [Authorize("Store.Store.StoreCustomers")]
    [Route("invite")]
    [HttpGet]
    public virtual async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid channelId)
    {
        // The attribute repeats the class-level policy, so no extra permission is needed;
        // channelId has no route segment and binds from the query string of GET .../invite.
        return await _storeCustomersStoreAppService.CreateStoreInviteCodeAsync(channelId);
    }
}
