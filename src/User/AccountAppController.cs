/*
 * Customer registration endpoint: the POST body DTO goes to the account app service and its
 * response DTO comes back unchanged. Neither the class nor the action carries an authorization
 * attribute.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.User.App;
using QuaviNia.XTime.Store.User.App.Dtos;

namespace QuaviNia.XTime.Store.User;

/// <summary>
/// 商城面向用户的账户接口控制器。
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/app/account")]
public class AccountAppController : StoreController
{
    private readonly IAccountAppService _accountAppService;

    public AccountAppController(IAccountAppService accountAppService)
    {
        _accountAppService = accountAppService;
    }

    /// <summary>
    /// 用户注册接口
    /// </summary>
    [HttpPost("register-store-customer")]
    public virtual async Task<RegisterStoreCustomerResponseDto> RegisterCustomerAsync(RegisterStoreCustomerRequestDto input)
    {
        // With the class route, the full path is api/store/app/account/register-store-customer.
        return await _accountAppService.RegisterCustomerAsync(input);
    }
}
