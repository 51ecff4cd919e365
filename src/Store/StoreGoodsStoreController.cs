/*
 * Serves store-side goods management: paging, create, update, delete, detail, introduction text,
 * listing status and recommendation flag. Each action is forwarded to IStoreGoodsStoreAppService,
 * and its result is returned as is. Every action needs the class policy Store.Store.StoreGoods.
 * ASP.NET Core requires every Authorize policy on both the class and the action to pass, so the
 * write actions need two policies. The status and recommendation actions ask for
 * Store.Admin.StoreGoods.Update, so a caller must hold that admin policy together with the store
 * policy.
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

[Area("store")]
[RemoteService(Name = "Store")]
[Route("api/store/store/store-goods")]
[Authorize("Store.Store.StoreGoods")]
public class StoreGoodsStoreController : StoreController
{
    protected readonly IStoreGoodsStoreAppService _storeGoodsStoreAppService;

    public StoreGoodsStoreController(IStoreGoodsStoreAppService storeGoodsStoreAppService)
    {
        _storeGoodsStoreAppService = storeGoodsStoreAppService;
    }

    /// <summary>
    /// 商品分页
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.Store.StoreGoods")]
    [HttpGet("page")]
    public async Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input)
    {
        return await _storeGoodsStoreAppService.GetGoodsPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 商品创建
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.Store.StoreGoods.Create")]
    [HttpPost]
    public async Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(StoreGoodsCreateRequestDto input)
    {
        return await _storeGoodsStoreAppService.CreateGoodsAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 商品修改
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.Store.StoreGoods.Update")]
    [Route("{id}")]
    [HttpPut]
    public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id,StoreGoodsUpdateRequestDto input)
    {
        return await _storeGoodsStoreAppService.UpdateGoodsAsync(id,input).ConfigureAwait(false);
    }

    /// <summary>
    /// 商品删除
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Authorize("Store.Store.StoreGoods.Delete")]
    [Route("{id}")]
    [HttpDelete]
    public async Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id)
    {
        return await _storeGoodsStoreAppService.DeleteGoodsAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 商品详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpGet]
    public async Task<StoreGoodsDetailDto> GetGoodsAsync(Guid id)
    {
        return await _storeGoodsStoreAppService.GetGoodsAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns a bare string produced by the service for the goods id rather than a DTO. The
    /// introduce/ prefix keeps this route apart from the plain {id} detail route.
    /// </summary>
    [Route("introduce/{id}")]
    [HttpGet]
    public async Task<string> GetGoodsIntroduceAsync(Guid id)
    {
        return await _storeGoodsStoreAppService.GetGoodsIntroduceAsync(id).ConfigureAwait(false);
    }
    /// <summary>
    /// 商品上下架
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.Admin.StoreGoods.Update")]
    [Route("status/{id}")]
    [HttpPut]
    public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id,GoodsStatusRequestDto input)
    {
        return await _storeGoodsStoreAppService.UpdateGoodsStatusAsync(id,input).ConfigureAwait(false);
    }

    /// <summary>
    /// 商品推荐
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.Admin.StoreGoods.Update")]
    [Route("isrecommend/{id}")]
    [HttpPut]
    public async Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id,GoodsIsRecommendRequestDto input)
    {
        return await _storeGoodsStoreAppService.UpdateIsRecommendGoodsAsync(id,input).ConfigureAwait(false);
    }
}
