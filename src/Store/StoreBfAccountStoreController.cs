/*
 * Store-side endpoints for a shop's Bf account: opening an account, querying and modifying the
 * registration, paging registrations, configs and contracts, checking the balance, and making and
 * listing withdrawals. Every action awaits exactly one method on the shared Bf account store app
 * service and returns its result untouched, so all behaviour lives in that service. Read actions
 * need the Store.Store.StoreBfAccount policy and write actions its .Create or .Update variant. The
 * two notification callbacks allow anonymous calls.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;

namespace QuaviNia.XTime.Store.Store;

/// <summary>
/// 商城店铺宝付账户 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/store/bf-account")]
public class StoreBfAccountStoreController : StoreController
{
    private readonly IStoreBfAccountStoreAppService _storeBfAccountStoreAppService;
    public StoreBfAccountStoreController(IStoreBfAccountStoreAppService storeBfAccountStoreAppService) => _storeBfAccountStoreAppService = storeBfAccountStoreAppService;

    /// <summary>
    /// 宝付开户进件接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost("open")]
    [Authorize("Store.Store.StoreBfAccount.Create")]
    public async Task<StoreBfAccountCreateResponseDto> CreateAsync(StoreBfAccountCreateRequestDto input)
    {
        // The .Create policy also guards WithdrawalAsync, so granting it allows both opening an
        // account and withdrawing.
        return await _storeBfAccountStoreAppService.CreateAsync(input);
    }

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
        // Same route suffix and service call as the admin controller's callback, so either URL
        // reaches OpenNotifyAsync; it needs no sign-in and takes registerId as a string.
        await _storeBfAccountStoreAppService.OpenNotifyAsync(registerId);
    }

    /// <summary>
    /// 商城进件查询接口
    /// </summary>
    /// <param name="registerId"></param>
    /// <returns></returns>
    [HttpGet("open/{registerId}")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<CreateAccountQueryResponseDto> QueryAsync(System.Guid registerId)
    {
        return await _storeBfAccountStoreAppService.QueryAsync(registerId);
    }


    /// <summary>
    /// 商城申请变更资料接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPut("modify")]
    [Authorize("Store.Store.StoreBfAccount.Update")]
    public async Task<AccountModifyResponseDto> ModifyAsync(StoreBfAccountModifyRequestDto input)
    {
        // Requires the .Update policy, and this is the only action here that uses it.
        return await _storeBfAccountStoreAppService.ModifyAsync(input);
    }

    /// <summary>
    /// 店铺进件申请详情分页查询接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<PagedResultDto<StoreBfAccountRegisterPageResponseDto>> GetPageAsync(
        StoreBfAccountRegisterPageRequestDto input)
    {
        // Paging parameters come from the request DTO; the PagedResultDto carries the total count
        // alongside the items of the requested page.
        return await _storeBfAccountStoreAppService.GetPageAsync(input);
    }

    /// <summary>
    /// 店铺进件申请详情详情查询接口
    /// </summary>
    /// <param name="registerId"></param>
    /// <returns></returns>
    [HttpGet("{registerId}")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<StoreBfAccountDto> GetAsync(System.Guid registerId)
    {
        // The {registerId} template has lower precedence than literal routes such as page and
        // balance, so GET .../page reaches GetPageAsync instead of binding "page" as an id.
        return await _storeBfAccountStoreAppService.GetAsync(registerId);
    }

    /// <summary>
    /// 店铺配置查询分页接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("config/page")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<PagedResultDto<StoreBfAccountConfigPageResponseDto>> GetConfigPageAsync(
        StoreBfAccountConfigPageRequestDto input)
    {
        // Config paging and contract paging follow the same pattern as registration paging, each
        // with its own request and response DTOs.
        return await _storeBfAccountStoreAppService.GetConfigPageAsync(input);
    }

    /// <summary>
    /// 店铺合同分页查询接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("contract/page")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<PagedResultDto<StoreBfContractPageResponseDto>> GetContractPageAsync(
        StoreBfContractPageRequestDto input)
    {
        return await _storeBfAccountStoreAppService.GetContractPageAsync(input);
    }

    /// <summary>
    /// 商城店铺入账账户总余额查询接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("balance")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<StoreBfBalanceQueryResponseDto> QueryBalanceAsync(
        StoreBfBalanceQueryRequestDto input)
    {
        return await _storeBfAccountStoreAppService.QueryBalanceAsync(input);
    }

    [HttpPost("balance/withdrawal")]
    [Authorize("Store.Store.StoreBfAccount.Create")]
    public async Task<StoreBfWithdrawalResponseDto> WithdrawalAsync(StoreBfWithdrawalRequestDto input)
    {
        return await _storeBfAccountStoreAppService.WithdrawalAsync(input);
    }

    /// <summary>
    /// 商城店铺余额提现结果 通知接口
    /// </summary>
    /// <param name="registerId"></param>
    /// <returns></returns>
    [HttpPost("balance/withdrawal-call-back/{registerId}")]
    [AllowAnonymous]
    public async Task WithdrawalNotifyAsync(string registerId)
    {
        // Anonymous like the opening callback; the single string route value is passed through
        // unchanged and nothing else in the request is read here.
        await _storeBfAccountStoreAppService.WithdrawalNotifyAsync(registerId);
    }

    /// <summary>
    /// 提现记录（流水）分页查询
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("balance/withdrawal/page")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<PagedResultDto<StoreBfWithdrawalPageResponseDto>> GetWithdrawalPageAsync(
        StoreBfWithdrawalPageRequestDto input)
    {
        return await _storeBfAccountStoreAppService.GetWithdrawalPageAsync(input);
    }

    /// <summary>
    /// The literal segment in balance/withdrawal/page outranks this {id} template, so paging
    /// requests never bind "page" as an id.
    /// </summary>
    [HttpGet("balance/withdrawal/{id}")]
    [Authorize("Store.Store.StoreBfAccount")]
    public async Task<StoreBfWithdrawalDetailResponseDto> GetWithdrawalDetailAsync(System.Guid id)
    {
        return await _storeBfAccountStoreAppService.GetWithdrawalDetailAsync(id);
    }
}
