/*
 * Admin endpoints for appointment SKUs: paging, single lookup, and three targeted updates that set
 * the hot flag, the top flag or the sort order. Every action needs the Admin.AppointmentSKUs
 * policy and forwards its input to one injected admin application service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Appointment.Admin;
using QuaviNia.XTime.Store.Appointment.Admin.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/admin/appointment-skus")]
    [Authorize("Store.Admin.AppointmentSKUs")]
    public class AppointmentSKUsAdminController
    {
        IAppointmentSKUsAdminAppService _appointmentSKUsAppService;

        public AppointmentSKUsAdminController(
            IAppointmentSKUsAdminAppService appointmentSKUsAppService)
        {
            _appointmentSKUsAppService = appointmentSKUsAppService;
        }

        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<AppointmentSKUsPageResponseDto>> GetPageAsync(AppointmentSKUsPageRequestDto input)
        {
            return await _appointmentSKUsAppService.GetPageAsync(input);
        }

        [HttpGet]
        [Route("{id}")]
        public virtual async Task<AppointmentSKUsDto> SelectAsync(Guid id)
        {
            return await _appointmentSKUsAppService.SelectAsync(id);
        }

        /// <summary>
        /// The route has no id segment, so the input DTO is the only argument the service receives.
        /// </summary>
        [HttpPut]
        [Route("is-hot")]
        public virtual async Task UpdateIsHot(UpdateIsHotRequestDto input)
        {
            await _appointmentSKUsAppService.UpdateIsHot(input);
        }
        /// <summary>
        /// This action needs no policy beyond the class-level one, unlike the store controllers'
        /// update actions.
        /// </summary>
        [HttpPut]
        [Route("is-top")]
        public virtual async Task UpdateIsTop(UpdateIsTopRequestDto input)
        {
            await _appointmentSKUsAppService.UpdateIsTop(input);
        }
        /// <summary>
        /// Sort changes go through this separate PUT. The admin controller exposes no general
        /// update and no delete.
        /// </summary>
        [HttpPut]
        [Route("sort")]
        public virtual async Task UpdateSort(UpdateSortRequestDto input)
        {
            await _appointmentSKUsAppService.UpdateSort(input);
        }

    }
}
