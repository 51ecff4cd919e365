/*
 * Gives store users create, read, update, delete and paging of adverts, with each action
 * forwarding to one injected application service. Every request needs the class-level StoreAdverts
 * policy. Create, update and delete also carry their own finer policy, and ASP.NET Core requires
 * both policies to pass.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Advert;
using QuaviNia.XTime.Store.Advert.Store.Dtos;

namespace QuaviNia.XTime.Store.Advert
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/store-adverts")]
    [Authorize("Store.Store.StoreAdverts")]
    public class AdvertsStoreController
    {
        private IAdvertsStoreAppService _advertsStoreAppService;

        public AdvertsStoreController(IAdvertsStoreAppService advertsStoreAppService)
        {
            _advertsStoreAppService = advertsStoreAppService;
        }

        /// <summary>
        /// Attribute routing prefers the literal "page" segment over the "{id}" parameter, so GET
        /// .../page reaches GetPageAsync and is never bound here as a Guid.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public async Task<AdvertsDto> SelectAsync(Guid id)
        {
            return await _advertsStoreAppService.SelectAsync(id);
        }

        /// <summary>
        /// A caller needs both StoreAdverts and StoreAdverts.Delete, because the class and action
        /// policies are checked together.
        /// </summary>
        [HttpDelete]
        [Route("{id}")]
        [Authorize("Store.Store.StoreAdverts.Delete")]
        public async Task DeleteAsync(Guid id)
        {
            await _advertsStoreAppService.DeleteAsync(id);
        }

        [HttpPut]
        [Route("{id}")]
        [Authorize("Store.Store.StoreAdverts.Update")]
        public async Task<AdvertsUpdateResponseDto> UpdateAsync(Guid id, AdvertsUpdateDto input)
        {
            return await _advertsStoreAppService.UpdateAsync(id, input);
        }

        /// <summary>
        /// This action has no route template, so a POST to the controller's base route lands here.
        /// </summary>
        [HttpPost]
        [Authorize("Store.Store.StoreAdverts.Create")]
        public async Task<AdvertsCreateResponseDto> CreateAsync(AdvertsCreateDto input)
        {
            return await _advertsStoreAppService.CreateAsync(input);
        }

        /// <summary>
        /// 分页查询广告列表
        /// </summary>
        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<AdvertsPageDto>> GetPageAsync(AdvertsPageRequestDto input)
        {
            return await _advertsStoreAppService.GetPageAsync(input);
        }
    }
}
