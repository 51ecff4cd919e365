using QuaviNia.XTime.Store.Appointment.Public.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    public interface IAppointmentAttributesPublicAppService
    {
        Task<List<AppointmentAttributesListDto>> GetList(AppointmentAttributesListRequestDto input);
    }

    public interface IAppointmentAttributesStoreAppService
    {
        Task<List<AppointmentAttributesListDto>> GetList();
    }

    public class AppointmentAttributesListDto { }
}

namespace QuaviNia.XTime.Store.Appointment.Public.Dtos
{
    public class AppointmentAttributesListRequestDto { }
}
