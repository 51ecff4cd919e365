/*
 * Store manager registration endpoint that forwards the request DTO to the account store app
 * service. It returns no body and carries no authorization attribute of its own.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.User.Store;
using QuaviNia.XTime.Store.User.Store.Dtos;

namespace QuaviNia.XTime.Store.User;

/// <summary>
/// 商城店铺 管理员注册 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/store/account")]
public class AccountStoreController : StoreController
{
    /// <summary>
    /// Named _accountAppService but typed as the store-side IAccountStoreAppService, not
    /// IAccountAppService.
    /// </summary>
    private readonly IAccountStoreAppService _accountAppService;

    public AccountStoreController(IAccountStoreAppService accountAppService)
    {
        _accountAppService = accountAppService;
    }

    [HttpPost("register-store-manager")]
    public virtual async Task RegisterStoreManagerAsync(RegisterStoreManagerRequestDto input)
    {
        await _accountAppService.RegisterStoreManagerAsync(input);
    }
}
