/*
 * Admin endpoint that changes the status of an after-sales order. The order id from the URL and
 * the change request go together to the admin after-sales service, whose response is returned as
 * is. Callers need the Store.Admin.AfterSales.Update policy.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using System;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/admin/store-after-sales")]
public class StoreAfterSalesOrdersAdminController : StoreController
{
    /// <summary>
    /// 售后订单管理（新版）
    /// </summary>
    private readonly IStoreAfterSalesOrdersAdminService _storeAfterSalesOrdersAdminService;
    public StoreAfterSalesOrdersAdminController(IStoreAfterSalesOrdersAdminService storeAfterSalesOrdersAdminService)
    {
        _storeAfterSalesOrdersAdminService = storeAfterSalesOrdersAdminService;
    }


    /// <summary>
    /// 商城店铺管理端 售后单状态改变   商城端售后管理
    /// </summary>
    [Authorize("Store.Admin.AfterSales.Update")]
    [HttpPut("status-change/{id}")]
    public async Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input)
    {
        // The id from the status-change/{id} segment is passed first and the request DTO second,
        // matching the service signature.
        return await _storeAfterSalesOrdersAdminService.AfterSaleStatusChangeAsync(id, input);
    }
}
