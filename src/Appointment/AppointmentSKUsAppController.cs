/*
 * App-facing read endpoints for appointment SKUs, open to any authenticated user: a per-store
 * listing, paging and single lookup. Each is forwarded to the app application service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Appointment.App;
using QuaviNia.XTime.Store.Appointment.App.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/app/appointment-skus")]
    [Authorize]
    public class AppointmentSKUsAppController
    {
        IAppointmentSKUsAppService _appointmentSKUsAppService;

        public AppointmentSKUsAppController(
            IAppointmentSKUsAppService appointmentSKUsAppService)
        {
            _appointmentSKUsAppService = appointmentSKUsAppService;
        }

        /// <summary>
        /// Although the action is named a list, it returns a single AppointmentSKUsPageResponseDto
        /// for the store id taken from the route.
        /// </summary>
        [HttpGet]
        [Route("list/{storeId}")]
        public virtual async Task<AppointmentSKUsPageResponseDto> GetListAsync(Guid storeId)
        {
            return await _appointmentSKUsAppService.GetListAsync(storeId);
        }

        /// <summary>
        /// The paged items here are AppointmentSKUsListDtoSKU, not the response type that the
        /// per-store route returns.
        /// </summary>
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<AppointmentSKUsListDtoSKU>> GetPageAsync(AppointmentSKUsPageRequestDto input)
        {
            return await _appointmentSKUsAppService.GetPageAsync(input);
        }

        /// <summary>
        /// Reached only for a one-segment path other than "page", because that literal and
        /// "list/{storeId}" match their own templates first.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public virtual async Task<AppointmentSKUsDto> SelectAsync(Guid id)
        {
            return await _appointmentSKUsAppService.SelectAsync(id);
        }
    }
}
