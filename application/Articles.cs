/*
 * Serves a shop's articles. The public side reads only published articles of a chosen shop, while
 * the shop side reads and edits its own articles of any status. Both sides list in the same
 * Ordered order. Status changes made by UpdateStatusAsync and CreateAsync go through
 * StoreArticle.SetStatus, so the first publication sets PublishTime.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.CMS.Enum.Article;
using QuaviNia.XTime.Store.Article;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using AdminDtos = QuaviNia.XTime.CMS.Article.Admin.Dtos;
using PublicDtos = QuaviNia.XTime.Store.Article.Public.Dtos;

namespace QuaviNia.XTime.Store;

public class StoreArticle : ContentEntity
{
    public string Title { get; set; }
    public string Cover { get; set; }
    public string Summary { get; set; }
    public string Content { get; set; }
    public ArticleStatus Status { get; set; }
    public bool IsTop { get; set; }
    public bool IsHot { get; set; }
    public DateTime? PublishTime { get; set; }

    /// <summary>
    /// The first publication sets the publish time.
    /// </summary>
    public void SetStatus(ArticleStatus status)
    {
        Status = status;
        if (status == ArticleStatus.Published)
        {
            // ??= keeps an existing time, so unpublishing and then publishing again leaves the
            // first publish time; other statuses never clear it.
            PublishTime ??= DateTime.Now;
        }
    }
}

public partial class StoreDbContext
{
    public DbSet<StoreArticle> StoreArticles { get; set; }
}

public static partial class StoreMapper
{
    public static partial ArticlesDto ToDto(this StoreArticle e);
    public static partial AdminDtos.ArticlesPageDto ToAdminPageDto(this StoreArticle e);
    public static partial PublicDtos.ArticlesPageDto ToPublicPageDto(this StoreArticle e);
    public static partial void Apply(this ArticlesUpdateDto input, StoreArticle e);
}

public static partial class SortedExtensions
{
    /// <summary>
    /// Top articles first, then by Sort, then newest.
    /// </summary>
    public static IQueryable<StoreArticle> Ordered(this IQueryable<StoreArticle> query) =>
        query.OrderByDescending(e => e.IsTop).ThenBy(e => e.Sort).ThenByDescending(e => e.CreationTime);
}

public class ArticlesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IArticlesPublicAppService, ITransientDependency
{
    /// <summary>
    /// Rebuilt on each access; every public read starts from it, so articles in any other status
    /// are never served.
    /// </summary>
    private IQueryable<StoreArticle> Published => Db.StoreArticles.Where(e => e.Status == ArticleStatus.Published);

    public async Task<ArticlesDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(Published, id)).ToDto();

    /// <summary>
    /// The title filter is a substring match and is skipped when Title is null or empty.
    /// </summary>
    public Task<PagedResultDto<PublicDtos.ArticlesPageDto>> GetPageAsync(PublicDtos.ArticlesPageRequestDto input) =>
        PageAsync(Published.OfStore(input.StoreId)
            .WhereIf(!string.IsNullOrEmpty(input.Title), e => e.Title.Contains(input.Title)).Ordered(), input, e => e.ToPublicPageDto());
}

public class ArticlesStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : ContentStoreAppService<StoreArticle>(db, h), IArticlesStoreAppService, ITransientDependency
{
    public async Task<ArticlesDto> SelectAsync(Guid id) => (await GetInStoreAsync<StoreArticle>(id)).ToDto();

    public Task UpdateAsync(Guid id, ArticlesUpdateDto input) => SaveAsync(id, input.Apply);

    /// <summary>
    /// Goes through SetStatus rather than setting Status directly, so a first publication records
    /// PublishTime.
    /// </summary>
    public Task UpdateStatusAsync(Guid id, ArticleStatus status) => SaveAsync(id, e => e.SetStatus(status));

    public Task UpdateTopAsync(Guid id, bool isTop) => SaveAsync(id, e => e.IsTop = isTop);

    public Task UpdateHotAsync(Guid id, bool isHot) => SaveAsync(id, e => e.IsHot = isHot);

    /// <summary>
    /// Apply runs before SetStatus, so the status from the input is set last and a new published
    /// article gets its PublishTime.
    /// </summary>
    public async Task<ArticlesCreateResponseDto> CreateAsync(ArticlesCreateDto input) =>
        new() { Id = await SaveAsync(null, e => { input.Apply(e); e.SetStatus(input.Status); }) };

    /// <summary>
    /// Lists the shop's own articles; the title and status filters apply only when given.
    /// </summary>
    public async Task<PagedResultDto<AdminDtos.ArticlesPageDto>> GetPageAsync(AdminDtos.ArticlesPageRequestDto input) =>
        await PageAsync((await InStoreAsync<StoreArticle>()).WhereIf(!string.IsNullOrEmpty(input.Title), e => e.Title.Contains(input.Title))
            .WhereIf(input.Status.HasValue, e => e.Status == input.Status).Ordered(), input, e => e.ToAdminPageDto());
}
