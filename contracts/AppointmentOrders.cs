/*
 * Contracts for appointment orders, seen from two sides. The customer-facing service creates,
 * pages, reads and cancels orders; the store-side service pages, reads and updates them. Creating
 * an order takes only the SKU, the time and a remark, and returns the new Id with its OrderNo. The
 * other fields of AppointmentOrdersDto, such as StoreId, UserId, Amount and Status, come back only
 * from reads. Both services use the page request and response types declared in the base
 * namespace.
 */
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

    /// <summary>
    /// Each member has an explicit integer value, so a stored or sent status of 3 reads back as
    /// Cancelled. Renumbering a member would change the meaning of values already stored.
    /// </summary>
    public enum AppointmentOrderStatus
    {
        Pending = 0,
        Confirmed = 1,
        Completed = 2,
        Cancelled = 3
    }

    public class AppointmentOrdersDto
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public Guid AppointmentSKUId { get; set; }

        public string OrderNo { get; set; }

        public decimal Amount { get; set; }

        public DateTime AppointmentTime { get; set; }

        public AppointmentOrderStatus Status { get; set; }

        public string Remark { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// Adds no filter to the inherited SkipCount and MaxResultCount, so it only selects a page.
    /// </summary>
    public class AppointmentOrdersPageRequestDto : PagedResultRequestDto { }

    public class AppointmentOrdersPageResponseDto : AppointmentOrdersDto { }
}

namespace QuaviNia.XTime.Store.Appointment.App.Dtos
{
    public class AppointmentOrdersCreateDto
    {
        public Guid AppointmentSKUId { get; set; }

        public DateTime AppointmentTime { get; set; }

        public string Remark { get; set; }
    }

    public class AppointmentOrdersCreateResponseDto
    {
        public Guid Id { get; set; }

        public string OrderNo { get; set; }
    }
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
    /// <summary>
    /// Store-side edits cover status, time and remark; the SKU, amount and owner are not part of
    /// this request.
    /// </summary>
    public class AppointmentOrdersUpdateDto
    {
        public AppointmentOrderStatus Status { get; set; }

        public DateTime AppointmentTime { get; set; }

        public string Remark { get; set; }
    }
}
