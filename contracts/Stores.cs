/*
 * Declares store contracts for three kinds of caller. One StoresDto shape, with owner, contact
 * fields, hot and top flags and a view count, is what the admin, public and store-side services
 * read. Create and update share the validated fields of StoresUpdateDto. Admin calls address a
 * store by id and are the only ones that set the hot and top flags, store-side calls carry no id,
 * and public calls page and read stores, add to the view count and offer a narrower special-column
 * page.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public class StoresDto
    {
        public Guid Id { get; set; }

        public Guid OwnerId { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Introduction { get; set; }

        public bool IsHot { get; set; }

        public bool IsTop { get; set; }

        public int ViewCount { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// Name is the only filter beyond the inherited SkipCount and MaxResultCount paging values.
    /// </summary>
    public class StoresPageRequestDto : PagedResultRequestDto
    {
        public string Name { get; set; }
    }

    public class StoresPageDto : StoresDto { }

    /// <summary>
    /// Inherits Name, with its Required and 100-character rules, and the other fields from
    /// StoresUpdateDto, so create and update validate the same way.
    /// </summary>
    public class StoresCreateDto : StoresUpdateDto
    {
        /// <summary>
        /// Named by an admin; staff insert makes the caller the owner.
        /// </summary>
        public Guid? OwnerId { get; set; }
    }

    public class StoresCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class StoresUpdateDto
    {
        /// <summary>
        /// Required fails a null, empty or whitespace-only name, and StringLength(100) fails a
        /// 101-character one; Logo, Address, Phone and Introduction have no rules.
        /// </summary>
        [Required, StringLength(100)]
        public string Name { get; set; }

        public string Logo { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Introduction { get; set; }
    }

    public class StoresUpdateResponseDto
    {
        public Guid Id { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Admin
{
    public interface IStoresAdminAppService
    {
        Task<StoresDto> GetAsync(Guid id);
        Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input);
        Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input);
        Task<StoresUpdateResponseDto> UpdateAsync(Guid id, StoresUpdateDto input);
        /// <summary>
        /// StoresUpdateDto carries neither flag, so hot and top change only through these two
        /// calls.
        /// </summary>
        Task UpdateIsHotAsync(Guid id, StoresIsHotUpdateDto input);
        Task UpdateIsTopAsync(Guid id, StoresIsTopUpdateDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Admin.Dtos
{
    public class StoresIsHotUpdateDto
    {
        public bool IsHot { get; set; }
    }

    public class StoresIsTopUpdateDto
    {
        public bool IsTop { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public interface IStoresPublicAppService
    {
        Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input);
        Task<PagedResultDto<StoresSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(StoresPageRequestDto input);
        Task<StoresDto> SelectAsync(Guid id);
        Task UpdateViewCountAsync(Guid id, int count);
    }
}

namespace QuaviNia.XTime.Store.Store.Public.Dtos
{
    /// <summary>
    /// Special-column pages return only id, name, logo and view count, not the full StoresDto.
    /// </summary>
    public class StoresSpecialColumnsPageResponseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }

        public int ViewCount { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoresStoreAppService
    {
        Task<StoresDto> GetAsync();
        Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input);
        Task<StoresUpdateResponseDto> UpdateAsync(StoresUpdateDto input);
    }
}
