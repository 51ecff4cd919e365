/*
 * Serves an authenticated GET at api/store/app/customer/current that returns the signed-in user's
 * customer data by handing the call to the injected customers service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using QuaviNia.XTime.Store.Store.App.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// 用户 API.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Authorize]
    [Route("api/store/app/customer")]
    public class CustomersAppController : StoreController
    {
        /// <summary>
        /// Set only by the constructor and read by the action.
        /// </summary>
        private readonly ICustomersAppService _customersAppService;

        public CustomersAppController(ICustomersAppService customersAppService)
        {
            _customersAppService = customersAppService;
        }

        /// <summary>
        /// 获取登录用户客户信息.
        /// </summary>
        [HttpGet]
        [Route("current")]
        public virtual async Task<ResponseData<StoreCustomersDto>> GetCurrentCustomerAsync()
        {
            // Returns the service's ResponseData unchanged, with no mapping or checks here.
            return await _customersAppService.GetCurrentCustomerAsync().ConfigureAwait(false);
        }
    }
}
