/*
 * Contracts for articles. The public service reads one article or pages articles by an optional
 * store and title. The store-side service creates, edits and deletes articles, and sets their
 * status, top flag and hot flag, one call each. Store list rows are the CMS admin ArticlesPageDto,
 * and ArticlesDto adds the body Content to that row. The two paging calls use DTOs with the same
 * names from different namespaces, so their full names are written out.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.CMS.Enum.Article;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Article
{
    public interface IArticlesPublicAppService
    {
        Task<ArticlesDto> SelectAsync(Guid id);
        Task<PagedResultDto<QuaviNia.XTime.Store.Article.Public.Dtos.ArticlesPageDto>> GetPageAsync(QuaviNia.XTime.Store.Article.Public.Dtos.ArticlesPageRequestDto input);
    }

    public interface IArticlesStoreAppService
    {
        Task<ArticlesDto> SelectAsync(Guid id);
        Task DeleteAsync(Guid id);
        Task UpdateAsync(Guid id, ArticlesUpdateDto input);
        Task UpdateStatusAsync(Guid id, ArticleStatus status);
        Task UpdateTopAsync(Guid id, bool isTop);
        Task UpdateHotAsync(Guid id, bool isHot);
        Task<ArticlesCreateResponseDto> CreateAsync(ArticlesCreateDto input);
        Task<PagedResultDto<QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageDto>> GetPageAsync(QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageRequestDto input);
    }

    public class ArticlesDto : QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageDto
    {
        public string Content { get; set; }
    }

    /// <summary>
    /// Status can be set here at creation; ArticlesUpdateDto has no Status, so later changes go
    /// through UpdateStatusAsync.
    /// </summary>
    public class ArticlesCreateDto : ArticlesUpdateDto
    {
        public ArticleStatus Status { get; set; }
    }

    public class ArticlesCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class ArticlesUpdateDto
    {
        /// <summary>
        /// Rejects a null or blank title, and one of 201 characters or more.
        /// </summary>
        [Required, StringLength(200)]
        public string Title { get; set; }
        public string Cover { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        public int Sort { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Article.Public.Dtos
{
    public class ArticlesPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
        public string Title { get; set; }
    }

    public class ArticlesPageDto : QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageDto { }
}
