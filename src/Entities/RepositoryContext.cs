using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Helpers;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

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
        public DbSet<Models.Layout> Layouts { get; set; }
        public DbSet<Models.Menu> Menus { get; set; }
        public DbSet<Models.RoleMenu> RoleMenus { get; set; }
        public DbSet<MasterHSNCodesXML> MasterHSNCodesXMLs { get; set; }
        public DbSet<MasterContainerNumber> MasterContainerNumbers { get; set; }
        public DbSet<MasterMaterialGroup> MasterMaterialGroups { get; set; }
        public DbSet<MasterSparePartList> MasterSparePartLists { get; set; }
        public DbSet<DIBPartMaster> DIBPartMasters { get; set; }
        public DbSet<DIBFlangePrice> DIBFlangePrices { get; set; }
        public DbSet<DIBComboRPMAndRatio> DIBComboRPMAndRatios { get; set; }
        public DbSet<DIBGBRRAndStage> DIBGBRRAndStages { get; set; }
        public DbSet<DIBMotorPrice> DIBMotorPrices { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The admin's role name is AppSettings:AdminRoleText.
            modelBuilder.Entity<Models.Role>().HasData(new Models.Role { Id = 1, Name = "Admin", IsActive = true });
            modelBuilder.Entity<User>().HasData(new User { Id = 1, UserName = "admin", Password = "Admin@123", RoleId = 1, IsActive = true });

            // A module for each ModuleEnum value, each granted to the admin.
            var modules = Enum.GetValues<ModuleEnum>();
            modelBuilder.Entity<Modules>().HasData(modules.Select(x => new Modules { Id = (int)x, Name = x.GetDescription() }));
            modelBuilder.Entity<UserRights>().HasData(modules.Select(x => new UserRights
            {
                Id = (int)x, UserId = 1, ModulesId = (int)x, IfAccessGranted = 1, IsActive = true, CreatedBy = 1, CreatedDate = new DateTime(2024, 1, 1)
            }));

            // The admin's menu: the master lists of users and their rights.
            modelBuilder.Entity<Models.Menu>().HasData(
                new Models.Menu { Id = 1, Name = "Master", SortOrder = 1 },
                new Models.Menu { Id = 2, Name = "Users", Url = "/master/users", ParentId = 1, SortOrder = 2 },
                new Models.Menu { Id = 3, Name = "Roles", Url = "/master/roles", ParentId = 1, SortOrder = 3 },
                new Models.Menu { Id = 4, Name = "User Rights", Url = "/master/user-rights", ParentId = 1, SortOrder = 4 });
            modelBuilder.Entity<Models.RoleMenu>().HasData(Enumerable.Range(1, 4).Select(x => new Models.RoleMenu { Id = x, RoleId = 1, MenuId = x }));

            // The delivery and freight terms that container numbers name (their master is step 4's).
            modelBuilder.Entity<MasterDeliveryTerm>();
            modelBuilder.Entity<MasterFreightTerm>();
        }
    }
}
