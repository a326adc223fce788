/*
 * Drives the amendment endpoints end to end: multipart adds with detail lines and an uploaded
 * file, the list and filter reads, the edit lock, editing with new lines and attachments,
 * deletion, and the approval chain with the mails it sends. Calls that send mail go through the
 * program variant that MailSink builds for port 2614, so each mail lands in its Mails queue and
 * can be searched as raw text. Master rows such as amendment types, details and customers are
 * written straight to the database through Api.Stored.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>Amendments: add with lines and an attachment, the lists, lock and edit, and the approval with its mails.</summary>
    [Collection("api")]
    public class AmendmentTests
    {
        private readonly Api _api;
        private readonly MailSink _mail;

        public AmendmentTests(Api api)
        {
            _api = api;
            // MailingTo hands back the sink already made for a port, so the one listener on 2614
            // is shared by every test of this class and Mails gathers mail from all of them; the
            // assertions therefore search it with Contains instead of counting.
            _mail = api.MailingTo(2614);
        }

        /// <summary>Adds an amendment of that order with one line and one attachment; it comes back as getalls lists it.</summary>
        private async Task<JsonNode> Add(HttpClient client, string oaNo, int? approver = null)
        {
            // Each call stores a fresh type, detail and customer, so the ids posted are valid
            // whatever else the shared database holds.
            var type = _api.Stored(new MasterAmendmentType { Type = "Price", IsActive = true });
            var detail = _api.Stored(new MasterAmendmentTypeDetail { Type = "Discount", MasterAmendmentTypeId = type.Id, IsActive = true });
            // The customer's name carries the order number, so a test can tell its own amendment
            // apart by that name.
            var customer = _api.Stored(new MasterCustomer { Name = "Customer of " + oaNo });
            // Indexed field names such as Details[0].Description are how ASP.NET Core form binding
            // fills a list, so one detail line and one attachment row are posted.
            var form = Form(("MasterCustomerId", customer.Id.ToString()), ("OANo", oaNo), ("Remarks", "New price"),
                ("Details[0].MasterAmendmentTypeId", type.Id.ToString()), ("Details[0].MasterAmendmentTypeDetailId", detail.Id.ToString()),
                ("Details[0].Description", "5% off"), ("AmendmentAttachmentList[0].SeedingValidityTypeValue", "Valid"));
            AddFile(form, "AmendmentAttachmentList[0].Attachment", "order.txt", "order copy");
            if (approver != null)
            {
                // WaitingEmployeeId is posted only when an approver is given, so the approval
                // calls later have an employee waiting to act.
                form.Add(new StringContent(approver.ToString()), "WaitingEmployeeId");
            }
            // The post goes through the sink's program with the caller's token, so the creation
            // mail is caught in Mails.
            Assert.Equal(HttpStatusCode.OK, (await _mail.Client(client).PostAsync("/api/Amendment", form)).StatusCode);
            // Each test uses its own order number, so Single finds exactly one amendment with it
            // in getalls.
            return (await Json(await _api.Admin.GetAsync("/api/Amendment/getalls")))["data"].AsArray().Single(x => (string)x["oaNo"] == oaNo);
        }

        /// <summary>
        /// Approve always acts as the admin through the mailing program; the event value and
        /// remarks go as query parameters.
        /// </summary>
        private async Task<JsonNode> Approve(int id, string seedingApprovalEventValue, string remarks) =>
            await Json(await _mail.Client(_api.Admin).PutAsync($"/api/Amendment/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue={seedingApprovalEventValue}&remarks={remarks}", null));

        [Fact]
        public async Task AnAmendmentGetsTheNextNumberItsLinesAndAttachmentAndItsMailGoesToItsCreator()
        {
            var (_, creator) = await _api.AddEmployee("Gita Menon", "gita@localhost", "amd-creator");
            // Document numbers are counted across the shared database, so the test reads the
            // number its first add got and expects the next add to be one higher, not a fixed
            // value.
            int first = int.Parse((string)(await Add(creator, "OA-100"))["documentNo"]);
            var amendment = await Add(creator, "OA-101");

            Assert.Equal((first + 1).ToString(), (string)amendment["documentNo"]);
            // The subject is the document number followed directly by "Amendment created" with no
            // space, for example 42Amendment created; the mail goes to the creator's employee
            // address and names the attached file.
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: {first + 1}Amendment created") && x.Contains("To: gita@localhost") && x.Contains("order.txt"));
            Assert.Equal(("Price", "Discount", "5% off"), ((string)amendment["details"][0]["masterAmendmentType"], (string)amendment["details"][0]["masterAmendmentTypeDetail"], (string)amendment["details"][0]["description"]));
            // The file is kept under a folder named after the document number, for example
            // /Files/Amendment/42/order.txt.
            Assert.Equal($"/Files/Amendment/{first + 1}/order.txt", (string)amendment["attachments"][0]["filePath"]);
            Assert.Equal("Customer of OA-101", (string)amendment["masterCustomerName"]);
        }

        [Fact]
        public async Task AmendmentsAreListedLockedEditedToggledAndDeletedWithTheirAttachments()
        {
            var amendment = await Add(_api.Admin, "OA-200");
            int id = (int)amendment["id"];
            // The same amendment must turn up through every list: the paged getalls, the
            // data-table search, the filter by order number and the filter by document number.
            Assert.Contains((await Json(await _api.Admin.GetAsync("/api/Amendment/GetAllByPagination?PageNumber=1&PageSize=50")))["data"]["items"].AsArray(), x => (int)x["id"] == id);
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/getpaginated", Body(Table("oa-200")))))["data"]["data"].AsArray());
            // A column search on documentNo for "none" must leave the page empty even though the
            // global search matches.
            Assert.Empty((await Json(await _api.Admin.PostAsync("/api/Amendment/getpaginated", Body(Table("oa-200", "documentNo", "none")))))["data"]["data"].AsArray());
            // The filter is given the lower-case "oa-200" and is still expected to find OA-200.
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/GetByFilterPagination?PageNumber=1&PageSize=10", Body(new { oaNo = "oa-200" }))))["data"]["items"].AsArray());
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/GetByFilter", Body(new { documentNo = (string)amendment["documentNo"] }))))["data"].AsArray());

            Assert.Equal(1, (int)(await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}?editable=true")))["data"]["editingBy"]);
            await _api.Admin.GetAsync($"/api/Amendment/cancelEditing/{id}");
            Assert.Null((await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"]["editingBy"]);

            // The attachment is removed by its own id; a second delete of it finds nothing and
            // gives 204.
            int attachment = (int)(await Json(await _api.Admin.GetAsync($"/api/Amendment/GetAttachment/{id}")))["data"][0]["id"];
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/Amendment/DeleteAttachment/{attachment}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.DeleteAsync($"/api/Amendment/DeleteAttachment/{attachment}")).StatusCode);

            // IsForceEdit keeps any lock from holding the edit up; the edit changes the order
            // number and posts two detail lines and one new attachment.
            var edit = Form(("Id", id.ToString()), ("DocumentNo", (string)amendment["documentNo"]), ("IsForceEdit", "true"),
                ("OANo", "OA-201"), ("Details[0].Description", "Two lines"), ("Details[1].Description", "Second"), ("AmendmentAttachmentList[0].SystemName", "Drawing"));
            AddFile(edit, "AmendmentAttachmentList[0].Attachment", "drawing.txt", "drawing");
            Assert.Equal("Record successfully edited", (string)(await Json(await _api.Admin.PutAsync("/api/Amendment", edit)))["message"]);
            var edited = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            // Only drawing.txt remains, because order.txt was deleted above.
            Assert.Equal(("OA-201", 2, "drawing.txt"), ((string)edited["oaNo"], edited["details"].AsArray().Count, (string)edited["attachments"].AsArray().Single()["fileName"]));

            // An active amendment cannot be deleted (400); after it is switched off the delete
            // succeeds, and reading it afterwards gives 204.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Admin.DeleteAsync($"/api/Amendment/{id}")).StatusCode);
            await _api.Admin.PutAsync($"/api/Amendment/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/Amendment/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.GetAsync($"/api/Amendment/{id}")).StatusCode);
        }

        [Fact]
        public async Task AnApprovalGoesOnToTheApproversApproverWhoIsMailedAndEndsApproved()
        {
            var (second, _) = await _api.AddEmployee("Hari Nair", "hari@localhost");
            var (first, _) = await _api.AddEmployee("Isha Gupta", "isha@localhost");
            // Isha's approver is set to Hari straight in the database, so an approval at Isha's
            // step is forwarded to Hari.
            _api.Db(context => context.Update(context.MasterEmployees.Find(first)).Entity.QuotationApprovalUserId = second);
            var amendment = await Add(_api.Admin, "OA-300", first);
            int id = (int)amendment["id"];

            // "Approval" at the first step forwards the amendment and mails the next approver,
            // with the subject AmendmentCreate followed by the document number.
            Assert.Equal("Approved and sent on", (string)(await Approve(id, "Approval", "Fine"))["message"]);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: AmendmentCreate {amendment["documentNo"]}") && x.Contains("To: hari@localhost"));
            Assert.Equal("Approved successfully", (string)(await Approve(id, "Approved", "Done"))["message"]);
            // "Approved" ends the chain, so a further approval finds no one waiting and gets only
            // a message back.
            Assert.Equal("Nothing waits for this approval", (string)(await Approve(id, "Approval", "Again"))["message"]);

            var approved = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            Assert.Equal("Approved", (string)approved["seedingApprovalStatusValue"]);
            // The history keeps one entry per step, in order: Isha's step first, then Hari's.
            Assert.Equal(new[] { "Isha Gupta", "Hari Nair" }, approved["approvalHistory"].AsArray().Select(x => (string)x["fromEmployee"]));
        }

        [Fact]
        public async Task ARejectionEndsTheApprovalAndIsKeptWithItsRemarks()
        {
            var (_, creator) = await _api.AddEmployee("Jaya Rao", "jaya@localhost", "amd-rejected");
            var (approver, _) = await _api.AddEmployee("Kiran Das", "kiran@localhost");
            int id = (int)(await Add(creator, "OA-400", approver))["id"];

            // A rejection at the first step ends the chain at once, with no one further to mail.
            Assert.Equal("Rejected successfully", (string)(await Approve(id, "Rejection", "Wrong price"))["message"]);

            var rejected = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            // After the rejection the status reads Rejected and no employee is left waiting.
            Assert.Equal(("Rejected", null), ((string)rejected["seedingApprovalStatusValue"], (int?)rejected["waitingEmployeeId"]));
            var history = rejected["approvalHistory"].AsArray().Single();
            // The single history entry runs from the approver back to the creator and keeps the
            // rejection remarks.
            Assert.Equal(("Rejection", "Wrong price", "Kiran Das", "Jaya Rao"), ((string)history["seedingApprovalEventValue"], (string)history["remarks"], (string)history["fromEmployee"], (string)history["toEmployee"]));
        }
    }
}
