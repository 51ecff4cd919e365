/*
 * Customer-facing after-sales endpoints under the refund route: one creates an after-sales order,
 * the other receives refund callbacks for a payment channel. Both simply await the after-sales app
 * service and pass its result or completion back.
 */
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.Store.App;
using QuaviNia.XTime.Store.Store.App.Dtos;

namespace QuaviNia.XTime.Store.Store;

/// <summary>
/// 商城 售后接口（新版）
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/app/store-after-sales/refund")]
public class StoreAfterSalesOrdersController : StoreController
{
    private readonly IStoreAfterSalesOrdersAppService _storeAfterSalesOrdersAppService;
    public StoreAfterSalesOrdersController(IStoreAfterSalesOrdersAppService storeAfterSalesOrdersAppService)
    {
        _storeAfterSalesOrdersAppService = storeAfterSalesOrdersAppService;
    }

    /// <summary>
    /// 商城用户端创建售后单
    /// </summary>
    [Authorize("Store.AfterSales.Create")]
    [HttpPost("apply")]
    public async Task<CreateShopAfterSalesOrderResponseDto> StoreCreateAfterSalesOrderAsync(CreateStoreAfterSalesOrderRequestDto input)
    {
        // Requires the Store.AfterSales.Create policy; the request DTO is a store type while the
        // response DTO is from the Shop namespace.
        return await _storeAfterSalesOrdersAppService.StoreCreateAfterSalesOrderAsync(input);
    }

    /// <summary>
    /// 退款售后回调 推送地址（控制器）
    /// </summary>
    [HttpPost("callback/{paymentChannelsId}")]
    [AllowAnonymous]
    public async Task StoreAfterSaleOrderPaySplitRefundCallBackAsync(string paymentChannelsId)
    {
        // Marked [AllowAnonymous], so no signed-in user is needed; only the paymentChannelsId
        // route value is passed on, and the action itself reads nothing else from the request.
        await _storeAfterSalesOrdersAppService.StoreAfterSaleOrderPaySplitRefundCallBackAsync(paymentChannelsId);
    }
}
