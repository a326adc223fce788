using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Disassembly reports: add, lists, lock, attachments, edit, toggle, delete, approvals with their mails (to a
    /// sink of these tests on 127.0.0.1:2613) and the PDF of a completed report.
    /// </summary>
    [Collection("api")]
    public class DisassemblyTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so the shared employees,
        /// customer and masters are kept in a static field and built once by the first test that
        /// asks.
        /// </summary>
        private static (HttpClient Creator, HttpClient Approver, int ApproverId, int Customer, int Damage, int Backup, int Cost) _data;
        private readonly Api _api;
        private readonly MailSink _mail;

        public DisassemblyTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2613);
        }

        /// <summary>A creator whose disassembly approver is the approver, a customer and the masters of a line.</summary>
        private async Task<(HttpClient Creator, HttpClient Approver, int ApproverId, int Customer, int Damage, int Backup, int Cost)> Data()
        {
            // A null creator is the only sign that setup has not run yet.
            if (_data.Creator == null)
            {
                var approver = await _api.AddEmployee("Dis Approver", "dis-approver@localhost", "disapprover");
                var creator = await _api.AddEmployee("Dis Creator", "dis-creator@localhost", "discreator");
                var customer = new MasterCustomer { Name = "Dis Gears", IsActive = true };
                var damage = new MasterUnitDamage { Name = "Cracked housing", IsActive = true };
                var backup = new MasterBackupType { Type = "Spare unit", IsActive = true };
                var cost = new MasterCostOfDisassembly { Name = "Chargeable", IsActive = true };
                _api.Db(context =>
                {
                    // ExecuteUpdate writes straight to the database without loading the employee.
                    // Setting the creator's disassembly approver here is what makes new reports
                    // wait on the approver rather than have no status.
                    context.MasterEmployees.Where(x => x.Id == creator.Id).ExecuteUpdate(x => x.SetProperty(e => e.DisassemblyApprovalUserId, approver.Id));
                    context.AddRange(customer, damage, backup, cost);
                });
                // The ids are read from the entities after Db returns. Every test uses these
                // wrapped clients rather than the bare ones.
                _data = (_mail.Client(creator.Client), _mail.Client(approver.Client), approver.Id, customer.Id, damage.Id, backup.Id, cost.Id);
            }
            return _data;
        }

        /// <summary>Adds a report with one line and, where named, an attachment; it comes back from getalls.</summary>
        private async Task<JsonNode> Add(HttpClient client, string oaNo, string fileName = null)
        {
            var d = await Data();
            // Indexed names such as Details[0].SerialNo bind to the first entry of the Details
            // list, so each added report has exactly one line.
            var form = Form(("MasterCustomerId", d.Customer.ToString()), ("OANo", oaNo), ("Details[0].SerialNo", "SN-" + oaNo),
                ("Details[0].MasterUnitDamageId", d.Damage.ToString()), ("Details[0].MasterBackupTypeId", d.Backup.ToString()), ("Details[0].MasterCostOfDisassemblyId", d.Cost.ToString()));
            if (fileName != null)
            {
                // The name and the file share index 0 so they bind to the same attachment entry.
                form.Add(new StringContent("Photo"), "DisassemblyAttachmentList[0].SystemName");
                AddFile(form, "DisassemblyAttachmentList[0].Attachment", fileName, "unit photo");
            }
            Assert.Equal("Record successfully created", (string)(await Json(await client.PostAsync("/api/Disassembly", form)))["message"]);
            // Single throws if two reports share an OA number, so every call in these tests passes
            // its own.
            return (await Json(await client.GetAsync("/api/Disassembly/getalls")))["data"].AsArray().Single(x => (string)x["oaNo"] == oaNo);
        }

        /// <summary>
        /// The subject is matched up to its line end so that "DisassemblyCreate 12" does not also
        /// match a mail about "DisassemblyCreate 123".
        /// </summary>
        private bool Mailed(string subject, string to) => _mail.Mails.Any(x => x.Contains($"Subject: {subject}\n") && x.Contains("To: " + to));

        [Fact]
        public async Task ReportsAreAddedListedLockedEditedToggledAndDeleted()
        {
            var d = await Data();
            var first = await Add(d.Creator, "OA-100", "unit.jpg");
            int id = (int)first["id"];
            string doc = (string)first["documentNo"];
            // Document numbers are consecutive. A first report numbered 41 makes the next one 42,
            // provided nothing else adds a report in between.
            Assert.Equal(int.Parse(doc) + 1, int.Parse((string)(await Add(d.Creator, "OA-101"))["documentNo"]));
            // The new report waits on the approver set for the creator during setup.
            Assert.Equal(("Waiting", d.ApproverId), ((string)first["seedingApprovalStatusValue"], (int)first["waitingEmployeeId"]));
            Assert.True(Mailed($"DisassemblyCreate {doc}", "dis-approver@localhost"));
            // The stored path is relative to wwwroot, which is why the file is read back under
            // wwwroot.
            Assert.Equal($"/Files/Disassembly/{doc}/unit.jpg", (string)first["attachments"][0]["filePath"]);
            Assert.Equal("unit photo", File.ReadAllText($"wwwroot/Files/Disassembly/{doc}/unit.jpg"));

            Assert.Contains((await Json(await d.Creator.GetAsync("/api/Disassembly/GetAllByPagination?PageNumber=1&PageSize=50")))["data"]["items"].AsArray(), x => (int)x["id"] == id);
            Assert.Equal(id, (int)(await Json(await d.Creator.PostAsJsonAsync("/api/Disassembly/GetByFilter", new { documentNo = doc })))["data"].AsArray().Single()["id"]);
            var page = (await Json(await d.Creator.PostAsJsonAsync("/api/Disassembly/GetByFilterPagination?PageNumber=1&PageSize=10", new { documentNo = doc, masterCustomerId = d.Customer })))["data"];
            Assert.Equal((1, id), ((int)page["totalCount"], (int)page["items"][0]["id"]));

            // editable=true locks the report for the caller and fills editingBy. cancelEditing
            // releases it.
            var locked = (await Json(await d.Creator.GetAsync($"/api/Disassembly/{id}?editable=true")))["data"];
            Assert.NotNull(locked["editingBy"]);
            Assert.Equal(("SN-OA-100", "Cracked housing", "Dis Gears"), ((string)locked["details"][0]["serialNo"], (string)locked["details"][0]["masterUnitDamageName"], (string)locked["masterCustomerName"]));
            await d.Creator.GetAsync($"/api/Disassembly/cancelEditing/{id}");
            Assert.Null((await Json(await d.Creator.GetAsync($"/api/Disassembly/{id}")))["data"]["editingBy"]);

            int attachment = (int)(await Json(await d.Creator.GetAsync($"/api/Disassembly/GetAttachment/{id}")))["data"][0]["id"];
            Assert.Equal(HttpStatusCode.OK, (await d.Creator.DeleteAsync($"/api/Disassembly/DeleteAttachment/{attachment}")).StatusCode);
            // Deleting an attachment that is already gone answers NoContent, not an error.
            Assert.Equal(HttpStatusCode.NoContent, (await d.Creator.DeleteAsync($"/api/Disassembly/DeleteAttachment/{attachment}")).StatusCode);

            // The report is locked again before the edit, as the earlier lock was released.
            await d.Creator.GetAsync($"/api/Disassembly/{id}?editable=true");
            // The edit sends one line without an id. The report still holds one line afterwards,
            // so the line is replaced rather than added.
            var edit = Form(("Id", id.ToString()), ("DocumentNo", doc), ("MasterCustomerId", d.Customer.ToString()), ("OANo", "OA-100B"), ("Details[0].SerialNo", "SN-NEW"));
            Assert.Equal("Record successfully edited", (string)(await Json(await d.Creator.PutAsync("/api/Disassembly", edit)))["message"]);
            var edited = (await Json(await d.Creator.GetAsync($"/api/Disassembly/{id}")))["data"];
            Assert.Equal(("OA-100B", "SN-NEW", 1), ((string)edited["oaNo"], (string)edited["details"][0]["serialNo"], edited["details"].AsArray().Count));
            // This subject has no space between the number and "Disassembly".
            Assert.True(Mailed($"{doc}Disassembly updated", "dis-approver@localhost"));

            // The route takes the id and the new active flag joined by a comma. Here it turns the
            // report inactive before it is deleted.
            await d.Creator.PutAsync($"/api/Disassembly/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await d.Creator.DeleteAsync($"/api/Disassembly/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await d.Creator.GetAsync($"/api/Disassembly/{id}")).StatusCode);
        }

        [Fact]
        public async Task ReportsAreRejectedResubmittedAndApprovedIntoTheirPdf()
        {
            var d = await Data();
            var report = await Add(d.Creator, "OA-200");
            int id = (int)report["id"];
            string doc = (string)report["documentNo"];
            Assert.Contains((await Json(await d.Approver.GetAsync("/api/Disassembly/GetPendingApproval")))["data"].AsArray(), x => (int)x["id"] == id);

            // ChangeApprovalStatus takes its event and remarks from the query string, while
            // UpdateApprovalStatus takes them from a JSON body.
            Assert.Equal("Rejected successfully", (string)(await Json(await d.Approver.PutAsync($"/api/Disassembly/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Rejection&remarks=worn", null)))["message"]);
            Assert.Equal("Submitted successfully", (string)(await Json(await d.Creator.PutAsync($"/api/Disassembly/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Submit&remarks=mended", null)))["message"]);
            // One create mail comes from the add and a second from the resubmission, so exactly
            // two are expected.
            Assert.Equal(2, _mail.Mails.Count(x => x.Contains($"Subject: DisassemblyCreate {doc}\n") && x.Contains("To: dis-approver@localhost")));

            var approved = await Json(await d.Approver.PostAsJsonAsync("/api/Disassembly/UpdateApprovalStatus", new { disassemblyHeaderId = id, seedingApprovalEventValue = "Approval", remarks = "fine" }));
            Assert.Equal("Completed", (string)approved["data"]["seedingApprovalStatusValue"]);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: DisassemblyApprove {doc}\n") && x.Contains($"{doc}_DisassemblyApproval.pdf"));
            // A PDF file starts with the four ASCII bytes "%PDF".
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes($"wwwroot/Files/Disassembly/{doc}/{doc}_DisassemblyApproval.pdf"), 0, 4));
            var history = (await Json(await d.Creator.GetAsync($"/api/Disassembly/{id}")))["data"]["approvalHistory"].AsArray();
            // History lists the steps after creation in order: the rejection, the resubmission
            // back to waiting, then the approval.
            Assert.Equal(new[] { "Rejected", "Waiting", "Completed" }, history.Select(x => (string)x["seedingApprovalStatusValue"]));

            int other = (int)(await Add(d.Creator, "OA-201"))["id"];
            // A waiting report can also be approved in one step through ChangeApprovalStatus.
            Assert.Equal("Approved successfully", (string)(await Json(await d.Approver.PutAsync($"/api/Disassembly/ChangeApprovalStatus?id={other}&SeedingApprovalEventValue=Approval&remarks=ok", null)))["message"]);
            Assert.Equal("Completed", (string)(await Json(await d.Creator.GetAsync($"/api/Disassembly/{other}")))["data"]["seedingApprovalStatusValue"]);
        }

        [Fact]
        public async Task ReportsWaitingLongerThanTheSettingAreMailedAbout()
        {
            var d = await Data();
            var report = await Add(d.Creator, "OA-300");
            // Backdating CreatedDate by five days makes the report count as waiting for five days.
            _api.Db(context => context.DisassemblyHeaders.Where(x => x.Id == (int)report["id"]).ExecuteUpdate(x => x.SetProperty(h => h.CreatedDate, DateTime.Now.AddDays(-5))));
            var pending = (await Json(await d.Creator.PostAsync($"/api/Disassembly/SendPendingApprovalNotification?employeeId={d.ApproverId}", null)))["data"].AsArray();
            Assert.Equal(5, (int)pending.Single(x => (string)x["documentNo"] == (string)report["documentNo"])["waitingFromDays"]);
            Assert.True(Mailed($"DisassemblyPendingApproval {report["documentNo"]}", "dis-approver@localhost"));
        }

        [Fact]
        public async Task AReportWhoseCreatorHasNoApproverCannotBeSubmitted()
        {
            // This employee gets no disassembly approver, so the report has no approval status and
            // a submit has nobody to go to.
            var (_, client) = await _api.AddEmployee("Dis Loner", "dis-loner@localhost", "disloner");
            var report = await Add(_mail.Client(client), "OA-400");
            Assert.Null(report["seedingApprovalStatusValue"]);
            var answer = await _mail.Client(client).PutAsync($"/api/Disassembly/ChangeApprovalStatus?id={report["id"]}&SeedingApprovalEventValue=Submit&remarks=go", null);
            Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
            Assert.Equal("The next user is not assigned", (string)(await Json(answer))["message"]);
        }
    }
}
