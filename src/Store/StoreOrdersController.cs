/*
 * Handles the app side of store orders: placing an order, paying it, and two payment-channel
 * callbacks, each delegated to IStoreOrdersAppService. The class-level [Authorize] requires an
 * authenticated user for order creation and payment. The two callback actions carry
 * [AllowAnonymous], which lets them run with no signed-in user. From the request, those callbacks
 * bind only the paymentChannelsId route value.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Store.Store.App.Dtos;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = "Store")]
[Route("api/store/app/store-orders")]
[Authorize]
public class StoreOrdersController : StoreController
{
    private readonly IStoreOrdersAppService _storeOrdersAppService;

    public StoreOrdersController(IStoreOrdersAppService storeOrdersAppService)
    {
        _storeOrdersAppService = storeOrdersAppService;
    }

    /// <summary>
    /// 用戶下单接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost("total-order")]
    public async Task<CreateShopOrderResponseDto> CreateOrderAsync(StoreOrdersCreateRequestDto input)
    {
        return await _storeOrdersAppService.CreateOrderAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 統一訂單支付
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Store.StoreOrders.Create")]
    [HttpPost("total-order/pay")]
    public async Task<TotalOrderResponseDto> StoreOrderPayFunctionAsync(TotalOrderRequestDto input)
    {
        return await _storeOrdersAppService.StoreOrderPayFunctionAsync(input).ConfigureAwait(false);
    }
    /// <summary>
    /// 統一訂單支付回調
    /// </summary>
    /// <param name="paymentChannelsId">支付渠道ID</param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("pay-callback/{paymentChannelsId}")]
    public async Task StoreOrderPayCallbackFunctionAsync(string paymentChannelsId)
    {
        await _storeOrdersAppService.StoreOrderPayCallbackFunctionAsync(paymentChannelsId).ConfigureAwait(false);
    }
    /// <summary>
    /// 商品订单小店分享后支付回调函数
    /// </summary>
    /// <param name="paymentChannelsId">支付渠道ID</param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("share-callback/{paymentChannelsId}")]
    public async Task StoreShareAfterPayCallbackAsync(string paymentChannelsId)
    {
        await _storeOrdersAppService.StoreShareAfterPayCallbackFunctionAsync(paymentChannelsId).ConfigureAwait(false);
    }

}
