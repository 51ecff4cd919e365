/*
 * Store-side CRUD endpoints for shop categories, each awaiting one call on the categories store
 * app service and returning its result. The class-level policy applies to every action. ASP.NET
 * Core requires every Authorize attribute on the path to pass, so create, update and delete
 * callers need both the class policy and their own.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;

namespace QuaviNia.XTime.Store.Store;


/// <summary>
/// 店铺分类表 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/store/categories")]
[Authorize("Store.Store.Categories")]

public class CategoriesStoreController : StoreController
{
    /// <summary>
    /// 店铺分类表
    /// </summary>
    private readonly ICategoriesStoreAppService _categoriesStoreAppService;
    public CategoriesStoreController(ICategoriesStoreAppService categoriesStoreAppService)
    {
        _categoriesStoreAppService = categoriesStoreAppService;
    }

    [Route("page")]
    [HttpGet]
    [Authorize("Store.Store.Categories")]
    public virtual async Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input)
    {
        return await _categoriesStoreAppService.GetPageAsync(input);
    }


    [Route("{id}")]
    [HttpGet]
    [Authorize("Store.Store.Categories")]
    public virtual async Task<CategoriesDto> GetAsync(Guid id)
    {
        return await _categoriesStoreAppService.GetAsync(id);
    }

    [HttpPost]
    [Authorize("Store.Store.Categories.Create")]
    public virtual async Task<CategoriesCreateResponseDto> InsertAsync(CategoriesCreateDto input)
    {
        return await _categoriesStoreAppService.InsertAsync(input);
    }

    /// <summary>
    /// There is no {id} segment in this route, so id binds from other request values such as the
    /// query string, not from the URL path.
    /// </summary>
    [HttpPut]
    [Authorize("Store.Store.Categories.Update")]
    public virtual async Task<CategoriesUpdateResponseDto> UpdateAsync(Guid id, CategoriesUpdateDto input)
    {
        return await _categoriesStoreAppService.UpdateAsync(id, input);
    }

    /// <summary>
    /// Delete returns no body; the task completes once the service call finishes.
    /// </summary>
    [Route("{id}")]
    [HttpDelete]
    [Authorize("Store.Store.Categories.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _categoriesStoreAppService.DeleteAsync(id);
    }
}
