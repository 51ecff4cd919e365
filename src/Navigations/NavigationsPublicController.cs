/*
 * Anonymous paging of navigations, which forwards the request to the public navigation application
 * service and returns its page unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Application;

namespace QuaviNia.XTime.Store.Navigations
{
    /// <summary>
    /// There is no Authorize attribute, so this route is open to unauthenticated callers.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/navigations")]
    public class NavigationsPublicController
    {
        /// <summary>
        /// Readonly and set once from constructor injection.
        /// </summary>
        private readonly INavigationsPublicAppService _navigationsPublicAppService;

        public NavigationsPublicController(INavigationsPublicAppService navigationsPublicAppService)
        {
            _navigationsPublicAppService = navigationsPublicAppService;
        }

        /// <summary>
        /// 分页查询导航列表
        /// </summary>
        /// <param name="input">查询参数</param>
        /// <returns>分页结果</returns>
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input)
        {
            // Uses the same request and response DTO types as the store controller's paging
            // action.
            return await _navigationsPublicAppService.GetPageAsync(input);
        }
    }
}
