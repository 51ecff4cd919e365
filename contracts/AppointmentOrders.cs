using QuaviNia.XTime.Store.Appointment.App.Dtos;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    public interface IAppointmentOrdersAppService
    {
        Task<AppointmentOrdersCreateResponseDto> InsertAsync(AppointmentOrdersCreateDto input);
        Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input);
        Task<AppointmentOrdersDto> SelectAsync(Guid id);
        Task CancelAsync(Guid id);
    }

    public class AppointmentOrdersDto { }
    public class AppointmentOrdersPageRequestDto : PagedResultRequestDto { }
    public class AppointmentOrdersPageResponseDto { }
}

namespace QuaviNia.XTime.Store.Appointment.App.Dtos
{
    public class AppointmentOrdersCreateDto { }
    public class AppointmentOrdersCreateResponseDto { }
}

namespace QuaviNia.XTime.Store.Appointment.Store
{
    public interface IAppointmentOrdersStoreAppService
    {
        Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input);
        Task<AppointmentOrdersDto> SelectAsync(Guid id);
        Task UpdateAsync(Guid id, AppointmentOrdersUpdateDto input);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Store.Dtos
{
    public class AppointmentOrdersUpdateDto { }
}
