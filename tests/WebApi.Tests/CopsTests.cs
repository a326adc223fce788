using System.Net;
using System.Net.Http.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// COPS orders: add with an attachment, lists, lock, edit, lookups for the mail reader, transfer and accept,
    /// conversions from quotations and FOCs with their PDF, and the mail log. New orders wait for the stand-in of the
    /// COPS main user, who is out of office; the mails go to a sink on 127.0.0.1:2616.
    /// </summary>
    [Collection("api")]
    public class CopsTests
    {
        /// <summary>
        /// These are static, so the employees set up below serve every test of the class. xUnit
        /// makes a new instance for each test.
        /// </summary>
        private static HttpClient _creator;
        private static int _desk;
        private readonly Api _api;
        private readonly MailSink _mail;

        public CopsTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2616);
            // Only the first instance does the setup. .Result blocks because a constructor cannot
            // await.
            if (_creator == null)
            {
                _desk = _mail.Employee("cops-desk").Result.Id;
                int main = _mail.Employee("cops-main").Result.Id;
                _api.Db(context =>
                {
                    // ExecuteUpdate clears the flag for every employee straight in the database,
                    // so cops-main is the only main user afterwards.
                    context.MasterEmployees.Where(x => x.IsCOPSMainUser).ExecuteUpdate(x => x.SetProperty(e => e.IsCOPSMainUser, false));
                    var employee = context.Update(context.MasterEmployees.Find(main)).Entity;
                    (employee.IsCOPSMainUser, employee.IsCOPSOutOfOffice, employee.OutOfOfficeUserId) = (true, true, _desk);
                });
                _creator = _mail.Employee("cops-creator").Result.Client;
            }
        }

        /// <summary>Adds a Pending order with a note as its attachment, mailed; its id and number come back.</summary>
        private async Task<(int Id, string No)> Add(string subject, params (string, string)[] more)
        {
            // The caller's fields come first. The subject must pick out a single order, since the
            // filter below takes Single.
            var form = Form(more.Concat(new[] { ("Subject", subject), ("SeedingCopsStatusValue", "Pending"), ("IsEmailtoFlow", "true"), ("COPSAttachmentList[0].SystemName", "Order") }).ToArray());
            AddFile(form, "COPSAttachmentList[0].Attachment", "order.txt", "purchase order");
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsync("/api/Cops", form)).StatusCode);
            var order = (await Data(_api.Admin.PostAsJsonAsync("/api/Cops/GetByFilter", new { subject }))).AsArray().Single();
            return ((int)order["id"], (string)order["documentNo"]);
        }

        [Fact]
        public async Task AnOrderIsMailedListedLockedEditedToggledAndDeleted()
        {
            var (id, no) = await Add("Order 4711 gearboxes");
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: CopsCreate {no}\n") && x.Contains("To: cops-desk@localhost"));
            // A subject that differs only in case counts as a copy and gives 409.
            Assert.Equal(HttpStatusCode.Conflict, (await _creator.PostAsync("/api/Cops", Form(("Subject", "order 4711 GEARBOXES")))).StatusCode);
            Assert.Contains((await Data(_api.Admin.GetAsync("/api/Cops/getalls"))).AsArray(), x => (int)x["id"] == id);
            Assert.Contains((await Data(_api.Admin.GetAsync("/api/Cops/GetAllByPagination?PageNumber=1&PageSize=100")))["items"].AsArray(), x => (int)x["id"] == id);
            // The filter matches part of the subject, here "4711", together with the status.
            var page = await Data(_api.Admin.PostAsJsonAsync("/api/Cops/GetByFilterPagination?PageNumber=1&PageSize=10", new { subject = "4711", seedingCopsStatusValue = "Pending" }));
            Assert.Equal(id, (int)page["items"].AsArray().Single()["id"]);

            var attachment = (await Data(_api.Admin.GetAsync($"/api/Cops/GetAttachment/{id}"))).AsArray().Single();
            Assert.Equal("purchase order", File.ReadAllText($"wwwroot/Files/COPS/{no}/order.txt"));
            // The creator's user id is not known here, so the check is only that a lock is set.
            Assert.NotNull((await Data(_creator.GetAsync($"/api/Cops/{id}?editable=true")))["editingBy"]);
            await _creator.GetAsync($"/api/Cops/cancelEditing/{id}");
            Assert.Null((await Data(_api.Admin.GetAsync($"/api/Cops/{id}")))["editingBy"]);

            // Locked again, since the edits below are made by the lock holder.
            await _creator.GetAsync($"/api/Cops/{id}?editable=true");
            var edit = new[] { ("Id", id.ToString()), ("DocumentNo", no), ("Subject", "Order 4711 gearboxes, revised"), ("SeedingCopsStatusValue", "De_Duplicated"),
                ("COPSAttachmentList[0].Id", attachment["id"].ToString()), ("COPSAttachmentList[0].SeedingValidityTypeValue", "Valid") };
            // A De_Duplicated order without an order number is refused. The same edit with SO-1
            // goes through and releases the lock.
            Assert.Equal(HttpStatusCode.BadRequest, (await _creator.PutAsync("/api/Cops", Form(edit))).StatusCode);
            Assert.Equal("Record successfully edited", (string)(await Json(await _creator.PutAsync("/api/Cops", Form(edit.Append(("OrderNumberList[0].OrderNumber", "SO-1")).ToArray()))))["message"]);
            var edited = await Data(_api.Admin.GetAsync($"/api/Cops/{id}"));
            Assert.Equal(("Order 4711 gearboxes, revised", "De_Duplicated", "SO-1", "Valid", null), ((string)edited["subject"], (string)edited["seedingCopsStatusValue"],
                (string)edited["orderNumberList"][0]["orderNumber"], (string)edited["attachments"][0]["seedingValidityTypeValue"], (int?)edited["editingBy"]));
            Assert.Equal(new[] { "Create", "Edit" }, edited["history"].AsArray().Select(x => (string)x["event"]));

            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/Cops/DeleteAttachment/{attachment["id"]}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.DeleteAsync($"/api/Cops/DeleteAttachment/{attachment["id"]}")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Admin.DeleteAsync($"/api/Cops/{id}")).StatusCode);
            await _api.Admin.PutAsync($"/api/Cops/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/Cops/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.GetAsync($"/api/Cops/{id}")).StatusCode);
        }

        [Fact]
        public async Task TheMailReaderFindsOrdersByMessageIdAndSubjectAndTheEmployeeOfASender()
        {
            // These fields make the order look as if it were read from mail; "[]" is an empty list
            // of mail attachments.
            var (id, no) = await Add("Order 4712 motors", ("MessageId", "m-4712@mail"), ("FromServiceEmailId", "cops-creator@localhost"), ("EmailServiceAttachments", "[]"));
            int? creator = null;
            _api.Db(context => creator = context.MasterEmployees.Single(x => x.Email == "cops-creator@localhost").UserId);
            // The endpoint answers with the user id of the employee with that mail, and 0 for an
            // unknown address.
            Assert.Equal(creator, (int)await Data(_api.Admin.GetAsync("/api/Cops/getEmpByEmail/cops-creator@localhost")));
            Assert.Equal(0, (int)await Data(_api.Admin.GetAsync("/api/Cops/getEmpByEmail/nobody@localhost")));
            var order = await Data(_api.Admin.GetAsync("/api/Cops/GetCopsHeaderByMessageId/m-4712@mail"));
            Assert.Equal((id, true, "Emp cops-creator"), ((int)order["id"], (bool)order["createdFromEmailService"], (string)order["flowCreatorName"]));
            // The subject lookup ignores case. Given subject and message id, the answer is the
            // document number.
            Assert.Equal(id, (int)(await Data(_api.Admin.GetAsync("/api/Cops/GetCopsHeaderBySubject/order 4712 MOTORS")))["id"]);
            Assert.Equal(no, (string)await Data(_api.Admin.GetAsync("/api/Cops/GetCopsHeaderByMessageId/Order 4712 motors/m-4712@mail")));

            // A sender with no employee record gets a NotRegisterUser mail, and no order is
            // stored.
            await _creator.PostAsync("/api/Cops", Form(("Subject", "Order from a stranger"), ("FromServiceEmailId", "stranger@localhost")));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: NotRegisterUser") && x.Contains("To: stranger@localhost"));
            Assert.Empty((await Data(_api.Admin.PostAsJsonAsync("/api/Cops/GetByFilter", new { subject = "stranger" }))).AsArray());
        }

        [Fact]
        public async Task AnOrderTransferredToAnEmployeeWithinItsLoadIsAcceptedAndClosed()
        {
            var (branch, branchClient) = await _mail.Employee("cops-branch");
            // With this load at 0, the first transfer below is taken and a second one to the same
            // employee is refused.
            _api.Db(context => context.Update(context.MasterEmployees.Find(branch)).Entity.MaxLoadOtherBranch = 0);
            var (id, no) = await Add("Order 4713 spares");
            var (otherId, _) = await Add("Order 4714 spares");

            // The transfer mail carries the order's subject.
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsJsonAsync("/api/Cops/TransferCops", new { copsHeaderIds = new[] { id }, transferToUserId = branch, remarks = "Your branch" })).StatusCode);
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: Order 4713 spares") && x.Contains("To: cops-branch@localhost"));
            var transferred = await Data(_api.Admin.GetAsync($"/api/Cops/{id}"));
            Assert.Equal(("Transferred", branch), ((string)transferred["seedingCopsStatusValue"], (int)transferred["waitingUserId"]));
            Assert.Equal(HttpStatusCode.BadRequest, (await _creator.PostAsJsonAsync("/api/Cops/TransferCops", new { copsHeaderIds = new[] { otherId }, transferToUserId = branch })).StatusCode);

            Assert.Equal(HttpStatusCode.OK, (await branchClient.PostAsJsonAsync("/api/Cops/AcceptCops", new { copsHeaderId = id })).StatusCode);
            Assert.Contains("To: cops-creator@localhost", _mail.Mails.Single(x => x.Contains($"Subject: CopsAccept {no}\n")));
            Assert.Equal("Accepted", (string)(await Data(_api.Admin.GetAsync($"/api/Cops/{id}")))["seedingCopsStatusValue"]);

            // Rejecting an accepted order changes nothing. Closing mails both the acceptor and the
            // creator.
            Assert.Equal("Nothing to change", (string)(await Json(await branchClient.PutAsync($"/api/Cops/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Rejection", null)))["message"]);
            Assert.Equal("Status changed successfully", (string)(await Json(await branchClient.PutAsync($"/api/Cops/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Closed&remarks=Done", null)))["message"]);
            // Every COPS Closed mail in the sink is counted, so only the two from this test may be
            // there.
            var closedMails = _mail.Mails.Where(x => x.Contains("Subject: COPS Closed")).ToList();
            Assert.Equal(new[] { "To: cops-branch@localhost", "To: cops-creator@localhost" }, closedMails.Select(x => x.Split('\n').First(l => l.StartsWith("To:")).Trim()).Order());
            var closed = await Data(_api.Admin.GetAsync($"/api/Cops/{id}"));
            Assert.Equal("Closed", (string)closed["seedingCopsStatusValue"]);
            Assert.Equal(new[] { "Create", "Transfer", "Accept", "Closed" }, closed["history"].AsArray().Select(x => (string)x["event"]));
            Assert.Equal(("Emp cops-desk", "Emp cops-branch", "Your branch"), ((string)closed["history"][1]["fromEmployee"], (string)closed["history"][1]["toEmployee"], (string)closed["history"][1]["remarks"]));
        }

        [Theory]
        [InlineData("Quotation", "getByQuotationId")]
        [InlineData("FOC", "getByFOCId")]
        public async Task AQuotationOrFOCIsMappedForAnOrderWithItsPdfAndMarkedWhenConverted(string module, string route)
        {
            int id = 0;
            // Q-900 or F-900, by the first letter of the module.
            string no = module[0] + "-900";
            _api.Db(context =>
            {
                var customer = new MasterCustomer { Name = "Conversion Mills", IsActive = true };
                context.Add(customer);
                context.SaveChanges();
                object document = module == "Quotation"
                    ? new QuotationHeader { QuoteNumber = no, Date = DateTime.Now, MasterCustomerId = customer.Id, Remarks = "Gear units", IsActive = true }
                    : new FOCHeader { DocumentNo = no, MasterCustomerId = customer.Id, MasterFOCReason = new MasterFOCReason { Name = "Warranty" }, Remarks = "Gear units", IsActive = true };
                context.Add(document);
                context.SaveChanges();
                // The document is typed as object, so its id is read through the change tracker.
                id = (int)context.Entry(document).Property("Id").CurrentValue;
            });

            var data = await Data(_api.Admin.GetAsync($"/api/Cops/{route}/{id}"));
            Assert.Equal((id, no, "Conversion Mills", "Gear units"), ((int)data["convertedId"], (string)data["documentNo"], (string)data["masterCustomerName"], (string)data["remarks"]));
            // Mapping makes a PDF of the document under /Files/FlowConversion/{module}/{no}/.
            string pdf = (string)data["attachments"].AsArray().Single()["filePath"];
            Assert.StartsWith($"/Files/FlowConversion/{module}/{no}/", pdf);
            Assert.Equal("%PDF", File.ReadAllText("wwwroot" + pdf)[..4]);

            string name = Path.GetFileName(pdf);
            // ModuleName and ConvertedId tie the order to the document. Index 0 is the note added
            // by Add. Index 1 points to the PDF, which is copied into the order's own folder.
            var (_, order) = await Add($"Order from {module} {no}", ("ModuleName", module), ("ConvertedId", id.ToString()), ("COPSAttachmentList[1].FilePath", pdf), ("COPSAttachmentList[1].FileName", name));
            Assert.Equal("%PDF", File.ReadAllText($"wwwroot/Files/COPS/{order}/{name}")[..4]);
            Assert.Contains(_mail.Mails, x => x.Contains(name));
            // A context from a new scope reads the flag as the call stored it.
            using var scope = _api.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            Assert.True(module == "Quotation" ? context.Set<QuotationHeader>().Find(id).IsConvertedToCops : context.Set<FOCHeader>().Find(id).IsConvertedToFlow);
        }

        [Fact]
        public async Task TheMailLogTakesAnEntryAndFindsItByMailUid()
        {
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.PostAsJsonAsync("/api/MailLogCOPS", new { mailUid = "uid-4715", subject = "Order 4715", fromEmail = "buyer@localhost" })).StatusCode);
            Assert.Contains((await Data(_api.Admin.GetAsync("/api/MailLogCOPS/getalls"))).AsArray(), x => (string)x["mailUid"] == "uid-4715");
            // The entry is found again by the mailUid given in the path.
            Assert.Equal("Order 4715", (string)(await Data(_api.Admin.GetAsync("/api/MailLogCOPS/uid-4715")))["subject"]);
        }
    }
}
