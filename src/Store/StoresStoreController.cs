/*
 * Lets a store user read, create and update a store through IStoresStoreAppService. All actions
 * fall under the Store.Store.Stores policy, with the Create and Update policies added for the
 * writes. No action takes a store id, so the service decides which store GetAsync and UpdateAsync
 * act on.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize("Store.Store.Stores")]
[Route("api/store/store/stores")]
public class StoresStoreController : StoreController
{
    private readonly IStoresStoreAppService _storesStoreAppService;

    public StoresStoreController(IStoresStoreAppService storesStoreAppService)
    {
        _storesStoreAppService = storesStoreAppService;
    }

    [HttpGet]
    public async Task<StoresDto> GetAsync()
    {
        return await _storesStoreAppService.GetAsync().ConfigureAwait(false);
    }

    [HttpPost]
    [Authorize("Store.Store.Stores.Create")]
    public async Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input)
    {
        return await _storesStoreAppService.InsertAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// A PUT on the controller root with only a body DTO, unlike the admin update, which takes the
    /// id from the route.
    /// </summary>
    [HttpPut]
    [Authorize("Store.Store.Stores.Update")]
    public async Task<StoresUpdateResponseDto> UpdateAsync(StoresUpdateDto input)
    {
        return await _storesStoreAppService.UpdateAsync(input).ConfigureAwait(false);
    }

}
