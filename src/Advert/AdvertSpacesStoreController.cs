/*
 * Exposes a single GET endpoint that pages advert spaces for store users. It hands the bound
 * request straight to the injected store application service and returns that service's paged
 * result unchanged.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Advert;
using QuaviNia.XTime.Store.Advert.Store.Dtos;

namespace QuaviNia.XTime.Store.Advert
{
    /// <summary>
    /// Only read access is exposed here, and it needs the StoreAdverts policy.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/store-advert-spaces")]
    [Authorize("Store.Store.StoreAdverts")]
    public class AdvertSpacesStoreController
    {
        /// <summary>
        /// Set once by the constructor from dependency injection and used by the only action.
        /// </summary>
        private IAdvertSpacesStoreAppService _advertSpacesStoreAppService;

        public AdvertSpacesStoreController(IAdvertSpacesStoreAppService advertSpacesStoreAppService)
        {
            _advertSpacesStoreAppService = advertSpacesStoreAppService;
        }

        /// <summary>
        /// 分页查询广告位列表
        /// </summary>
        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<AdvertSpacesPageDto>> GetPageAsync(AdvertSpacesPageRequestDto input)
        {
            // The controller does no paging or filtering of its own, so the page size, order and
            // filters are whatever the service applies to the input.
            return await _advertSpacesStoreAppService.GetPageAsync(input);
        }
    }
}
