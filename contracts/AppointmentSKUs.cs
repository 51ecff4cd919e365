using QuaviNia.XTime.Store.Appointment.Admin.Dtos;
using QuaviNia.XTime.Store.Appointment.App.Dtos;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    public class AppointmentSKUsDto { }
    public class AppointmentSKUsListDto { }
    public class AppointmentSKUsPageRequestDto : PagedResultRequestDto { }
    public class AppointmentSKUsPageResponseDto { }
}

namespace QuaviNia.XTime.Store.Appointment.Admin
{
    public interface IAppointmentSKUsAdminAppService
    {
        Task<PagedResultDto<AppointmentSKUsPageResponseDto>> GetPageAsync(AppointmentSKUsPageRequestDto input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
        Task UpdateIsHot(UpdateIsHotRequestDto input);
        Task UpdateIsTop(UpdateIsTopRequestDto input);
        Task UpdateSort(UpdateSortRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Admin.Dtos
{
    public class UpdateIsHotRequestDto { }
    public class UpdateIsTopRequestDto { }
    public class UpdateSortRequestDto { }
}

namespace QuaviNia.XTime.Store.Appointment.App
{
    public interface IAppointmentSKUsAppService
    {
        Task<AppointmentSKUsPageResponseDto> GetListAsync(Guid storeId);
        Task<PagedResultDto<AppointmentSKUsListDtoSKU>> GetPageAsync(AppointmentSKUsPageRequestDto input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.App.Dtos
{
    public class AppointmentSKUsListDtoSKU { }
}

namespace QuaviNia.XTime.Store.Appointment.Public
{
    public interface IAppointmentSKUsPublicAppService
    {
        Task<AppointmentSKUsListDto> GetListAsync(Guid storeId);
        Task<PagedResultDto<AppointmentSKUsPageResponseDto>> GetPageAsync(AppointmentSKUsPageRequestDto input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Store
{
    public interface IAppointmentSKUsStoreAppService
    {
        Task<List<AppointmentSKUsListDto>> GetListAsync();
        Task DeleteAsync(Guid id);
        Task UpdateAsync(Guid id, AppointmentSKUsUpdateDto input);
        Task InsertAsync(List<AppointmentSKUsCreateDto> input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Store.Dtos
{
    public class AppointmentSKUsCreateDto { }
    public class AppointmentSKUsUpdateDto { }
}
