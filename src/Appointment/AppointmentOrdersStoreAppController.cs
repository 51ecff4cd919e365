/*
 * Lets store users page, read and update appointment orders through one injected store application
 * service. Reads need only the AppointmentOrders policy, while updates also need
 * AppointmentOrders.Update.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Appointment.Store;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/appointment-orders")]
    [Authorize("Store.Store.AppointmentOrders")]
    public class AppointmentOrdersStoreAppController
    {
        /// <summary>
        /// The field has no access modifier, so it is private, and it is assigned only in the
        /// constructor.
        /// </summary>
        IAppointmentOrdersStoreAppService _appointmentOrdersAppService;

        public AppointmentOrdersStoreAppController(
            IAppointmentOrdersStoreAppService appointmentOrdersAppService)
        {
            _appointmentOrdersAppService = appointmentOrdersAppService;
        }

        /// <summary>
        /// The actions are virtual, so a derived controller can override them.
        /// </summary>
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input)
        {
            return await _appointmentOrdersAppService.GetPageAsync(input);
        }

        /// <summary>
        /// The literal "page" wins over "{id}" in route matching, so these two GET routes do not
        /// clash.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public virtual async Task<AppointmentOrdersDto> SelectAsync(Guid id)
        {
            return await _appointmentOrdersAppService.SelectAsync(id);
        }

        /// <summary>
        /// Completes with an empty response body, so a caller must re-read the order to see its new
        /// state.
        /// </summary>
        [HttpPut]
        [Route("{id}")]
        [Authorize("Store.Store.AppointmentOrders.Update")]
        public virtual async Task UpdateAsync(Guid id, AppointmentOrdersUpdateDto input)
        {
            await _appointmentOrdersAppService.UpdateAsync(id, input);
        }
    }
}
