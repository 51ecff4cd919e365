/*
 * Store-side management of appointment SKUs: listing, single lookup, batch creation, update and
 * delete, each forwarded to the store application service. All actions need the AppointmentSKUs
 * policy, and create, update and delete each add their own finer policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Appointment.Store;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/appointment-skus")]
    [Authorize("Store.Store.AppointmentSKUs")]
    public class AppointmentSKUsStoreAppController
    {
        IAppointmentSKUsStoreAppService _appointmentSKUsAppService;

        public AppointmentSKUsStoreAppController(
            IAppointmentSKUsStoreAppService appointmentSKUsAppService)
        {
            _appointmentSKUsAppService = appointmentSKUsAppService;
        }

        /// <summary>
        /// This list takes no store id, so which SKUs come back is decided entirely by the service.
        /// </summary>
        [HttpGet]
        [Route("list")]
        public virtual async Task<List<AppointmentSKUsListDto>> GetListAsync()
        {
            return await _appointmentSKUsAppService.GetListAsync();
        }

        /// <summary>
        /// A caller needs both AppointmentSKUs and AppointmentSKUs.Delete.
        /// </summary>
        [HttpDelete]
        [Route("{id}")]
        [Authorize("Store.Store.AppointmentSKUs.Delete")]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _appointmentSKUsAppService.DeleteAsync(id);
        }

        [HttpPut]
        [Route("{id}")]
        [Authorize("Store.Store.AppointmentSKUs.Update")]
        public virtual async Task UpdateAsync(Guid id, AppointmentSKUsUpdateDto input)
        {
            await _appointmentSKUsAppService.UpdateAsync(id, input);
        }

        /// <summary>
        /// Accepts a list, so one POST can create several SKUs, and an empty list is passed through
        /// to the service as is.
        /// </summary>
        [HttpPost]
        [Authorize("Store.Store.AppointmentSKUs.Create")]
        public virtual async Task InsertAsync(List<AppointmentSKUsCreateDto> input)
        {
            await _appointmentSKUsAppService.InsertAsync(input);
        }



        /// <summary>
        /// The literal "list" outranks "{id}", so GET .../list never reaches this action.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public virtual async Task<AppointmentSKUsDto> SelectAsync(Guid id)
        {
            return await _appointmentSKUsAppService.SelectAsync(id);
        }
    }
}
