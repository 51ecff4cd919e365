// Stand-in for the maker's Personage module (not available here): only the types this module's code uses.
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Personage
{
    public class PersonageHttpApiModule : AbpModule { }
}
