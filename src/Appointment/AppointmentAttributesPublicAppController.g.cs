using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Volo.Abp;
using QuaviNia.XTime.Store.Appointment.Public.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/appointment-attributes")]
    public class AppointmentAttributesPublicAppController
    {
        private IAppointmentAttributesPublicAppService _appointmentAttributesAppService;

        public AppointmentAttributesPublicAppController(IAppointmentAttributesPublicAppService appointmentAttributesAppService)
        {
            _appointmentAttributesAppService = appointmentAttributesAppService;
        }

        /// <summary>
        /// 得到预约属性Config
        /// </summary>
        /// <param name="input">得到预约属性Config列表请求Dto</param>
        [HttpGet]
        [Route("list")]
        public async Task<List<AppointmentAttributesListDto>> GetList(AppointmentAttributesListRequestDto input)
        {
            return await _appointmentAttributesAppService.GetList(input).ConfigureAwait(false);
        }
    }
}
