using System.Net;
using System.Net.Http.Json;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// FOC documents: add, lists, lock, edit, attachments, approvals from approver to approver with their mails and
    /// the PDF, and the pending-approval reminders; the mails go to a sink on 127.0.0.1:2612.
    /// </summary>
    [Collection("api")]
    public class FOCTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test; these statics keep one mailing admin client
        /// and one set of masters for the class.
        /// </summary>
        private static HttpClient _admin;
        private static (int Customer, int Reason, int Warranty, int Supply, int Department) _masters;
        private readonly Api _api;
        private readonly MailSink _mail;

        public FOCTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2612);
            if (_admin == null)
            {
                _admin = _mail.Client(api.Admin);
                var department = _api.Stored(new MasterDepartment { Name = "Service Department", IsActive = true });
                // The FOC reason belongs to the same department the employees are placed in.
                _masters = (_api.Stored(new MasterCustomer { Name = "Ferro Mills", IsActive = true }).Id, _api.Stored(new MasterFOCReason { Name = "Gear failure", MasterDepartmentId = department.Id, IsActive = true }).Id,
                    _api.Stored(new MasterWarrantyType { Type = "In warranty", IsActive = true }).Id, _api.Stored(new MasterSEWFOCSupply { Name = "From stock", IsActive = true }).Id, department.Id);
            }
        }

        /// <summary>An employee with a user of a staff role, whose FOCs go to the approver given; its signed-in client (mailing) comes back.</summary>
        private async Task<(int Id, HttpClient Client)> Employee(string userName, int? approver = null)
        {
            var role = _api.Stored(new Entities.Models.Role { Name = "FOC " + userName, IsActive = true });
            int userId = (int)(await Json(await _api.Admin.PostAsJsonAsync("/api/Users", new { userName, password = "pass", roleId = role.Id, isActive = true })))["data"]["id"];
            // The approver is the employee id returned by an earlier call of this method.
            var employee = _api.Stored(new MasterEmployee { Name = "Emp " + userName, Email = userName + "@localhost", UserId = userId, FOCApprovalUserId = approver, MasterDepartmentId = _masters.Department });
            var client = _mail.Client(await _api.SignIn(userName, "pass"));
            return (employee.Id, client);
        }

        /// <summary>Adds an FOC with two lines and a note as its attachment; its id and number come back.</summary>
        private async Task<(int Id, string No)> Add(HttpClient client, string remarks)
        {
            // The indexed names bind to the detail and attachment lists; the second line has no
            // value.
            var form = Form(("MasterCustomerId", _masters.Customer.ToString()), ("SeedingOEFTypeValue", "Spares"), ("MasterFOCReasonId", _masters.Reason.ToString()),
                ("MasterWarrantyTypeId", _masters.Warranty.ToString()), ("MasterSEWFOCSupplyId", _masters.Supply.ToString()), ("Remarks", remarks),
                ("Details[0].MaterialNo", "M-100"), ("Details[0].Description", "Pinion"), ("Details[0].Quantity", "2"), ("Details[0].Value", "150.5"),
                ("Details[1].MaterialNo", "M-200"), ("Details[1].Description", "Oil seal"), ("Details[1].Quantity", "4"), ("FOCAttachmentList[0].SystemName", "Report"));
            AddFile(form, "FOCAttachmentList[0].Attachment", "report.txt", "site report");
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/FOC", form)).StatusCode);
            // The FOC is found by its remarks, so each test must use remarks of its own.
            var foc = (await Data(_api.Admin.GetAsync("/api/FOC/getalls"))).AsArray().Single(x => (string)x["remarks"] == remarks);
            return ((int)foc["id"], (string)foc["documentNo"]);
        }

        private static Task<HttpResponseMessage> Update(HttpClient client, int id, string done, string remarks) =>
            client.PostAsJsonAsync("/api/FOC/UpdateApprovalStatus", new { focHeaderId = id, seedingApprovalEventValue = done, remarks, oefTypeValue = "Spares" });

        [Fact]
        public async Task AnFOCGetsTheNextNumberItsLinesAndAttachmentAndMailsItsApprover()
        {
            var (approver, _) = await Employee("foc-add-approver");
            var (_, creator) = await Employee("foc-add-creator", approver);
            var (_, firstNo) = await Add(creator, "Add one");
            var (id, no) = await Add(creator, "Add two");

            // Document numbers are whole numbers given in order, so the second add gets the first
            // number plus 1.
            Assert.Equal(int.Parse(firstNo) + 1, int.Parse(no));
            // The subject is matched up to its line end, so "FOCCreate 12" does not also match
            // "FOCCreate 123".
            Assert.Contains("To: foc-add-approver@localhost", _mail.Mails.Single(x => x.Contains($"Subject: FOCCreate {no}\n")));
            var foc = await Data(_api.Admin.GetAsync($"/api/FOC/{id}"));
            Assert.Equal(("Ferro Mills", "Gear failure", "In warranty", "From stock", "Waiting"), ((string)foc["masterCustomerName"], (string)foc["masterFOCReasonName"],
                (string)foc["masterWarrantyType"], (string)foc["masterSEWFOCSupplyName"], (string)foc["seedingApprovalStatusValue"]));
            Assert.Equal(new[] { "Pinion", "Oil seal" }, foc["details"].AsArray().Select(x => (string)x["description"]));
            Assert.Equal($"/Files/FOC/{no}/report.txt", (string)foc["attachments"][0]["filePath"]);
            // Files are written under wwwroot, which the stored path leaves out.
            Assert.Equal("site report", File.ReadAllText($"wwwroot/Files/FOC/{no}/report.txt"));
        }

        [Fact]
        public async Task AnFOCWhoseSaveFailsMailsNoOne()
        {
            var (approver, _) = await Employee("foc-fail-approver");
            var (_, creator) = await Employee("foc-fail-creator", approver);
            // Customer 999999 is never stored, so the save fails.
            var form = Form(("MasterCustomerId", "999999"), ("SeedingOEFTypeValue", "Spares"), ("MasterFOCReasonId", _masters.Reason.ToString()), ("Remarks", "No customer"));
            Assert.Equal(HttpStatusCode.InternalServerError, (await creator.PostAsync("/api/FOC", form)).StatusCode);
            // The approver is mailed only once the save succeeds.
            Assert.DoesNotContain(_mail.Mails, x => x.Contains("To: foc-fail-approver@localhost"));
        }

        [Fact]
        public async Task FOCsAreListedLockedEditedToggledAndDeleted()
        {
            var (approver, approverClient) = await Employee("foc-list-approver");
            var (_, creator) = await Employee("foc-list-creator", approver);
            var (id, no) = await Add(creator, "Listed");
            var (otherId, _) = await Add(_admin, "Not the creator's");

            // A user's list leaves out FOCs added by others, while the approver sees the
            // creator's.
            Assert.DoesNotContain((await Data(creator.GetAsync("/api/FOC/getalls"))).AsArray(), x => (int)x["id"] == otherId);
            Assert.Contains((await Data(approverClient.GetAsync("/api/FOC/GetAllByPagination?PageNumber=1&PageSize=10")))["items"].AsArray(), x => (int)x["id"] == id);
            Assert.Equal(id, (int)(await Data(creator.PostAsJsonAsync("/api/FOC/GetByFilter", new { documentNo = no }))).AsArray().Single()["id"]);
            var page = await Data(_api.Admin.PostAsJsonAsync("/api/FOC/GetByFilterPagination?PageNumber=1&PageSize=10", new { masterCustomerId = _masters.Customer, seedingApprovalStatusValue = "Waiting" }));
            Assert.Contains(page["items"].AsArray(), x => (int)x["id"] == id);
            // With true only "Service" comes back; with false there are three types.
            Assert.Equal(new[] { "Service" }, (await Data(creator.GetAsync("/api/FOC/GetOEFType/true"))).AsArray().Select(x => (string)x["value"]));
            Assert.Equal(3, (await Data(creator.GetAsync("/api/FOC/GetOEFType/false"))).AsArray().Count);

            var attachment = (await Data(creator.GetAsync($"/api/FOC/GetAttachment/{id}"))).AsArray().Single();
            Assert.Equal(HttpStatusCode.OK, (await creator.DeleteAsync($"/api/FOC/DeleteAttachment/{attachment["id"]}")).StatusCode);
            // A second delete of the same attachment finds nothing.
            Assert.Equal(HttpStatusCode.NoContent, (await creator.DeleteAsync($"/api/FOC/DeleteAttachment/{attachment["id"]}")).StatusCode);

            var locked = await Data(creator.GetAsync($"/api/FOC/{id}?editable=true"));
            // The line with an Id is edited, the line without one is added and "Pinion", left out,
            // is removed.
            var edit = Form(("Id", id.ToString()), ("DocumentNo", no), ("MasterCustomerId", _masters.Customer.ToString()), ("MasterFOCReasonId", _masters.Reason.ToString()),
                ("Remarks", "Edited"), ("Details[0].Id", locked["details"].AsArray().Single(x => (string)x["description"] == "Oil seal")["id"].ToString()), ("Details[0].Description", "Oil seal kit"), ("Details[0].Quantity", "5"),
                ("Details[1].Description", "Bearing"), ("Details[1].Quantity", "1"), ("FOCAttachmentList[0].SystemName", "Photo"));
            AddFile(edit, "FOCAttachmentList[0].Attachment", "photo.txt", "photo");
            Assert.Equal("Record successfully edited", (string)(await Json(await creator.PutAsync("/api/FOC", edit)))["message"]);
            // This subject has no space between number and text.
            Assert.Contains("To: foc-list-approver@localhost", _mail.Mails.First(x => x.Contains($"Subject: {no}FOC updated")));
            var edited = await Data(_api.Admin.GetAsync($"/api/FOC/{id}"));
            // A successful edit releases the lock.
            Assert.Equal(("Edited", null), ((string)edited["remarks"], (int?)edited["editingBy"]));
            // Sorted descending, "Oil seal kit" comes before "Bearing".
            Assert.Equal(new[] { "Oil seal kit", "Bearing" }, edited["details"].AsArray().Select(x => (string)x["description"]).OrderByDescending(x => x));
            Assert.Equal($"/Files/FOC/{no}/photo.txt", (string)edited["attachments"].AsArray().Single()["filePath"]);

            await creator.GetAsync($"/api/FOC/{id}?editable=true");
            await creator.GetAsync($"/api/FOC/cancelEditing/{id}");
            Assert.Null((await Data(_api.Admin.GetAsync($"/api/FOC/{id}")))["editingBy"]);

            Assert.Equal(HttpStatusCode.BadRequest, (await creator.DeleteAsync($"/api/FOC/{id}")).StatusCode);
            await creator.PutAsync($"/api/FOC/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await creator.DeleteAsync($"/api/FOC/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.GetAsync($"/api/FOC/{id}")).StatusCode);
        }

        [Fact]
        public async Task ApprovalsGoFromApproverToApproverAndTheLastOneMailsTheFOCAsAPdf()
        {
            var (top, topClient) = await Employee("foc-top");
            var (first, firstClient) = await Employee("foc-first", top);
            // The approval chain runs creator, then first, then top, who has no approver of their
            // own.
            var (_, creator) = await Employee("foc-creator", first);
            var (id, no) = await Add(creator, "For approval");
            Assert.Contains((await Data(firstClient.GetAsync("/api/FOC/GetPendingApproval"))).AsArray(), x => (int)x["id"] == id);
            Assert.DoesNotContain((await Data(topClient.GetAsync("/api/FOC/GetPendingApproval"))).AsArray(), x => (int)x["id"] == id);

            // An approver with one of their own forwards the FOC, which is then mailed to the next
            // approver.
            Assert.Equal("Approved and sent on", (string)(await Json(await firstClient.PutAsync($"/api/FOC/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=ToApprove&remarks=ok", null)))["message"]);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FOCCreate {no}\n") && x.Contains("To: foc-top@localhost"));
            Assert.Contains((await Data(topClient.GetAsync("/api/FOC/GetPendingApproval"))).AsArray(), x => (int)x["id"] == id);

            // The last approver's approval ends the chain with Approved.
            Assert.Equal("Approved", (string)(await Data(Update(topClient, id, "ToApprove", "Approved in full")))["seedingApprovalStatusValue"]);
            string approved = _mail.Mails.First(x => x.Contains($"Subject: FOCApprove {no}\n") && x.Contains("To: foc-creator@localhost"));
            Assert.Contains($"{no}_FOCApproval.pdf", approved);
            // A PDF file starts with "%PDF".
            Assert.StartsWith("%PDF", File.ReadAllText($"wwwroot/Files/FOC/{no}/{no}_FOCApproval.pdf")[..4]);
            var foc = await Data(_api.Admin.GetAsync($"/api/FOC/{id}"));
            Assert.Equal(new[] { "Emp foc-first", "Emp foc-top" }, foc["approvalHistory"].AsArray().Select(x => (string)x["fromEmployee"]));
            // An FOC already approved cannot be approved again.
            Assert.Equal(HttpStatusCode.BadRequest, (await Update(topClient, id, "ToApprove", "Again")).StatusCode);
        }

        [Fact]
        public async Task ARejectionEndsTheApprovalAndMailsTheCreatorWithTheRemarks()
        {
            var (approver, approverClient) = await Employee("foc-rej-approver");
            var (_, creator) = await Employee("foc-rej-creator", approver);
            var (id, no) = await Add(creator, "To reject");
            var (otherId, _) = await Add(creator, "To reject too");

            Assert.Equal("Rejected successfully", (string)(await Data(Update(approverClient, id, "ToReject", "No warranty")))["message"]);
            Assert.Contains("To: foc-rej-creator@localhost", _mail.Mails.First(x => x.Contains($"Subject: FOCReject {no}\n")));
            // The same rejection also works through the query-string route.
            Assert.Equal(HttpStatusCode.OK, (await approverClient.PutAsync($"/api/FOC/ChangeApprovalStatus?id={otherId}&SeedingApprovalEventValue=ToReject&remarks=Duplicate", null)).StatusCode);

            var history = (await Data(_api.Admin.GetAsync($"/api/FOC/{id}")))["approvalHistory"].AsArray().Single();
            Assert.Equal(("ToReject", "Rejected", "No warranty", "Emp foc-rej-creator"), ((string)history["seedingApprovalEventValue"], (string)history["seedingApprovalStatusValue"],
                (string)history["remarks"], (string)history["toEmployee"]));
            Assert.Equal("Rejected", (string)(await Data(_api.Admin.GetAsync($"/api/FOC/{otherId}")))["seedingApprovalStatusValue"]);
            // A rejected FOC leaves the approver's pending list.
            Assert.DoesNotContain((await Data(approverClient.GetAsync("/api/FOC/GetPendingApproval"))).AsArray(), x => (int)x["id"] == id || (int)x["id"] == otherId);
        }

        [Fact]
        public async Task OnlyApprovalsWaitingLongerThanTheSetDaysAreMailedToTheirApprover()
        {
            var (approver, _) = await Employee("foc-late-approver");
            var (_, creator) = await Employee("foc-late-creator", approver);
            var (oldId, oldNo) = await Add(creator, "Waiting long");
            var (_, newNo) = await Add(creator, "Waiting briefly");
            // The old FOC now waits 3 days and the new one 0, so the set days must be under 3 for
            // only the old one to be mailed.
            _api.Db(context => context.Update(context.FOCHeaders.Single(x => x.Id == oldId)).Entity.WaitingFromDate = DateTime.Now.AddDays(-3));

            // The employee id limits the reminder to the FOCs pending with this approver.
            var answer = await Data(_admin.PostAsync($"/api/FOC/SendPendingApprovalNotification?employeeId={approver}", null));
            Assert.Equal((oldNo, 3), ((string)answer.AsArray().Single()["documentNo"], (int)answer[0]["waitingFromDays"]));
            Assert.Contains("To: foc-late-approver@localhost", _mail.Mails.Single(x => x.Contains($"Subject: FOCPendingApproval {oldNo}\n")));
            Assert.DoesNotContain(_mail.Mails, x => x.Contains($"Subject: FOCPendingApproval {newNo}\n"));
        }
    }
}
