/*
 * Lets store staff list, inspect and change orders. Each request goes to IStoreOrdersStoreService
 * and its result is returned. Reading needs only the class policy Store.Store.StoreOrders. Every
 * change (status, remark, price, address, close) also needs Store.Admin.StoreOrders.Update,
 * because ASP.NET Core requires each Authorize policy on both class and action to pass. Each
 * change targets one order by the Guid in its route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Store.Store.Store;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Authorize("Store.Store.StoreOrders")]
[Route("api/store/store/store-orders")]
public class StoreOrdersStoreController : StoreController
{

    private readonly IStoreOrdersStoreService _storeOrdersStoreService;

    public StoreOrdersStoreController(IStoreOrdersStoreService storeOrdersStoreService)
    {
        _storeOrdersStoreService = storeOrdersStoreService;
    }

    /// <summary>
    /// 查询订单分页
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    public async Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input)
    {
        return await _storeOrdersStoreService.GetOrdersPageAsync(input).ConfigureAwait(false);
    }
    /// <summary>
    /// 修改订单状态
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("status/{id}")]
    [HttpPut]
    [Authorize("Store.Admin.StoreOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input)
    {
        return await _storeOrdersStoreService.UpdateOrderStatusAsync(id, input).ConfigureAwait(false);
    }
    /// <summary>
    /// 备注订单
    /// </summary>
    /// <param name="id">备注ID</param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("remark/{id}")]
    [HttpPut]
    [Authorize("Store.Admin.StoreOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input)
    {
        return await _storeOrdersStoreService.UpdateOrderRemarkAsync(id, input).ConfigureAwait(false);
    }
    /// <summary>
    /// 修改订单价格
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("price/{id}")]
    [HttpPut]
    [Authorize("Store.Admin.StoreOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input)
    {
        return await _storeOrdersStoreService.UpdateOrderPriceAsync(id, input).ConfigureAwait(false);
    }
    /// <summary>
    /// 修改订单收获地址
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("address/{id}")]
    [HttpPut]
    [Authorize("Store.Admin.StoreOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input)
    {
        return await _storeOrdersStoreService.UpdateOrderAddressAsync(id, input).ConfigureAwait(false);
    }
    /// <summary>
    /// 获取订单详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpGet]
    public async Task<OrdersDto> GetOrderAsync(Guid id)
    {
        return await _storeOrdersStoreService.GetOrderAsync(id).ConfigureAwait(false);
    }
    /// <summary>
    /// 关闭订单
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpPut]
    [Authorize("Store.Admin.StoreOrders.Update")]
    public async Task<string> CloseOrderAsync(Guid id)
    {
        return await _storeOrdersStoreService.CloseOrderAsync(id).ConfigureAwait(false);
    }

}
