using PeldaTec.Entities.Models;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace Entities
{
    /// <summary>
    /// The rows of the fixed lists, the mail templates and the tag contents that jobs need.
    /// </summary>
    public static class SeedData
    {
        /// <summary>
        /// The single CreatedDate for seeded rows. Keeping it constant keeps the model, and so the
        /// migrations, the same from build to build.
        /// </summary>
        private static readonly DateTime Seeded = new DateTime(2024, 1, 1);

        /// <summary>Rows of a fixed list from "Code=Value" pairs.</summary>
        public static IEnumerable<T> List<T>(params string[] rows) where T : SeedingEntity, new()
        {
            // Ids are positions counted from 1. Each row is split at '=': "OneTime=One Time" gives
            // Code OneTime and Value One Time. A row without '=' throws, and any text after a
            // second '=' is dropped.
            return rows.Select((row, i) => new T { Id = i + 1, Code = row.Split('=')[0], Value = row.Split('=')[1] });
        }

        /// <summary>
        /// Built like List, with ids 1 to 3 in order, plus the active flag, creator 1 and the seed
        /// date.
        /// </summary>
        public static IEnumerable<SeedingCustomerCategory> CustomerCategories()
        {
            return new[] { "OEM=Original Equipment Manufacturer", "EndUser=End User", "Dealer=Dealer" }.Select((row, i) => new SeedingCustomerCategory
            {
                Id = i + 1, Code = row.Split('=')[0], Value = row.Split('=')[1], IsActive = true, CreatedBy = 1, CreatedDate = Seeded
            });
        }

        /// <summary>
        /// One active template for each mail that the controllers send, under the module whose
        /// text they check it with.
        /// </summary>
        public static IEnumerable<ConfigureEmailTemplate> MailTemplates()
        {
            // Each string holds template names separated by single spaces, stored under the paired
            // module.
            var names = new (ModuleEnum Module, string Names)[]
            {
                (ModuleEnum.Quotation, "QuotationCreate QuotationUpdate QuotationApprove QuotationReject QuotationClose QuotationConvertToCops QuotationModified"),
                (ModuleEnum.COPS, "CopsCreate CopsAccept CopsApprove CopsClosed CopsConvertToFlow CopsTransfer SubjectExist NotRegisterUser"),
                (ModuleEnum.Flow, "FlowCreate FlowTransfer PendingFlow FlowReminder MapDriveFlowEmployee"),
                (ModuleEnum.Complaint, "ComplaintCreate ComplaintSent ComplaintUpdate"),
                (ModuleEnum.Customer, "CustomerCreate CustomerApprove CustomerReject PaymentCustomerCreate PaymentCustomerApprove PaymentCustomerReject"),
                (ModuleEnum.Disassembly, "DisassemblyCreate DisassemblyUpdate DisassemblyApprove DisassemblyReject DisassemblyConvertToFlow DisassemblyPendingApproval"),
                (ModuleEnum.Amendment, "AmendmentCreate AmendmentConvertToFlow"),
                (ModuleEnum.FOC, "FOCCreate FOCUpdate FOCApprove FOCReject FOCConvertToFlow FOCPendingApproval"),
            };
            // A customer's mails name it too: a customer made through Create or the Excel load has no code.
            static string Doc(ModuleEnum module) => module == ModuleEnum.Customer ? " {DocNo} {CustomerName}" : " {DocNo}";
            // Each name is also the subject's first word. For example, CustomerCreate gives the
            // subject "CustomerCreate {DocNo} {CustomerName}"; the brace placeholders are kept as
            // written.
            var templates = names.SelectMany(x => x.Names.Split(' ').Select(name => (x.Module, Name: name, Subject: name + Doc(x.Module),
                Body: "Dear {ReceiverName},<br/>" + name + Doc(x.Module) + " by {LoggedInUser}.<br/>{Message}<br/>{ServerPath}"))).ToList();
            // These are added after the module lists, so their ids come after all of those.
            templates.Add((ModuleEnum.Complaint, "GroupNotification", "{Subject}", "Dear {ReceiverName},<br/>{Message}<br/>{LoggedInUser}"));
            templates.Add((ModuleEnum.Master, "MarQ", "Announcement {MarQName}", "Dear {ReceiverName},<br/>the announcement {MarQName} is added.<br/>{ServerPath}"));
            // One template for each pair of link type and link category.
            foreach (string name in new[] { "IndianLinkFile", "IndianLinkURL", "GlobalLinkFile", "GlobalLinkURL" })
            {
                templates.Add((ModuleEnum.Master, name, "Link {LinkName}", "Dear {ReceiverName},<br/>{UserName} added the link {LinkName} ({Type}): {LinkPath}<br/>{ServerPath}"));
            }
            // Ids run from 1 in list order across all modules.
            return templates.Select((x, i) => new ConfigureEmailTemplate
            {
                Id = i + 1, ModulesId = (int)x.Module, Name = x.Name, Subject = x.Subject, Body = x.Body, IsActive = true
            });
        }

        public static IEnumerable<ConfigureTagContent> TagContents()
        {
            // The ids add one because HasData rejects a key of 0, which a member with value 0
            // would otherwise give.
            return Enum.GetValues<Tags>().Select(x => new ConfigureTagContent { Id = (int)x + 1, Name = x.ToString(), IsActive = true, CreatedBy = 1, CreatedDate = Seeded });
        }

        public static IEnumerable<FirstFreeNo> FirstFreeNumbers()
        {
            // Distinct has the same role as in OnModelCreating: aliased ModuleEnum members would
            // otherwise give duplicate ids.
            return Enum.GetValues<ModuleEnum>().Distinct().Select(x => new FirstFreeNo { Id = (int)x, ModulesId = (int)x });
        }
    }
}
