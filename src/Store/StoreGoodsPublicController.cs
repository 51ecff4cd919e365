/*
 * Routes public store-goods requests to IStoreGoodsPublicAppService. Each action passes its bound
 * arguments straight to the matching service method and returns the result unchanged. No
 * authorization attribute appears on this class.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Public.Dtos;
namespace QuaviNia.XTime.Store.Store;
[Area("store")]
[RemoteService(Name = "Store")]
[Route("api/store/public/store-goods")]
public class StoreGoodsPublicController : StoreController
{
        /// <summary>
        /// Injected once through the constructor and shared by every action; the controller adds no
        /// logic of its own around the service calls.
        /// </summary>
        private readonly IStoreGoodsPublicAppService _storeGoodsPublicAppService;

        public StoreGoodsPublicController(IStoreGoodsPublicAppService storeGoodsPublicAppService)
        {
            _storeGoodsPublicAppService = storeGoodsPublicAppService;
        }
        [HttpGet("sku/page")]
        public async Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(StoreGoodSkuPageRequestDto input)
        {
            return await _storeGoodsPublicAppService.GetGoodSkuPageAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        /// The literal templates sku, sku/page and sku/reviews/page take precedence over this {id}
        /// template under ASP.NET Core route precedence, so those paths never bind here. The route
        /// id and the query-bound input go to the service together.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<GoodsDetailDto> GetAsync(Guid id, StoreGoodsDetailRequestDto input)
        {
            return await _storeGoodsPublicAppService.GetAsync(id, input).ConfigureAwait(false);
        }
        [HttpPost("goods-sku")]
        public async Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(StoreGoodsBySkuRequestDto input)
        {
            return await _storeGoodsPublicAppService.GetShopGoodsBySKUAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        /// Sits on the same sku prefix as the page endpoints but with no further segment, so only a
        /// bare sku path reaches it.
        /// </summary>
        [HttpGet("sku")]
        public async Task<GoodsDetailDto> GetGoodsInfoBySkuCode(StoreGoodsDetailBySkuCodeRequestDto input)
        {
            return await _storeGoodsPublicAppService.GetGoodsInfoBySkuCode(input).ConfigureAwait(false);
        }
        [HttpGet("sku/reviews/page")]
        public async Task<ShopGoodsSkuReviewsPageResponseDto> GetShopGoodsSkuReviewsPageAsync(StoreGoodsSkuReviewsPageRequestDto input)
        {
            return await _storeGoodsPublicAppService.GetShopGoodsSkuReviewsPageAsync(input).ConfigureAwait(false);
        }
}
