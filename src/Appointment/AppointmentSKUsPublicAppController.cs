/*
 * Anonymous read endpoints for appointment SKUs. They use the same three route shapes as the app
 * controller but are backed by the public application service and its public DTOs.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Appointment.Public;
using QuaviNia.XTime.Store.Appointment.Public.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    /// <summary>
    /// There is no Authorize attribute on the class or on any action, so every route here accepts
    /// unauthenticated requests.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/appointment-skus")]
    public class AppointmentSKUsPublicAppController
    {
        IAppointmentSKUsPublicAppService _appointmentSKUsAppService;

        public AppointmentSKUsPublicAppController(
            IAppointmentSKUsPublicAppService appointmentSKUsAppService)
        {
            _appointmentSKUsAppService = appointmentSKUsAppService;
        }

        /// <summary>
        /// Returns one AppointmentSKUsListDto for the store id taken from the route.
        /// </summary>
        [HttpGet]
        [Route("list/{storeId}")]
        public virtual async Task<AppointmentSKUsListDto> GetListAsync(Guid storeId)
        {
            return await _appointmentSKUsAppService.GetListAsync(storeId);
        }

        /// <summary>
        /// The request DTO comes from the Public namespace and is a different type from the app
        /// controller's DTO of the same name.
        /// </summary>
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
    }
}
