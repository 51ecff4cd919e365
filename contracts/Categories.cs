/*
 * Contracts for product categories. The public service only pages them, filtered by an optional
 * StoreId. The store-side service also reads, creates, updates and deletes them. Every category
 * shape grows from CategoriesUpdateDto: CategoriesDto adds the Id, and the page row adds nothing
 * more.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public class CategoriesPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
    }

    public class CategoriesPageDto : CategoriesDto { }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public interface ICategoriesPublicAppService
    {
        Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface ICategoriesStoreAppService
    {
        Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input);
        Task<CategoriesDto> GetAsync(Guid id);
        Task<CategoriesCreateResponseDto> InsertAsync(CategoriesCreateDto input);
        Task<CategoriesUpdateResponseDto> UpdateAsync(Guid id, CategoriesUpdateDto input);
        Task DeleteAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class CategoriesDto : CategoriesUpdateDto
    {
        public Guid Id { get; set; }
    }

    public class CategoriesCreateDto : CategoriesUpdateDto { }

    public class CategoriesCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class CategoriesUpdateDto
    {
        /// <summary>
        /// Rejects a null or blank name and one over 50 characters. ParentId is nullable, so a
        /// category can be sent without a parent.
        /// </summary>
        [Required, StringLength(50)]
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public string Icon { get; set; }
        public int Sort { get; set; }
    }

    public class CategoriesUpdateResponseDto : CategoriesCreateResponseDto { }
}
