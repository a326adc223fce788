using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>Amendments: add with lines and an attachment, the lists, lock and edit, and the approval with its mails.</summary>
    [Collection("api")]
    public class AmendmentTests
    {
        private static readonly System.Collections.Concurrent.ConcurrentQueue<string> Mails = SmtpSink.Listen(2614);
        private static WebApplicationFactory<Program> _mailing;
        private readonly Api _api;

        public AmendmentTests(Api api)
        {
            _api = api;
            _mailing ??= api.MailingTo(2614);
        }

        private static HttpClient Mailing(HttpClient signedIn) => SignedInAs(_mailing, signedIn);

        private T Stored<T>(T entity) where T : class
        {
            using var scope = _api.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            context.Update(entity);
            context.SaveChanges();
            return entity;
        }

        /// <summary>Adds an amendment of that order with one line and one attachment; it comes back as getalls lists it.</summary>
        private async Task<JsonNode> Add(HttpClient client, string oaNo, int? approver = null)
        {
            var type = Stored(new MasterAmendmentType { Type = "Price", IsActive = true });
            var detail = Stored(new MasterAmendmentTypeDetail { Type = "Discount", MasterAmendmentTypeId = type.Id, IsActive = true });
            var customer = Stored(new MasterCustomer { Name = "Customer of " + oaNo });
            var form = new MultipartFormDataContent
            {
                { new StringContent(customer.Id.ToString()), "MasterCustomerId" }, { new StringContent(oaNo), "OANo" }, { new StringContent("New price"), "Remarks" },
                { new StringContent(type.Id.ToString()), "Details[0].MasterAmendmentTypeId" }, { new StringContent(detail.Id.ToString()), "Details[0].MasterAmendmentTypeDetailId" },
                { new StringContent("5% off"), "Details[0].Description" }, { new StringContent("Valid"), "AmendmentAttachmentList[0].SeedingValidityTypeValue" },
                { new ByteArrayContent(Encoding.ASCII.GetBytes("order copy")), "AmendmentAttachmentList[0].Attachment", "order.txt" }
            };
            if (approver != null)
            {
                form.Add(new StringContent(approver.ToString()), "WaitingEmployeeId");
            }
            Assert.Equal(HttpStatusCode.OK, (await Mailing(client).PostAsync("/api/Amendment", form)).StatusCode);
            return (await Json(await _api.Admin.GetAsync("/api/Amendment/getalls")))["data"].AsArray().Single(x => (string)x["oaNo"] == oaNo);
        }

        private async Task<JsonNode> Approve(int id, string seedingApprovalEventValue, string remarks) =>
            await Json(await Mailing(_api.Admin).PutAsync($"/api/Amendment/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue={seedingApprovalEventValue}&remarks={remarks}", null));

        [Fact]
        public async Task AnAmendmentGetsTheNextNumberItsLinesAndAttachmentAndItsMailGoesToItsCreator()
        {
            var (_, creator) = await _api.AddEmployee("Gita Menon", "gita@localhost", "amd-creator");
            int first = int.Parse((string)(await Add(creator, "OA-100"))["documentNo"]);
            var amendment = await Add(creator, "OA-101");

            Assert.Equal((first + 1).ToString(), (string)amendment["documentNo"]);
            Assert.Contains(Mails, x => x.Contains($"Subject: {first + 1}Amendment created") && x.Contains("To: gita@localhost") && x.Contains("order.txt"));
            Assert.Equal(("Price", "Discount", "5% off"), ((string)amendment["details"][0]["masterAmendmentType"], (string)amendment["details"][0]["masterAmendmentTypeDetail"], (string)amendment["details"][0]["description"]));
            Assert.Equal($"/Files/Amendment/{first + 1}/order.txt", (string)amendment["attachments"][0]["filePath"]);
            Assert.Equal("Customer of OA-101", (string)amendment["masterCustomerName"]);
        }

        [Fact]
        public async Task AmendmentsAreListedLockedEditedToggledAndDeletedWithTheirAttachments()
        {
            var amendment = await Add(_api.Admin, "OA-200");
            int id = (int)amendment["id"];
            Assert.Contains((await Json(await _api.Admin.GetAsync("/api/Amendment/GetAllByPagination?PageNumber=1&PageSize=50")))["data"]["items"].AsArray(), x => (int)x["id"] == id);
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/getpaginated", Body(Table("oa-200")))))["data"]["data"].AsArray());
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/GetByFilterPagination?PageNumber=1&PageSize=10", Body(new { oaNo = "oa-200" }))))["data"]["items"].AsArray());
            Assert.Single((await Json(await _api.Admin.PostAsync("/api/Amendment/GetByFilter", Body(new { documentNo = (string)amendment["documentNo"] }))))["data"].AsArray());

            Assert.Equal(1, (int)(await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}?editable=true")))["data"]["editingBy"]);
            await _api.Admin.GetAsync($"/api/Amendment/cancelEditing/{id}");
            Assert.Null((await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"]["editingBy"]);

            int attachment = (int)(await Json(await _api.Admin.GetAsync($"/api/Amendment/GetAttachment/{id}")))["data"][0]["id"];
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/Amendment/DeleteAttachment/{attachment}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.DeleteAsync($"/api/Amendment/DeleteAttachment/{attachment}")).StatusCode);

            var edit = new MultipartFormDataContent
            {
                { new StringContent(id.ToString()), "Id" }, { new StringContent((string)amendment["documentNo"]), "DocumentNo" }, { new StringContent("true"), "IsForceEdit" },
                { new StringContent("OA-201"), "OANo" }, { new StringContent("Two lines"), "Details[0].Description" }, { new StringContent("Second"), "Details[1].Description" },
                { new StringContent("Drawing"), "AmendmentAttachmentList[0].SystemName" },
                { new ByteArrayContent(Encoding.ASCII.GetBytes("drawing")), "AmendmentAttachmentList[0].Attachment", "drawing.txt" }
            };
            Assert.Equal("Record successfully edited", (string)(await Json(await _api.Admin.PutAsync("/api/Amendment", edit)))["message"]);
            var edited = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            Assert.Equal(("OA-201", 2, "drawing.txt"), ((string)edited["oaNo"], edited["details"].AsArray().Count, (string)edited["attachments"].AsArray().Single()["fileName"]));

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
            Stored(new MasterEmployee { Id = first, Name = "Isha Gupta", Email = "isha@localhost", QuotationApprovalUserId = second });
            var amendment = await Add(_api.Admin, "OA-300", first);
            int id = (int)amendment["id"];

            Assert.Equal("Approved and sent on", (string)(await Approve(id, "Approval", "Fine"))["message"]);
            Assert.Contains(Mails, x => x.Contains($"Subject: AmendmentCreate {amendment["documentNo"]}") && x.Contains("To: hari@localhost"));
            Assert.Equal("Approved successfully", (string)(await Approve(id, "Approved", "Done"))["message"]);
            Assert.Equal("Nothing waits for this approval", (string)(await Approve(id, "Approval", "Again"))["message"]);

            var approved = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            Assert.Equal("Approved", (string)approved["seedingApprovalStatusValue"]);
            Assert.Equal(new[] { "Isha Gupta", "Hari Nair" }, approved["approvalHistory"].AsArray().Select(x => (string)x["fromEmployee"]));
        }

        [Fact]
        public async Task ARejectionEndsTheApprovalAndIsKeptWithItsRemarks()
        {
            var (_, creator) = await _api.AddEmployee("Jaya Rao", "jaya@localhost", "amd-rejected");
            var (approver, _) = await _api.AddEmployee("Kiran Das", "kiran@localhost");
            int id = (int)(await Add(creator, "OA-400", approver))["id"];

            Assert.Equal("Rejected successfully", (string)(await Approve(id, "Rejection", "Wrong price"))["message"]);

            var rejected = (await Json(await _api.Admin.GetAsync($"/api/Amendment/{id}")))["data"];
            Assert.Equal(("Rejected", null), ((string)rejected["seedingApprovalStatusValue"], (int?)rejected["waitingEmployeeId"]));
            var history = rejected["approvalHistory"].AsArray().Single();
            Assert.Equal(("Rejection", "Wrong price", "Kiran Das", "Jaya Rao"), ((string)history["seedingApprovalEventValue"], (string)history["remarks"], (string)history["fromEmployee"], (string)history["toEmployee"]));
        }
    }
}
