/*
 * Admin HTTP API for merchant registration, served under api/store/admin/merchant-register. Each
 * action takes its bound input, forwards it to the injected registration service and returns that
 * service's result unchanged, so all logic and validation live in the service. The controller
 * keeps no state besides the service reference. All actions require an authenticated caller except
 * the notification callback, which is open to anonymous callers.
 */
using System.Collections.Immutable;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using Volo.Abp;
using QuaviNia.BaoFu.Payment.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// Together with the class-level Authorize, these attributes put every action below the route
    /// prefix and require authentication unless an action overrides it.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/admin/merchant-register")]
    [Authorize]
    public class StoreBfMerchantRegisterAdminController : StoreController
    {
        /// <summary>
        /// Set once in the constructor and shared by every action; it is the controller's only
        /// dependency.
        /// </summary>
        private readonly IStoreBfMerchantRegisterAdminService _storeBfMerchantRegisterAdminService;

        public StoreBfMerchantRegisterAdminController(IStoreBfMerchantRegisterAdminService storeBfMerchantRegisterAdminService)
        {
            _storeBfMerchantRegisterAdminService = storeBfMerchantRegisterAdminService;
        }

        /// <summary>
        /// 开户
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost("open")]
        public async Task<ResponseData<StoreBfMerchantCreateResponseDto>> OpenAsync(StoreBfMerchantCreateRequestDto input)
        {
            // ConfigureAwait(false) lets the continuation run without the captured context. The
            // service's response is returned as-is, with no checks here.
            var response = await _storeBfMerchantRegisterAdminService.OpenAsync(input).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// 进件
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost("upload")]
        public async Task<ResponseData<StoreBfMerchantCreateUploadResponseDto>> UploadAsync([FromForm] StoreBfMerchantCreateUploadRequestDto input)
        {
            // FromForm binds the request from form fields, such as a multipart upload, rather than
            // from the body.
            var response = await _storeBfMerchantRegisterAdminService.UploadAsync(input).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// 进件异步通知回调
        /// </summary>
        /// <param name="bfMerchantRegisterId"></param>
        /// <returns></returns>
        [HttpPost("call-back/{bfMerchantRegisterId}")]
        [AllowAnonymous]
        public async Task ApplyNotifyAsync(string bfMerchantRegisterId)
        {
            // AllowAnonymous overrides the class-level Authorize, so callers without credentials
            // reach this action. The id comes from the route as a string, and nothing is returned
            // in the response body.
            await _storeBfMerchantRegisterAdminService.ApplyNotifyAsync(bfMerchantRegisterId).ConfigureAwait(false);
        }

        /// <summary>
        /// 入驻
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost("report")]
        public async Task<ResponseData<StoreBfMerchantReportResponseDto>> ReportAsync(StoreBfMerchantReportRequestDto input)
        {
            var response = await _storeBfMerchantRegisterAdminService.ReportAsync(input).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// 解绑/绑定公众号
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost("auth-bind")]
        public async Task<ResponseData<StoreBfMerchantAuthBindResponseDto>> AuthBindAsync(StoreBfMerchantAuthBindRequestDto input)
        {
            var response = await _storeBfMerchantRegisterAdminService.AuthBindAsync(input).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// 入驻申请记录详情
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        [HttpGet("report/{reportId}")]
        public async Task<ResponseData<MerchantQueryResponseDto>> QueryAsync(Guid reportId)
        {
            // The reportId path segment is bound as a Guid before the service is queried.
            var response = await _storeBfMerchantRegisterAdminService.QueryAsync(reportId).ConfigureAwait(false);
            return response;
        }
    }
}
