using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Volo.Abp;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;
using Microsoft.AspNetCore.Authorization;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/appointment-attributes")]
    [Authorize]
    public class AppointmentAttributesStoreAppController
    {
        private IAppointmentAttributesStoreAppService _appointmentAttributesAppService;

        public AppointmentAttributesStoreAppController(IAppointmentAttributesStoreAppService appointmentAttributesAppService)
        {
            _appointmentAttributesAppService = appointmentAttributesAppService;
        }

        /// <summary>
        /// 得到预约属性Config
        /// </summary>
        [HttpGet]
        [Route("list")]
        public async Task<List<AppointmentAttributesListDto>> GetList()
        {
            return await _appointmentAttributesAppService.GetList().ConfigureAwait(false);
        }
    }
}
