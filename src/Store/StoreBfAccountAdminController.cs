/*
 * Receives the result notification for a Bf account opening registration under the admin route. It
 * forwards the registration id to the same app service method as the store-side controller's
 * callback.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.Store.Store;

namespace QuaviNia.XTime.Store.Store;

/// <summary>
/// 商城店铺宝付进件结果通知 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/admin/bf-account")]
public class StoreBfAccountAdminController : StoreController
{
    private readonly IStoreBfAccountStoreAppService _storeBfAccountStoreAppService;
    public StoreBfAccountAdminController(IStoreBfAccountStoreAppService storeBfAccountStoreAppService) => _storeBfAccountStoreAppService = storeBfAccountStoreAppService;



    /// <summary>
    /// 宝付开户进件结果通知接口
    /// （这个接口是通知商家申请结果不是提交结果）
    /// </summary>
    /// <param name="registerId"></param>
    /// <returns></returns>
    [HttpPost("register-call-back/{registerId}")]
    [AllowAnonymous]
    public async Task OpenNotifyAsync(string registerId)
    {
        // Marked [AllowAnonymous], so the caller needs no sign-in; registerId is a string here,
        // while the store-side query methods take the id as a Guid.
        await _storeBfAccountStoreAppService.OpenNotifyAsync(registerId);
    }
}
