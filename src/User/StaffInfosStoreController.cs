/*
 * Store-side staff CRUD endpoints, each awaiting one call on the staff store app service and
 * returning its result. Every action needs the class policy Store.Store.StaffInfos. Create, update
 * and delete also need their own policy, since ASP.NET Core requires every Authorize on the path
 * to pass.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.User.Store;
using QuaviNia.XTime.Store.User.Store.Dtos;

namespace QuaviNia.XTime.Store.User;

/// <summary>
/// 员工信息 接口
/// </summary>
[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Authorize("Store.Store.StaffInfos")]
[Route("api/store/store/staff-infos")]
public class StaffInfosStoreController : StoreController
{
    /// <summary>
    /// 员工信息
    /// </summary>
    private readonly IStaffInfosStoreAppService _staffInfosStoreAppService;
    public StaffInfosStoreController(IStaffInfosStoreAppService staffInfosStoreAppService)
    {
        _staffInfosStoreAppService = staffInfosStoreAppService;
    }

    [HttpGet, Route("{id}")]
    public virtual async Task<StaffInfosDto> GetAsync(Guid id)
    {
        return await _staffInfosStoreAppService.GetAsync(id);
    }

    [HttpGet, Route("page")]
    public virtual async Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input)
    {
        return await _staffInfosStoreAppService.GetPageAsync(input);
    }



    [HttpPost]
    [Authorize("Store.Store.StaffInfos.Create")]
    public virtual async Task<StaffInfosCreateResponseDto> InsertAsync(StaffInfosCreateDto input)
    {
        return await _staffInfosStoreAppService.InsertAsync(input);
    }

    /// <summary>
    /// PUT has no {id} in its route, so id binds from request values such as the query string while
    /// the DTO carries the changes.
    /// </summary>
    [HttpPut]
    [Authorize("Store.Store.StaffInfos.Update")]
    public virtual async Task<StaffInfosUpdateResponseDto> UpdateAsync(Guid id, StaffInfosUpdateDto input)
    {
        return await _staffInfosStoreAppService.UpdateAsync(id, input);
    }

    /// <summary>
    /// Delete also has no route segment for id, so the id comes from the query string, and the call
    /// returns no body.
    /// </summary>
    [HttpDelete, Authorize("Store.Store.StaffInfos.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _staffInfosStoreAppService.DeleteAsync(id);
    }
}
