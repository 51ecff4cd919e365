using Microsoft.EntityFrameworkCore;

namespace QuaviNia.XTime.Store.Store
{
    public class Stores : Entity
    {
        public Guid OwnerId { get; set; }

        public string Name { get; set; }
    }

    public class StoreUsers : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public StoreUserStatus Status { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
    public partial class StoreDbContext
    {
        public DbSet<Store.Stores> Stores { get; set; }

        public DbSet<Store.StoreUsers> StoreUsers { get; set; }
    }
}
