/*
 * Base for the controllers here, pointing inherited localization lookups at StoreResource.
 */
using QuaviNia.XTime.Store.Localization;
using Volo.Abp.AspNetCore.Mvc;

namespace QuaviNia.XTime.Store;

public abstract class StoreController : AbpControllerBase
{
    protected StoreController()
    {
        LocalizationResource = typeof(StoreResource);
    }
}
