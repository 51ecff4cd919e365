/*
 * Contracts for bookable appointment SKUs on the admin, app, public and store sides.
 * AppointmentSKUsUpdateDto holds the editable fields and is the base of every per-SKU type.
 * AppointmentSKUsDto adds Id, StoreId, the hot and top flags and CreationTime, and each side's
 * list and page rows derive from it without new members. The names AppointmentSKUsPageResponseDto
 * and AppointmentSKUsListDto are reused in several namespaces for different shapes. Each interface
 * gets its version from the using directive inside its own namespace block.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Appointment
{
    public class AppointmentSKUsDto : AppointmentSKUsUpdateDto
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public bool IsHot { get; set; }

        public bool IsTop { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// StoreId is nullable, so a page request can leave out the store. The offset and page size
    /// come from the inherited SkipCount and MaxResultCount.
    /// </summary>
    public class AppointmentSKUsPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Appointment.Admin
{
    using QuaviNia.XTime.Store.Appointment.Admin.Dtos;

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
    public class AppointmentSKUsPageResponseDto : AppointmentSKUsDto { }

    /// <summary>
    /// Applies one flag value to a batch of ids. Ids starts as an empty list rather than null, so a
    /// body that leaves out Ids binds to an empty batch.
    /// </summary>
    public class UpdateIsHotRequestDto
    {
        public List<Guid> Ids { get; set; } = [];

        public bool IsHot { get; set; }
    }

    public class UpdateIsTopRequestDto
    {
        public List<Guid> Ids { get; set; } = [];

        public bool IsTop { get; set; }
    }

    public class UpdateSortRequestDto
    {
        public Guid Id { get; set; }

        public int Sort { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Appointment.App
{
    using QuaviNia.XTime.Store.Appointment.App.Dtos;

    public interface IAppointmentSKUsAppService
    {
        /// <summary>
        /// Returns a single store with its SKUs in Items, using the App.Dtos wrapper type. The
        /// paged call below returns SKUs one per row instead.
        /// </summary>
        Task<AppointmentSKUsPageResponseDto> GetListAsync(Guid storeId);
        Task<PagedResultDto<AppointmentSKUsListDtoSKU>> GetPageAsync(AppointmentSKUsPageRequestDto input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.App.Dtos
{
    public class AppointmentSKUsListDtoSKU : AppointmentSKUsDto { }

    /// <summary>
    /// 门店及其可预约项目
    /// </summary>
    public class AppointmentSKUsPageResponseDto
    {
        public Guid StoreId { get; set; }

        public string StoreName { get; set; }

        public List<AppointmentSKUsListDtoSKU> Items { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Appointment.Public
{
    using QuaviNia.XTime.Store.Appointment.Public.Dtos;

    public interface IAppointmentSKUsPublicAppService
    {
        Task<AppointmentSKUsListDto> GetListAsync(Guid storeId);
        Task<PagedResultDto<AppointmentSKUsPageResponseDto>> GetPageAsync(AppointmentSKUsPageRequestDto input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Public.Dtos
{
    public class AppointmentSKUsPageResponseDto : AppointmentSKUsDto { }

    /// <summary>
    /// 门店及其可预约项目
    /// </summary>
    public class AppointmentSKUsListDto
    {
        public Guid StoreId { get; set; }

        public string StoreName { get; set; }

        public List<AppointmentSKUsPageResponseDto> Items { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Appointment.Store
{
    using QuaviNia.XTime.Store.Appointment.Store.Dtos;

    public interface IAppointmentSKUsStoreAppService
    {
        /// <summary>
        /// Here the name resolves to the per-SKU Store.Dtos AppointmentSKUsListDto, not the
        /// same-named store wrapper in Public.Dtos. The call takes no store argument.
        /// </summary>
        Task<List<AppointmentSKUsListDto>> GetListAsync();
        Task DeleteAsync(Guid id);
        Task UpdateAsync(Guid id, AppointmentSKUsUpdateDto input);
        Task InsertAsync(List<AppointmentSKUsCreateDto> input);
        Task<AppointmentSKUsDto> SelectAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Appointment.Store.Dtos
{
    public class AppointmentSKUsListDto : AppointmentSKUsDto { }

    public class AppointmentSKUsCreateDto : AppointmentSKUsUpdateDto { }

    public class AppointmentSKUsUpdateDto
    {
        /// <summary>
        /// Required rejects a null, empty or whitespace name, and StringLength caps it at 100
        /// characters, so a 101-character name fails. Every derived SKU type inherits both rules.
        /// </summary>
        [Required, StringLength(100)]
        public string Name { get; set; }

        public string Image { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// 时长(分钟)
        /// </summary>
        public int Duration { get; set; }

        public Guid? StaffInfoId { get; set; }

        public bool IsEnabled { get; set; }

        public int Sort { get; set; }

        public string Description { get; set; }
    }
}
