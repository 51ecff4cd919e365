/*
 * Exposes one public GET endpoint that pages platform categories. It hands the query DTO straight
 * to the public categories app service and returns its paged result unchanged. No authorization
 * attribute is applied here.
 */
using Microsoft.AspNetCore.Authorization;
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Public.Dtos;

namespace QuaviNia.XTime.Store.Store;

/// <summary>
/// 平台分类表 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/public/categories")]
public class CategoriesPublicController : StoreController
{
    /// <summary>
    /// 平台分类表
    /// </summary>
    private readonly ICategoriesPublicAppService _categoriesPublicAppService;
    public CategoriesPublicController(ICategoriesPublicAppService categoriesPublicAppService)
    {
        _categoriesPublicAppService = categoriesPublicAppService;
    }

    /// <summary>
    /// Combined with the class route, this gives GET api/store/public/categories/page, with filters
    /// and paging read from the request DTO.
    /// </summary>
    [HttpGet, Route("page")]
    public virtual async Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input)
    {
        return await _categoriesPublicAppService.GetPageAsync(input);
    }
}
