using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using IdentityRole = Volo.Abp.Identity.IdentityRole;
using IdentityUser = Volo.Abp.Identity.IdentityUser;
using IdentityUserRole = Volo.Abp.Identity.IdentityUserRole;

namespace QuaviNia.XTime.Store;

/// <summary>
/// The module's storage: the Identity tables and every entity; each area adds its sets in its own
/// part of this class.
/// </summary>
public partial class StoreDbContext(DbContextOptions<StoreDbContext> options)
    : IdentityDbContext<IdentityUser, IdentityRole, Guid, IdentityUserClaim<Guid>, IdentityUserRole,
        IdentityUserLogin<Guid>, IdentityRoleClaim<Guid>, IdentityUserToken<Guid>>(options)
{
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        builder.Entity<IdentityUser>().HasMany(u => u.Roles).WithOne().HasForeignKey(r => r.UserId);
    }
}
