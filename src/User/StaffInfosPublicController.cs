/*
 * Public read-only staff endpoints that fetch one staff member by id, or a page of them, through
 * the public staff app service. No authorization attribute is applied, whereas the store-side
 * staff controller puts the same routes under a policy.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.User.Public;

namespace QuaviNia.XTime.Store.User;

/// <summary>
/// 员工信息公开 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Route("api/store/public/staff-infos")]
public class StaffInfosPublicController : StoreController
{
    /// <summary>
    /// 员工信息
    /// </summary>
    private readonly IStaffInfosPublicAppService _staffInfosPublicAppService;
    public StaffInfosPublicController(IStaffInfosPublicAppService staffInfosPublicAppService)
    {
        _staffInfosPublicAppService = staffInfosPublicAppService;
    }

    [HttpGet, Route("{id}")]
    public virtual async Task<StaffInfosDto> GetAsync(Guid id)
    {
        return await _staffInfosPublicAppService.GetAsync(id);
    }

    /// <summary>
    /// The literal page segment outranks {id}, so GET .../page reaches this action rather than
    /// GetAsync.
    /// </summary>
    [HttpGet, Route("page")]
    public virtual async Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input)
    {
        return await _staffInfosPublicAppService.GetPageAsync(input);
    }
}
