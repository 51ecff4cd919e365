/*
 * Admin endpoints for stores: read one, page, create, update, and set the hot or top flags. Each
 * is delegated to IStoresAdminAppService. Store.Admin.Stores guards every action. Creation also
 * needs Store.Admin.Stores.Create, and every change, including the two flag actions, also needs
 * Store.Admin.Stores.Update.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Store.Admin;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize("Store.Admin.Stores")]
[Route("api/store/admin/stores")]
public class StoresAdminController : StoreController
{
    private readonly IStoresAdminAppService _storesAdminAppService;

    public StoresAdminController(IStoresAdminAppService storesAdminAppService)
    {
        _storesAdminAppService = storesAdminAppService;
    }

    /// <summary>
    /// This {id} template sits beside the literal page route, and literal segments take precedence,
    /// so page is never parsed as a store id.
    /// </summary>
    [HttpGet]
    [Route("{id}")]
    public async Task<StoresDto> GetAsync(Guid id)
    {
        return await _storesAdminAppService.GetAsync(id).ConfigureAwait(false);
    }

    [HttpGet]
    [Route("page")]
    public async Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input)
    {
        return await _storesAdminAppService.GetPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// A POST on the controller root creates a store from input and returns the service's response
    /// DTO.
    /// </summary>
    [HttpPost]
    [Authorize("Store.Admin.Stores.Create")]
    public async Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input)
    {
        return await _storesAdminAppService.InsertAsync(input).ConfigureAwait(false);
    }

    [HttpPut]
    [Authorize("Store.Admin.Stores.Update")]
    [Route("{id}")]
    public async Task<StoresUpdateResponseDto> UpdateAsync(Guid id, StoresUpdateDto input)
    {
        return await _storesAdminAppService.UpdateAsync(id, input).ConfigureAwait(false);
    }
    
    /// <summary>
    /// The flag actions return no value. Their is-hot/ and is-top/ prefixes keep them from matching
    /// the plain PUT {id} of UpdateAsync.
    /// </summary>
    [HttpPut]
    [Authorize("Store.Admin.Stores.Update")]
    [Route("is-hot/{id}")]
    public virtual async Task UpdateIsHotAsync(Guid id, StoresIsHotUpdateDto input)
    {
        await _storesAdminAppService.UpdateIsHotAsync(id, input).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Mirrors UpdateIsHotAsync, with its own DTO for the top flag.
    /// </summary>
    [HttpPut]
    [Authorize("Store.Admin.Stores.Update")]
    [Route("is-top/{id}")]
    public virtual async Task UpdateIsTopAsync(Guid id, StoresIsTopUpdateDto input)
    {
        await _storesAdminAppService.UpdateIsTopAsync(id, input).ConfigureAwait(false);
    }
}
