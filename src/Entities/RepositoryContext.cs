using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;

namespace Entities
{
    public class RepositoryContext : DbContext
    {
        public RepositoryContext(DbContextOptions<RepositoryContext> options) : base(options)
        {
        }

        public DbSet<User> Users { get; set; }
        public DbSet<Models.Role> Roles { get; set; }
        public DbSet<UserRights> UserRights { get; set; }
        public DbSet<Modules> Modules { get; set; }
        public DbSet<MasterEmployee> MasterEmployees { get; set; }
        public DbSet<LockData> LockData { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The admin's role name is AppSettings:AdminRoleText.
            modelBuilder.Entity<Models.Role>().HasData(new Models.Role { Id = 1, Name = "Admin", IsActive = true });
            modelBuilder.Entity<User>().HasData(new User { Id = 1, UserName = "admin", Password = "Admin@123", RoleId = 1, IsActive = true });
        }
    }
}
