// Stand-in for Volo.Abp.Security.Claims and Volo.Abp.MultiTenancy (not served here): the token's
// claim names, and the current tenant: the host, as this back end has no tenants.
namespace Volo.Abp.Security.Claims
{
    public static class AbpClaimTypes
    {
        public const string UserId = "sub";
        public const string UserName = "preferred_username";
        public const string Name = "given_name";
        public const string Role = "role";
        public const string Email = "email";
        public const string EmailVerified = "email_verified";
        public const string PhoneNumber = "phone_number";
        public const string PhoneNumberVerified = "phone_number_verified";
        public const string TenantId = "tenantid";
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface ICurrentTenant
    {
        Guid? Id { get; }
    }

    public class CurrentTenant : ICurrentTenant, Volo.Abp.DependencyInjection.IScopedDependency
    {
        public Guid? Id => null;
    }
}
