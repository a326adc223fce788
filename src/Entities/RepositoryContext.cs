using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Helpers;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace Entities
{
    /// <summary>
    /// The EF Core context: a DbSet for each stored entity, and the seed rows that migrations
    /// write.
    /// </summary>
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
        public DbSet<MasterDeliveryTerm> MasterDeliveryTerms { get; set; }
        public DbSet<MasterFreightTerm> MasterFreightTerms { get; set; }
        public DbSet<MasterTransporterTerm> MasterTransporterTerms { get; set; }
        public DbSet<MasterPaymentTerm> MasterPaymentTerms { get; set; }
        public DbSet<MasterPaymentTermBinding> MasterPaymentTermBindings { get; set; }
        public DbSet<MasterGSTTerm> MasterGSTTerms { get; set; }
        public DbSet<MasterSalesTax> MasterSalesTaxes { get; set; }
        public DbSet<MasterTaxClass> MasterTaxClasses { get; set; }
        public DbSet<MasterDiscount> MasterDiscounts { get; set; }
        public DbSet<MasterWarrantyType> MasterWarrantyTypes { get; set; }
        public DbSet<MasterShipmentMode> MasterShipmentModes { get; set; }
        public DbSet<MasterPriority> MasterPriorities { get; set; }
        public DbSet<MasterPriorityOrderType> MasterPriorityOrderTypes { get; set; }
        public DbSet<MasterCustomerCategory> MasterCustomerCategories { get; set; }
        public DbSet<MasterAnnexure> MasterAnnexures { get; set; }
        public DbSet<MasterCoverLetter> MasterCoverLetters { get; set; }
        public DbSet<MasterDocumentType> MasterDocumentTypes { get; set; }
        public DbSet<MasterDocumentFinalApprover> MasterDocumentFinalApprovers { get; set; }
        public DbSet<MasterCountry> MasterCountries { get; set; }
        public DbSet<MasterState> MasterStates { get; set; }
        public DbSet<MasterDistrict> MasterDistricts { get; set; }
        public DbSet<MasterCity> MasterCities { get; set; }
        public DbSet<MasterRegion> MasterRegions { get; set; }
        public DbSet<MasterBranch> MasterBranches { get; set; }
        public DbSet<MasterSalesOffice> MasterSalesOffices { get; set; }
        public DbSet<MasterPlant> MasterPlants { get; set; }
        public DbSet<MasterDepartment> MasterDepartments { get; set; }
        public DbSet<MasterSubDepartment> MasterSubDepartments { get; set; }
        public DbSet<MasterDesignation> MasterDesignations { get; set; }
        public DbSet<MasterIndustryType> MasterIndustryTypes { get; set; }
        public DbSet<MasterApplication> MasterApplications { get; set; }
        public DbSet<MasterStatus> MasterStatuses { get; set; }
        public DbSet<MasterCategory> MasterCategories { get; set; }
        public DbSet<MasterCurrency> MasterCurrencies { get; set; }
        public DbSet<MasterAttachmentType> MasterAttachmentTypes { get; set; }
        public DbSet<MasterSubAttachmentType> MasterSubAttachmentTypes { get; set; }
        public DbSet<MasterApprovalLimit> MasterApprovalLimits { get; set; }
        public DbSet<MasterAmendmentType> MasterAmendmentTypes { get; set; }
        public DbSet<MasterAmendmentTypeDetail> MasterAmendmentTypeDetails { get; set; }
        public DbSet<MasterBackupType> MasterBackupTypes { get; set; }
        public DbSet<MasterRejection> MasterRejections { get; set; }
        public DbSet<MasterCostOfDisassembly> MasterCostOfDisassemblies { get; set; }
        public DbSet<MasterFOCReason> MasterFOCReasons { get; set; }
        public DbSet<MasterOAFailure> MasterOAFailures { get; set; }
        public DbSet<MasterLREndorsed> MasterLREndorsed { get; set; }
        public DbSet<MasterSEWFOCSupply> MasterSEWFOCSupplies { get; set; }
        public DbSet<MasterUnitDamage> MasterUnitDamages { get; set; }
        public DbSet<MasterClosingRemark> MasterClosingRemarks { get; set; }
        public DbSet<MasterComplaintType> MasterComplaintTypes { get; set; }
        public DbSet<MasterComplaintAdministrator> MasterComplaintAdministrators { get; set; }
        public DbSet<MasterComplaintCodeForCause> MasterComplaintCodeForCauses { get; set; }
        public DbSet<MasterComplaintDocumentType> MasterComplaintDocumentTypes { get; set; }
        public DbSet<MasterNatureRootCause> MasterNatureRootCauses { get; set; }
        public DbSet<MasterCodeofNature> MasterCodeofNatures { get; set; }
        public DbSet<MasterBoxType> MasterBoxTypes { get; set; }
        public DbSet<MasterMaterialType> MasterMaterialTypes { get; set; }
        public DbSet<ConfigureFinalApproval> ConfigureFinalApprovals { get; set; }
        public DbSet<ConfigureEmailTemplate> ConfigureEmailTemplates { get; set; }
        public DbSet<SeedingCustomerType> SeedingCustomerTypes { get; set; }
        public DbSet<SeedingData> SeedingData { get; set; }
        public DbSet<SeedingLinkCategory> SeedingLinkCategories { get; set; }
        public DbSet<SeedingLinkType> SeedingLinkTypes { get; set; }
        public DbSet<SeedingMasterType> SeedingMasterTypes { get; set; }
        public DbSet<SeedingOEFType> SeedingOEFTypes { get; set; }
        public DbSet<SeedingPaymentTermType> SeedingPaymentTermTypes { get; set; }
        public DbSet<SeedingQuotationType> SeedingQuotationTypes { get; set; }
        public DbSet<SeedingTextRequiredOnInvoice> SeedingTextRequiredOnInvoices { get; set; }
        public DbSet<SeedingCustomerCategory> SeedingCustomerCategories { get; set; }
        public DbSet<MasterLink> MasterLinks { get; set; }
        public DbSet<MasterAnnouncement> MasterAnnouncements { get; set; }
        public DbSet<MasterXMLInfo> MasterXMLInfos { get; set; }
        public DbSet<MasterXMLParameters> MasterXMLParameters { get; set; }
        public DbSet<Template> Templates { get; set; }
        public DbSet<ConfigureTagContent> ConfigureTagContents { get; set; }
        public DbSet<FirstFreeNo> FirstFreeNos { get; set; }
        public DbSet<DIBMO> DIBMOs { get; set; }
        public DbSet<DIBMotorData> DIBMotorData { get; set; }
        public DbSet<DIBOR> DIBORs { get; set; }
        public DbSet<DIBR> DIBRs { get; set; }
        public DbSet<DIBLauffMaster> DIBLauffMasters { get; set; }
        public DbSet<MasterHSNCodesXML> MasterHSNCodesXMLs { get; set; }
        public DbSet<MasterContainerNumber> MasterContainerNumbers { get; set; }
        public DbSet<MasterMaterialGroup> MasterMaterialGroups { get; set; }
        public DbSet<MasterSparePartList> MasterSparePartLists { get; set; }
        public DbSet<DIBPartMaster> DIBPartMasters { get; set; }
        public DbSet<DIBFlangePrice> DIBFlangePrices { get; set; }
        public DbSet<DIBComboRPMAndRatio> DIBComboRPMAndRatios { get; set; }
        public DbSet<DIBGBRRAndStage> DIBGBRRAndStages { get; set; }
        public DbSet<DIBMotorPrice> DIBMotorPrices { get; set; }
        /// <summary>
        /// The join rows behind MasterEmployee's RegionList, BranchList and SalesOfficeList.
        /// </summary>
        public DbSet<MasterEmployeeRegion> MasterEmployeeRegions { get; set; }
        public DbSet<MasterEmployeeBranch> MasterEmployeeBranches { get; set; }
        public DbSet<MasterEmployeeSalesOffice> MasterEmployeeSalesOffices { get; set; }
        public DbSet<MappingDriveFlowEmployee> MappingDriveFlowEmployees { get; set; }
        public DbSet<Notification> Notifications { get; set; }
        public DbSet<UserNotification> UserNotifications { get; set; }
        public DbSet<MasterCustomer> MasterCustomers { get; set; }
        public DbSet<MasterCustomerContactInformation> MasterCustomerContactInformations { get; set; }
        public DbSet<MasterCustomerAttachment> MasterCustomerAttachments { get; set; }
        public DbSet<MasterCustomerApprovalHistory> MasterCustomerApprovalHistories { get; set; }
        public DbSet<AmendmentHeader> AmendmentHeaders { get; set; }
        public DbSet<AmendmentDetail> AmendmentDetails { get; set; }
        public DbSet<AmendmentAttachment> AmendmentAttachments { get; set; }
        public DbSet<AmendmentApprovalHistory> AmendmentApprovalHistories { get; set; }
        public DbSet<FOCHeader> FOCHeaders { get; set; }
        public DbSet<FOCDetail> FOCDetails { get; set; }
        public DbSet<FOCAttachment> FOCAttachments { get; set; }
        public DbSet<FOCApprovalHistory> FOCApprovalHistories { get; set; }
        public DbSet<DisassemblyHeader> DisassemblyHeaders { get; set; }
        public DbSet<DisassemblyDetail> DisassemblyDetails { get; set; }
        public DbSet<DisassemblyAttachment> DisassemblyAttachments { get; set; }
        public DbSet<DisassemblyApprovalHistory> DisassemblyApprovalHistories { get; set; }
        public DbSet<Complaint> Complaints { get; set; }
        public DbSet<ComplaintDetail> ComplaintDetails { get; set; }
        public DbSet<ComplaintAttachment> ComplaintAttachments { get; set; }
        public DbSet<ComplaintApprovalHistory> ComplaintApprovalHistories { get; set; }
        public DbSet<SeedingComplaintStatus> SeedingComplaintStatuses { get; set; }
        public DbSet<SeedingComplaintAcceptedStatus> SeedingComplaintAcceptedStatuses { get; set; }
        public DbSet<QuotationHeader> QuotationHeaders { get; set; }
        public DbSet<QuotationDetail> QuotationDetails { get; set; }
        public DbSet<QuotationAttachment> QuotationAttachments { get; set; }
        public DbSet<QuotationApproval> QuotationApprovals { get; set; }
        public DbSet<QuotationApprovalHistory> QuotationApprovalHistories { get; set; }
        public DbSet<QuotationXMLTechData> QuotationXMLTechDatas { get; set; }
        public DbSet<QuotationApprovedDiscountLogDetails> QuotationApprovedDiscountLogDetails { get; set; }
        public DbSet<PerformaInvoiceHeader> PerformaInvoiceHeaders { get; set; }
        public DbSet<COPSHeader> COPSHeaders { get; set; }
        public DbSet<COPSOrderNumber> COPSOrderNumbers { get; set; }
        public DbSet<COPSAttachment> COPSAttachments { get; set; }
        public DbSet<COPSHistory> COPSHistories { get; set; }
        public DbSet<COPSConversionHistory> COPSConversionHistories { get; set; }
        public DbSet<MailLogCOPS> MailLogCOPS { get; set; }
        public DbSet<SeedingCOPSStatus> SeedingCOPSStatuses { get; set; }
        public DbSet<EmailProcesserAudits> EmailProcesserAudits { get; set; }
        public DbSet<DriveFlowHeader> DriveFlowHeaders { get; set; }
        public DbSet<DriveFlowAttachment> DriveFlowAttachments { get; set; }
        public DbSet<DriveFlowConversionHistory> DriveFlowConversionHistories { get; set; }
        public DbSet<DriveFlowWorkAssign> DriveFlowWorkAssigns { get; set; }
        public DbSet<DriveFlowReminder> DriveFlowReminders { get; set; }

        /// <summary>
        /// HasData rows need explicit keys. If an id or value here changes, the next migration
        /// updates or deletes the stored row to match.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The admin's role name is AppSettings:AdminRoleText.
            modelBuilder.Entity<Models.Role>().HasData(new Models.Role { Id = 1, Name = "Admin", IsActive = true });
            // The admin user is id 1 with role 1. The UserId = 1 and CreatedBy = 1 values seeded
            // below refer to this user.
            modelBuilder.Entity<User>().HasData(new User { Id = 1, UserName = "admin", Password = "Admin@123", RoleId = 1, IsActive = true });

            // A module for each ModuleEnum value, each granted to the admin.
            var modules = Enum.GetValues<ModuleEnum>().Distinct();
            // Enum.GetValues returns aliased members once per name. Distinct keeps one row per
            // value, because two rows with the same Id would make seeding fail.
            modelBuilder.Entity<Modules>().HasData(modules.Select(x => new Modules { Id = (int)x, Name = x.GetDescription() }));
            // Each right reuses the module value as its own Id, so there is one right per module;
            // module 3 gets right 3.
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
            // Range(1, 4) covers the four menus above, and each RoleMenu id equals its menu id. A
            // new admin menu needs this count raised.
            modelBuilder.Entity<Models.RoleMenu>().HasData(Enumerable.Range(1, 4).Select(x => new Models.RoleMenu { Id = x, RoleId = 1, MenuId = x }));

            // The fixed lists (the codes that the code compares against among them), the mail
            // templates, the tag contents and the modules' first free numbers.
            modelBuilder.Entity<SeedingCustomerType>().HasData(SeedData.List<SeedingCustomerType>("Regular=Regular", "OneTime=One Time"));
            // SeedData.List numbers each list from 1 in the order given. Reordering or inserting
            // an entry changes the ids of the stored rows.
            modelBuilder.Entity<SeedingData>().HasData(SeedData.List<SeedingData>("EURO=Euro", "DOLLAR=Dollar"));
            modelBuilder.Entity<SeedingLinkCategory>().HasData(SeedData.List<SeedingLinkCategory>("File=File", "URL=URL"));
            modelBuilder.Entity<SeedingLinkType>().HasData(SeedData.List<SeedingLinkType>("Indian=Indian", "Global=Global"));
            modelBuilder.Entity<SeedingMasterType>().HasData(SeedData.List<SeedingMasterType>("Customer=Customer", "Prospect=Prospect"));
            modelBuilder.Entity<SeedingOEFType>().HasData(SeedData.List<SeedingOEFType>("Units=Units", "Spares=Spares", "Service=Service"));
            modelBuilder.Entity<SeedingPaymentTermType>().HasData(SeedData.List<SeedingPaymentTermType>("Advance=Advance", "Credit=Credit"));
            modelBuilder.Entity<SeedingQuotationType>().HasData(SeedData.List<SeedingQuotationType>("PP=PP", "SD=SD"));
            modelBuilder.Entity<SeedingTextRequiredOnInvoice>().HasData(SeedData.List<SeedingTextRequiredOnInvoice>("Yes=Yes", "No=No"));
            // Unlike the plain lists, these rows are also marked active and carry creator 1 and
            // the seed date.
            modelBuilder.Entity<SeedingCustomerCategory>().HasData(SeedData.CustomerCategories());
            // Template ids follow list order in MailTemplates. A template inserted anywhere but
            // the end renumbers every template after it.
            modelBuilder.Entity<ConfigureEmailTemplate>().HasData(SeedData.MailTemplates());
            // Tag content ids are the Tags value plus one, so a member with value 0 gets Id 1.
            modelBuilder.Entity<ConfigureTagContent>().HasData(SeedData.TagContents());
            // One first-free-number row for each module, keyed by the module value.
            modelBuilder.Entity<FirstFreeNo>().HasData(SeedData.FirstFreeNumbers());
            // The complaint statuses (their codes are AppSettings' Complaint...StatusCode) and acceptances.
            modelBuilder.Entity<SeedingComplaintStatus>().HasData(SeedData.List<SeedingComplaintStatus>("Draft=Draft", "InProgress=In Progress", "Redirect=Redirected", "Popup=Sent for Approval", "Closed=Closed"));
            // These rows get ids 1 (Accepted) and 2 (NotAccepted) from their order.
            modelBuilder.Entity<SeedingComplaintAcceptedStatus>().HasData(SeedData.List<SeedingComplaintAcceptedStatus>("Accepted=Accepted", "NotAccepted=Not Accepted"));
            // The COPS statuses (their codes are CopsStatus).
            modelBuilder.Entity<SeedingCOPSStatus>().HasData(SeedData.List<SeedingCOPSStatus>("Pending=Pending", "Accepted=Accepted", "Transferred=Transferred", "De_Duplicated=De-Duplicated", "Approved=Approved", "Closed=Closed"));
            // The final approvals of quotations, one a quotation type, that approval limits belong to (1: PP, 2: SD).
            modelBuilder.Entity<ConfigureFinalApproval>().HasData(new ConfigureFinalApproval { Id = 1, ModulesId = (int)ModuleEnum.Quotation, ApprovalType = "PP" },
                new ConfigureFinalApproval { Id = 2, ModulesId = (int)ModuleEnum.Quotation, ApprovalType = "SD" });
        }
    }
}
