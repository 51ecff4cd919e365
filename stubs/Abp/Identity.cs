// Stand-in for Volo.Abp.Identity (not served here), on top of ASP.NET Core Identity's Guid-keyed
// classes; IdentityUser adds Name and the Roles collection the WeChat grant reads.
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Identity;

public class IdentityUser : IdentityUser<Guid>
{
    public IdentityUser()
    {
        Id = Guid.NewGuid();
    }

    public string Name { get; set; }

    public ICollection<IdentityUserRole> Roles { get; set; } = [];
}

public class IdentityRole : IdentityRole<Guid>
{
    public IdentityRole()
    {
        Id = Guid.NewGuid();
    }
}

public class IdentityUserRole : IdentityUserRole<Guid>
{
}

public class IdentityRoleManager(IRoleStore<IdentityRole> store, IEnumerable<IRoleValidator<IdentityRole>> roleValidators,
    ILookupNormalizer keyNormalizer, IdentityErrorDescriber errors, ILogger<RoleManager<IdentityRole>> logger)
    : RoleManager<IdentityRole>(store, roleValidators, keyNormalizer, errors, logger)
{
    public Task<IdentityRole> GetByIdAsync(Guid id) => FindByIdAsync(id.ToString());
}
