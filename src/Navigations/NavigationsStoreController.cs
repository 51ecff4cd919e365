/*
 * Store-side management of navigations: detail, paging, create, update, delete and reparenting,
 * each forwarded to one injected store application service. Every action needs the Navigations
 * policy. Create, update and reparent share the Navigations.Update policy, and delete needs
 * Navigations.Delete.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Application;
using QuaviNia.XTime.Store.Application.Store.Dtos;

namespace QuaviNia.XTime.Store.Navigations
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/navigations")]
    [Authorize("Store.Store.Navigations")]
    public class NavigationsStoreController
    {
        /// <summary>
        /// Readonly field, set once from constructor injection and shared by every action.
        /// </summary>
        private readonly INavigationsStoreAppService _navigationsStoreAppService;

        public NavigationsStoreController(INavigationsStoreAppService navigationsStoreAppService)
        {
            _navigationsStoreAppService = navigationsStoreAppService;
        }

        /// <summary>
        /// 获取导航详情
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>导航详情</returns>
        [HttpGet]
        [Route("{id}")]
        public virtual async Task<NavigationsDto> GetAsync(Guid id)
        {
            // Shares the {id} template with UpdateAsync and DeleteAsync, so the HTTP method alone
            // picks the action. The literal "page" route wins over "{id}", so paging requests
            // never reach here.
            return await _navigationsStoreAppService.GetAsync(id);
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
            // Uses the same request and response DTO types as the public navigation paging action.
            return await _navigationsStoreAppService.GetPageAsync(input);
        }

        /// <summary>
        /// 创建导航
        /// </summary>
        /// <param name="input">创建参数</param>
        /// <returns>创建结果</returns>
        [HttpPost]
        [Authorize("Store.Store.Navigations.Update")]
        public virtual async Task<NavigationsCreateResponseDto> InsertAsync(NavigationsCreateDto input)
        {
            // Guarded by Navigations.Update rather than a create policy, so anyone allowed to edit
            // navigations can also add them.
            return await _navigationsStoreAppService.InsertAsync(input);
        }

        /// <summary>
        /// 更新导航
        /// </summary>
        /// <param name="id">主键</param>
        /// <param name="input">更新参数</param>
        /// <returns>更新结果</returns>
        [HttpPut]
        [Route("{id}")]
        [Authorize("Store.Store.Navigations.Update")]
        public virtual async Task<NavigationsUpdateResponseDto> UpdateAsync(Guid id, NavigationsUpdateDto input)
        {
            // A caller needs both Navigations and Navigations.Update, because the class and action
            // policies are checked together.
            return await _navigationsStoreAppService.UpdateAsync(id, input);
        }

        /// <summary>
        /// 删除导航
        /// </summary>
        /// <param name="id">主键</param>
        [HttpDelete]
        [Route("{id}")]
        [Authorize("Store.Store.Navigations.Delete")]
        public virtual async Task DeleteAsync(Guid id)
        {
            // Returns no body on success and needs Navigations.Delete on top of the class policy.
            await _navigationsStoreAppService.DeleteAsync(id);
        }

        /// <summary>
        /// 更新父级ID
        /// </summary>
        [HttpPut]
        [Route("parent/{id}")]
        [Authorize("Store.Store.Navigations.Update")]
        public virtual async Task UpdateParentIdAsync(Guid id, NavigationsUpdateParentIdRequestDto input)
        {
            // Its two-segment parent/{id} route cannot collide with the one-segment PUT {id} that
            // reaches UpdateAsync, and it shares the Update policy.
            await _navigationsStoreAppService.UpdateParentIdAsync(id, input);
        }
    }
}
