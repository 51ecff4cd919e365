/*
 * Serves public store listings: a paged list, a paged special-column view and a single-store
 * lookup, all through IStoresPublicAppService. No authorization attribute is on this class. The
 * single-store lookup is the only action that makes two service calls.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Route("api/store/public/stores")]
public class StoresPublicController : StoreController
{
    private readonly IStoresPublicAppService _storesPublicAppService;

    public StoresPublicController(IStoresPublicAppService storesPublicAppService)
    {
        _storesPublicAppService = storesPublicAppService;
    }

    [HttpGet]
    [Route("page")]
    public async Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input)
    {
        return await _storesPublicAppService.GetPageAsync(input).ConfigureAwait(false);
    }

    [HttpGet]
    [Route("special-column-page")]
    public virtual async Task<PagedResultDto<StoresSpecialColumnsPageResponseDto>>
        GetSpecialColumnPageAsync(StoresPageRequestDto input)
    {
        return await _storesPublicAppService.GetSpecialColumnPageAsync(input).ConfigureAwait(false);
    }


    /// <summary>
    /// The literal page and special-column-page segments take precedence over {id}, so those paths
    /// never reach this action.
    /// </summary>
    [HttpGet]
    [Route("{id}")]
    public virtual async Task<StoresDto> SelectAsync(Guid id)
    {
        // The store is read first. If this call throws, the view-count update below never runs.
        var res = await _storesPublicAppService.SelectAsync(id).ConfigureAwait(false);
        // Adds 1 to the view count after the read, so the returned DTO was fetched before this
        // visit's increment. The two service calls are separate awaits, and nothing here joins
        // them into one unit.
        await _storesPublicAppService.UpdateViewCountAsync(id, 1).ConfigureAwait(false);
        return res;
    }
}
