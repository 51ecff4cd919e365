/*
 * ABP module for the store contracts; when services are configured, it registers StoreResource as
 * a localization resource. Beside it sit the remote service name constant and the store user
 * status enum.
 */
using QuaviNia.XTime.Store.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Store
{
    public class StoreApplicationContractsModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpLocalizationOptions>(options => options.Resources.Add<StoreResource>());
        }
    }

    public static class StoreRemoteServiceConsts
    {
        public const string RemoteServiceName = "Store";
    }
}

namespace QuaviNia.XTime.Store.Localization
{
    public class StoreResource
    {
    }
}

namespace QuaviNia.XTime.Store.Store
{
    public enum StoreUserStatus
    {
        Pending = 0,
        Approved = 1,
        Rejected = 2
    }
}
