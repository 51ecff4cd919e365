// Stand-in for the maker's CMS module (not available here): only the types this module's code uses.
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.CMS.Article.Admin.Dtos
{
    public class ArticlesPageDto { }
    public class ArticlesPageRequestDto : PagedResultRequestDto { }
}

namespace QuaviNia.XTime.CMS.Enum.Article
{
    public enum ArticleStatus
    {
        Draft = 0,
        Published = 1,
        Offline = 2
    }
}
