/*
 * Serves an authorized GET endpoint that returns a store's SKU appointment settings. It passes the
 * store id from the route to the injected appointment SKU service and returns that service's
 * result unchanged.
 */
using System;
using System.Threading.Tasks;
using QuaviNia.XTime.Store.Appointment;
using QuaviNia.XTime.Store.Appointment.App.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Advert
{
    /// <summary>
    /// 门店预约设置应用接口
    /// </summary>
    [Authorize]
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/app/appointment-skus")]
    public class AppointmentSKUsAppController
    {
        /// <summary>
        /// Set once by constructor injection; every request goes through this service.
        /// </summary>
        private IAppointmentSKUsAppService _appointmentSKUsAppService;

        public AppointmentSKUsAppController(IAppointmentSKUsAppService appointmentSKUsAppService)
        {
            _appointmentSKUsAppService = appointmentSKUsAppService;
        }

        /// <summary>
        /// 查询sku预约存储信息
        /// </summary>
        [HttpGet]
        [Route("list/{storeId}")]
        public virtual async Task<AppointmentSKUsListDto> GetListAsync(Guid storeId)
        {
            // The storeId comes from the {storeId} route segment. ConfigureAwait(false) lets the
            // continuation run without returning to the captured context.
            return await _appointmentSKUsAppService.GetListAsync(storeId).ConfigureAwait(false);
        }
    }
}
