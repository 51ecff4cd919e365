// Stand-in for Volo.Abp.Localization and the AbpUi resource (not served here): a registry of
// resource types and their base resources.
using Volo.Abp.Localization;

namespace Volo.Abp.Localization
{
    public class LocalizationResource(Type resourceType)
    {
        public Type ResourceType { get; } = resourceType;

        public List<Type> BaseResourceTypes { get; } = [];

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        /// <summary>
        /// Adding a type twice replaces its entry here; ABP throws instead.
        /// </summary>
        public LocalizationResource Add<TResource>() => this[typeof(TResource)] = new LocalizationResource(typeof(TResource));

        public LocalizationResource Get<TResource>() => this[typeof(TResource)];
    }

    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}
