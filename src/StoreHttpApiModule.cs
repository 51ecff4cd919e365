/*
 * ABP module that wires this assembly's controllers into MVC and sets up its localization.
 * DependsOn makes ABP load and initialize the listed modules before this one.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using QuaviNia.XTime.Personage;
using QuaviNia.XTime.Site;
using QuaviNia.XTime.Store.Localization;

namespace QuaviNia.XTime.Store;


[DependsOn(
    typeof(StoreApplicationContractsModule),
    typeof(AbpAspNetCoreMvcModule),
    typeof(SiteApplicationContractsModule),
    typeof(PersonageHttpApiModule)
)]
public class StoreHttpApiModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            // This runs in PreConfigure so the MVC builder picks up this assembly's controllers
            // when it is created; the IfNotExists check keeps the same part from being added
            // twice.
            mvcBuilder.AddApplicationPartIfNotExists(typeof(StoreHttpApiModule).Assembly);
        });
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            // StoreResource falls back to AbpUiResource texts for any keys it does not define
            // itself.
            options.Resources
                .Get<StoreResource>()
                .AddBaseTypes(
                    typeof(global::Localization.Resources.AbpUi.AbpUiResource)
                );
        });
    }
}
