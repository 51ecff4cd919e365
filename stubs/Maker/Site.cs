// Stand-in for the maker's Site module (not available here): only the types this module's code uses.
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Site
{
    public class SiteApplicationContractsModule : AbpModule { }
}
