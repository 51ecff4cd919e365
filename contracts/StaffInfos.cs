/*
 * Contracts for store staff. The public service reads one staff record or pages them by an
 * optional StoreId. The store-side service also creates, updates and deletes them.
 * StaffInfosUpdateDto holds the editable fields, StaffInfosDto adds the Id, and the page row adds
 * nothing. Create and update responses both return only the Id.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.User
{
    public class StaffInfosDto : StaffInfosUpdateDto
    {
        public Guid Id { get; set; }
    }

    public class StaffInfosPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
    }

    public class StaffInfosPageDto : StaffInfosDto { }
}

namespace QuaviNia.XTime.Store.User.Public
{
    public interface IStaffInfosPublicAppService
    {
        Task<StaffInfosDto> GetAsync(Guid id);
        Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.User.Store
{
    public interface IStaffInfosStoreAppService
    {
        Task<StaffInfosDto> GetAsync(Guid id);
        Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input);
        Task<StaffInfosCreateResponseDto> InsertAsync(StaffInfosCreateDto input);
        Task<StaffInfosUpdateResponseDto> UpdateAsync(Guid id, StaffInfosUpdateDto input);
        Task DeleteAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.User.Store.Dtos
{
    public class StaffInfosCreateDto : StaffInfosUpdateDto { }

    public class StaffInfosCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class StaffInfosUpdateDto
    {
        /// <summary>
        /// Rejects a null, empty or blank name, and one of 51 characters or more.
        /// </summary>
        [Required, StringLength(50)]
        public string Name { get; set; }
        public string Avatar { get; set; }
        public string Title { get; set; }
        public string Introduction { get; set; }
        public string Phone { get; set; }
        public int Sort { get; set; }
    }

    public class StaffInfosUpdateResponseDto : StaffInfosCreateResponseDto { }
}
