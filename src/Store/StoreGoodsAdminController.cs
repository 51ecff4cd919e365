/*
 * Declares the admin store-goods controller with its route and class-level Store.Admin.StoreGoods
 * policy, and receives the store-goods admin service through its constructor. It defines no
 * actions itself; the field is protected so derived controllers can call the service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store;

[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/admin/store-goods")]
[Authorize("Store.Admin.StoreGoods")]
public class StoreGoodsAdminController : StoreController
{
    /// <summary>
    /// 店铺商品管理
    /// </summary>
    protected readonly IStoreGoodsAdminAppService _storeGoodsAdminAppService;
    public StoreGoodsAdminController(IStoreGoodsAdminAppService storeGoodsAdminAppService)
    {
        _storeGoodsAdminAppService = storeGoodsAdminAppService;
    }
}
