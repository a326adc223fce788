using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Attachment, approval, amendment, service and complaint masters, signed in as the admin.
    /// </summary>
    [Collection("api")]
    public class ServiceMastersTests
    {
        private readonly Api _api;
        private readonly HttpClient _admin;

        public ServiceMastersTests(Api api)
        {
            _api = api;
            _admin = api.Admin;
        }

        /// <summary>
        /// The record with each string and number of the first one's fields changed by n.
        /// </summary>
        private static JsonObject Vary(string first, int n)
        {
            // Vary(first, 0) still appends "0" to each string and keeps the numbers. With n = 1,
            // {"type":"Drawing","masterAttachmentTypeId":1} gives
            // {"type":"Drawing1","masterAttachmentTypeId":2}. The first record may hold only
            // strings and integers.
            var record = JsonNode.Parse(first).AsObject();
            // ToList takes a copy, because the record is changed while it is walked.
            foreach (var (key, value) in record.ToList())
            {
                record[key] = value.GetValueKind() == System.Text.Json.JsonValueKind.Number ? (int)value + n : (string)value + n;
            }
            // Set after the loop, so isActive is never varied.
            record["isActive"] = true;
            return record;
        }

        /// <summary>
        /// The last listed record whose fields all match, isActive aside.
        /// </summary>
        private static int IdOf(JsonNode list, JsonObject record) =>
            (int)list.AsArray().Last(x => record.All(p => p.Key == "isActive" || JsonNode.DeepEquals(p.Value, x[p.Key])))["id"];

        [Theory]
        [InlineData("MasterAttachmentType", "", "GetAllByPagination", "{\"type\":\"Drawing\"}")]
        [InlineData("MasterSubAttachmentType", "", "GetAllByPagination", "{\"type\":\"Layout\",\"masterAttachmentTypeId\":1}")]
        [InlineData("MasterAmendmentType", "", "GetAllByPagination", "{\"type\":\"Price\"}")]
        [InlineData("MasterAmendmentTypeDetail", "", "GetAllByPagination", "{\"type\":\"Discount\",\"masterAmendmentTypeId\":1}")]
        [InlineData("MasterBackupType", "", "GetAllByPagination", "{\"type\":\"Offer\",\"shortName\":\"OF\"}")]
        [InlineData("MasterRejection", "", "GetAllByPagination", "{\"name\":\"Late\"}")]
        [InlineData("MasterCostOfDisassembly", "", "GetAllByPagination", "{\"name\":\"Gear unit\"}")]
        [InlineData("MasterFOCReason", "", "GetAllByPagination", "{\"name\":\"Transit damage\",\"masterDepartmentId\":1,\"seedingWarrantyCriteriaValue\":\"InWarranty\"}")]
        [InlineData("MasterOAFailure", "/Add", "GetAllByPagination", "{\"type\":\"Wrong rating\"}")]
        [InlineData("MasterLREndorsed", "", "GetAllByPagination", "{\"name\":\"Consignee\"}")]
        [InlineData("MasterSEWFOCSupply", "", "GetAllByPagination", "{\"name\":\"Spare motor\"}")]
        [InlineData("MasterUnitDamage", "", "GetAllByPagination", "{\"name\":\"Broken housing\"}")]
        [InlineData("MasterClosingRemark", "", "GetAllByPagination", "{\"remarks\":\"Solved on site\",\"modulesId\":3}")]
        [InlineData("MasterComplaintType", "", "getalls", "{\"type\":\"Noise\"}")]
        [InlineData("MasterComplaintAdministrator", "", "GetAllByPagination", "{\"masterComplaintTypeId\":1,\"masterPlantId\":1,\"masterEmployeeId\":1}")]
        [InlineData("MasterComplaintCodeForCause", "", "GetAllByPagination", "{\"code\":\"C01\"}")]
        [InlineData("MasterComplaintDocumentType", "", "GetAllComplaintDocumentType", "{\"name\":\"Photo\"}")]
        [InlineData("MasterNatureRootCause", "", "GetAllNatureRootCause", "{\"name\":\"Overload\"}")]
        [InlineData("MasterCodeofNature", "", "GetAllCodeofNature", "{\"name\":\"Leakage\"}")]
        [InlineData("MasterBoxType", "", "GetAllBoxType", "{\"name\":\"Wooden\"}")]
        [InlineData("MasterMaterialType", "", "GetAllByPagination", "{\"type\":\"Motor\"}")]
        public async Task AListIsAddedListedReadEditedToggledAndDeleted(string list, string add, string listing, string first)
        {
            var (one, two) = (Vary(first, 0), Vary(first, 1));
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync($"/api/{list}{add}", one)).StatusCode);
            await _admin.PostAsJsonAsync($"/api/{list}{add}", two);
            // Adding the same record again is a conflict.
            var again = await _admin.PostAsJsonAsync($"/api/{list}{add}", one);
            Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
            Assert.Equal("Data already exist", (string)(await Json(again))["message"]);

            var all = (await Json(await _admin.GetAsync($"/api/{list}/getalls")))["data"];
            var (id, other) = (IdOf(all, one), IdOf(all, two));
            var listed = (await Json(await _admin.GetAsync($"/api/{list}/{listing}?PageNumber=1&PageSize=10")))["data"];
            // A paged listing is either a bare array or an object with "items". Both records are
            // expected on the first page of ten.
            Assert.Subset(((listed as JsonArray) ?? listed["items"].AsArray()).Select(x => (int)x["id"]).ToHashSet(), new HashSet<int> { id, other });

            // A plain read takes no edit lock. With editable=true the read records the editor, and
            // cancelEditing clears it.
            Assert.Null((await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"]["editingBy"]);
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync($"/api/{list}/{id}?editable=true")))["data"]["editingBy"]);
            await _admin.GetAsync($"/api/{list}/cancelEditing/{id}");
            Assert.Null((await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"]["editingBy"]);

            // Takes the edit lock again before the edit is put.
            await _admin.GetAsync($"/api/{list}/{id}?editable=true");
            var edited = Vary(first, 2);
            edited["id"] = id;
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsJsonAsync($"/api/{list}", edited)))["message"]);
            var record = (await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"];
            // Every field of the edit reads back unchanged.
            Assert.All(edited, p => Assert.True(JsonNode.DeepEquals(p.Value, record[p.Key]), p.Key));

            // Deactivates id. The still active "other" cannot be deleted, while the inactive id
            // can.
            await _admin.PutAsync($"/api/{list}/{id},false", null);
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/{list}/{other}")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/{list}/{id}")).StatusCode);
            // Once deleted, the record reads as no content.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"/api/{list}/{id}")).StatusCode);
        }

        [Fact]
        public async Task SubAttachmentTypesAndAmendmentTypeDetailsAreListedByParent()
        {
            // Parents 100 and 101 serve only as filter values.
            await _admin.PostAsJsonAsync("/api/MasterSubAttachmentType", new { type = "Certificate", masterAttachmentTypeId = 100, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterSubAttachmentType", new { type = "Test report", masterAttachmentTypeId = 101, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterAmendmentTypeDetail", new { type = "Quantity", masterAmendmentTypeId = 100, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterAmendmentTypeDetail", new { type = "Ratio", masterAmendmentTypeId = 101, isActive = true });

            var types = (await Json(await _admin.GetAsync("/api/MasterSubAttachmentType/GetByAttachmentTypeId?attachmentTypeId=101")))["data"].AsArray();
            Assert.Equal(new[] { "Test report" }, types.Select(x => (string)x["type"]));
            var details = (await Json(await _admin.GetAsync("/api/MasterAmendmentTypeDetail/GetByAmendmentTypeId?amendmentTypeId=100")))["data"].AsArray();
            Assert.Equal(new[] { "Quantity" }, details.Select(x => (string)x["type"]));
        }

        [Fact]
        public async Task FOCReasonsAreListedByWarrantyCriteriaAndTheUsersDepartment()
        {
            // An employee's department is a real department.
            await _admin.PostAsJsonAsync("/api/MasterDepartment", new { name = "FOC works", isActive = true });
            // The reasons are tied to this department.
            int eight = (int)(await Json(await _admin.GetAsync("/api/MasterDepartment/getalls")))["data"].AsArray().Single(x => (string)x["name"] == "FOC works")["id"];
            await _admin.PostAsJsonAsync("/api/MasterFOCReason", new { name = "Wrong supply", masterDepartmentId = 7, seedingWarrantyCriteriaValue = "OutOfWarranty", isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterFOCReason", new { name = "Goodwill", masterDepartmentId = eight, seedingWarrantyCriteriaValue = "OutOfWarranty", isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterFOCReason", new { name = "Late delivery", masterDepartmentId = eight, seedingWarrantyCriteriaValue = "Commercial", isActive = true });
            async Task<IEnumerable<string>> Reasons() =>
                (await Json(await _admin.GetAsync("/api/MasterFOCReason/GetByWarrantyCriteria?warrantyCriteria=OutOfWarranty")))["data"].AsArray().Select(x => (string)x["name"]);

            // With no employee for the user, both OutOfWarranty reasons are listed whatever their
            // department. The "Commercial" reason never is.
            Assert.Equal(new[] { "Wrong supply", "Goodwill" }, await Reasons());
            using (var scope = _api.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
                // Gives user 1 an employee in the department, after which only that department's
                // reason is listed.
                var employee = context.MasterEmployees.Add(new MasterEmployee { UserId = 1, MasterDepartmentId = eight }).Entity;
                context.SaveChanges();
                Assert.Equal(new[] { "Goodwill" }, await Reasons());
                // The employee is removed so later tests see the user without one.
                context.MasterEmployees.Remove(employee);
                context.SaveChanges();
            }
        }

        [Fact]
        public async Task ClosingRemarksAreListedByModuleBesideTheModuleList()
        {
            await _admin.PostAsJsonAsync("/api/MasterClosingRemark", new { remarks = "Replaced", modulesId = 8, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterClosingRemark", new { remarks = "Repaired", modulesId = 9, isActive = true });

            var remarks = (await Json(await _admin.GetAsync("/api/MasterClosingRemark/GetByModule/Amendment")))["data"].AsArray();
            // Module 8 is "Amendment", so only its remark is listed.
            Assert.Equal(new[] { "Replaced" }, remarks.Select(x => (string)x["remarks"]));
            // A module with no remarks answers with no content.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync("/api/MasterClosingRemark/GetByModule/Reports")).StatusCode);
            var modules = (await Json(await _admin.GetAsync("/api/MasterClosingRemark/GetModuleList")))["data"].AsArray();
            Assert.Equal("Amendment", (string)modules.Single(x => (int)x["id"] == 8)["name"]);
        }

        [Fact]
        public async Task ApprovalLimitsInForceAreTheLatestOfEachDesignationAndGoWithTheirConfiguration()
        {
            var future = DateTime.Today.AddDays(10);
            // Designation 1 gets two past limits and one that takes effect in ten days.
            // Designation 2 and configuration 2 get one each.
            foreach (var (configuration, designation, date) in new[] { (1, 1, new DateTime(2024, 1, 1)), (1, 1, new DateTime(2025, 1, 1)), (1, 1, future), (1, 2, new DateTime(2024, 6, 1)), (2, 3, new DateTime(2024, 1, 1)) })
            {
                await _admin.PostAsJsonAsync("/api/MasterApprovalLimit", new { configureFinalApprovalId = configuration, masterDesignationId = designation, effectiveDate = date, isActive = true });
            }
            // The same configuration, designation and date is a conflict.
            var again = await _admin.PostAsJsonAsync("/api/MasterApprovalLimit", new { configureFinalApprovalId = 1, masterDesignationId = 2, effectiveDate = new DateTime(2024, 6, 1), isActive = true });
            Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);

            var inForce = (await Json(await _admin.GetAsync("/api/MasterApprovalLimit/GetByEffectiveDate/Quotation/PP")))["data"].AsArray();
            // The limits in force are the latest past one of each designation under configuration
            // 1. The future limit is not yet in force. The order of the answer is ignored.
            Assert.Equal(new[] { "1 2025-01-01", "2 2024-06-01" }, inForce.Select(x => $"{x["masterDesignationId"]} {((string)x["effectiveDate"])[..10]}").Order());
            Assert.Equal(2, (int)(await Json(await _admin.GetAsync("/api/MasterApprovalLimit/GetAllByPagination?PageNumber=1&PageSize=2")))["data"]["items"].AsArray().Count);
            // A limit in force cannot be deleted.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/MasterApprovalLimit/{(int)inForce[0]["id"]}")).StatusCode);

            // Deleting by configuration 1 leaves only configuration 2's limit, which the
            // Quotation/PP listing does not show.
            await _admin.PutAsync("/api/MasterApprovalLimit/DeleteByConfigureFinalApprovalId/1", null);
            var left = (await Json(await _admin.GetAsync("/api/MasterApprovalLimit/getalls")))["data"].AsArray();
            Assert.Equal(new[] { 2 }, left.Select(x => (int)x["configureFinalApprovalId"]));
            Assert.Empty((await Json(await _admin.GetAsync("/api/MasterApprovalLimit/GetByEffectiveDate/Quotation/PP")))["data"].AsArray());
        }
    }
}
