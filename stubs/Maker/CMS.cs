// Stand-in for the maker's CMS module (not available here): only the types this module's code uses.
using QuaviNia.XTime.CMS.Enum.Article;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.CMS.Article.Admin.Dtos
{
    public class ArticlesPageDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Cover { get; set; }
        public string Summary { get; set; }
        public ArticleStatus Status { get; set; }
        public bool IsTop { get; set; }
        public bool IsHot { get; set; }
        public int Sort { get; set; }
        public DateTime? PublishTime { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class ArticlesPageRequestDto : PagedResultRequestDto
    {
        public string Title { get; set; }
        public ArticleStatus? Status { get; set; }
    }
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
