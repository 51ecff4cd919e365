// Stand-in for Volo.Abp.Security.Claims and Volo.Abp.MultiTenancy (not served here): the token's
// claim names, and a current tenant that is the host unless changed.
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

        IDisposable Change(Guid? id);
    }

    public class CurrentTenant : ICurrentTenant, Volo.Abp.DependencyInjection.IScopedDependency
    {
        public Guid? Id { get; private set; }

        public IDisposable Change(Guid? id)
        {
            var parent = Id;
            Id = id;
            return new Volo.Abp.DisposeAction(() => Id = parent);
        }
    }
}
