/*
 * Contracts for store navigation entries. The public service pages them by an optional StoreId.
 * The store-side service reads, pages, creates, updates, deletes and re-parents them.
 * NavigationsDto derives from NavigationsCreateDto, which derives from NavigationsUpdateDto. A
 * read therefore returns Name, Icon, Url, Sort, ParentId and Id.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Application.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Application
{
    public interface INavigationsPublicAppService
    {
        Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input);
    }

    public interface INavigationsStoreAppService
    {
        Task<NavigationsDto> GetAsync(Guid id);
        Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input);
        Task<NavigationsCreateResponseDto> InsertAsync(NavigationsCreateDto input);
        Task<NavigationsUpdateResponseDto> UpdateAsync(Guid id, NavigationsUpdateDto input);
        Task DeleteAsync(Guid id);
        /// <summary>
        /// UpdateAsync takes NavigationsUpdateDto, which has no ParentId. Moving an entry under
        /// another parent goes through this call alone.
        /// </summary>
        Task UpdateParentIdAsync(Guid id, NavigationsUpdateParentIdRequestDto input);
    }

    public class NavigationsPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
    }

    public class NavigationsPageResponseDto : NavigationsDto { }
}

namespace QuaviNia.XTime.Store.Application.Store.Dtos
{
    public class NavigationsDto : NavigationsCreateDto
    {
        public Guid Id { get; set; }
    }

    public class NavigationsCreateDto : NavigationsUpdateDto
    {
        public Guid? ParentId { get; set; }
    }

    public class NavigationsCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class NavigationsUpdateDto
    {
        [Required, StringLength(50)]
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
        public int Sort { get; set; }
    }

    public class NavigationsUpdateResponseDto : NavigationsCreateResponseDto { }

    public class NavigationsUpdateParentIdRequestDto
    {
        /// <summary>
        /// Nullable, so the request can carry either no parent or a parent id.
        /// </summary>
        public Guid? ParentId { get; set; }
    }
}
