/*
 * Contracts for reading a store's appointment attributes. The public service takes the store from
 * the StoreId in its request, while the store-side call takes no arguments. Both return the same
 * flat list of rows, each with Id, Name, Type, Options and Sort.
 */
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

    public class AppointmentAttributesListDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Options { get; set; }

        public int Sort { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Appointment.Public.Dtos
{
    public class AppointmentAttributesListRequestDto
    {
        public Guid StoreId { get; set; }
    }
}
