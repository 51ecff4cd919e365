using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System;
using QuaviNia.XTime.Store.Appointment.App.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;

namespace QuaviNia.XTime.Store.Appointment
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/app/appointment-orders")]
    [Authorize]
    public class AppointmentOrdersAppController
    {
        private IAppointmentOrdersAppService _appointmentOrdersAppService;

        public AppointmentOrdersAppController(IAppointmentOrdersAppService appointmentOrdersAppService)
        {
            _appointmentOrdersAppService = appointmentOrdersAppService;
        }

        /// <summary>
        /// 增加预约单
        /// </summary>
        /// <param name="input">增加请求Dto</param>
        [HttpPost]
        public async Task<AppointmentOrdersCreateResponseDto> InsertAsync(AppointmentOrdersCreateDto input)
        {
            return await _appointmentOrdersAppService.InsertAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取预约单分页列表
        /// </summary>
        /// <param name="input">获取预约单分页列表请求</param>
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input)
        {
            return await _appointmentOrdersAppService.GetPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取预约单
        /// </summary>
        /// <param name="id">ID</param>

        [HttpGet]
        [Route("{id}")]
        public virtual async Task<AppointmentOrdersDto> SelectAsync(Guid id)
        {
            return await _appointmentOrdersAppService.SelectAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="id">ID</param>

        [HttpPut]
        [Route("cancel/{id}")]
        public virtual async Task CancelAsync(Guid id)
        {
            await _appointmentOrdersAppService.CancelAsync(id).ConfigureAwait(false);
        }
    }
}
