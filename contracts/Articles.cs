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

    public class ArticlesDto { }
    public class ArticlesCreateDto { }
    public class ArticlesCreateResponseDto { }
    public class ArticlesUpdateDto { }
}

namespace QuaviNia.XTime.Store.Article.Public.Dtos
{
    public class ArticlesPageRequestDto : PagedResultRequestDto { }
    public class ArticlesPageDto { }
}
