using System.Net;
using System.Net.Http.Json;
using System.Text;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    [Collection("api")]
    public class MasterListsTests
    {
        private const string Refused = "Sorry, You cannot perform action as already other user is editing the same record";
        private readonly Api _api;
        private readonly HttpClient _admin;

        public MasterListsTests(Api api)
        {
            _api = api;
            _admin = api.Admin;
        }

        [Theory]
        [InlineData("SeedingCustomerType", "Regular")]
        [InlineData("SeedingData", "EURO")]
        [InlineData("SeedingLinkCategory", "File")]
        [InlineData("SeedingLinkType", "Indian")]
        [InlineData("SeedingMasterType", "Customer")]
        [InlineData("SeedingOEFType", "Units")]
        [InlineData("SeedingPaymentTermType", "Advance")]
        [InlineData("SeedingQuotationType", "PP")]
        [InlineData("SeedingTextRequiredOnInvoice", "Yes")]
        [InlineData("SeedingCustomerCategory", "OEM")]
        public async Task EachSeedingListGivesItsRows(string list, string code)
        {
            var rows = (await Json(await _admin.GetAsync($"/api/{list}/getalls")))["data"].AsArray();
            Assert.Contains(rows, x => (string)x["code"] == code);
        }

        [Fact]
        public async Task CustomerCategoriesAreEditedUnderTheEditLock()
        {
            var change = new { id = 3, code = "Dealer", value = "Authorised dealer" };
            // A PUT before the record is opened with editable=true is refused, even when no one
            // else holds it.
            Assert.Equal(Refused, (string)(await Json(await _admin.PutAsJsonAsync("/api/SeedingCustomerCategory", change)))["message"]);
            // editingBy holds the id of the user who opened the record; the admin is 1.
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync("/api/SeedingCustomerCategory/3?editable=true")))["data"]["editingBy"]);
            await _admin.PutAsJsonAsync("/api/SeedingCustomerCategory", change);
            var category = (await Json(await _admin.GetAsync("/api/SeedingCustomerCategory/3")))["data"];
            Assert.Equal("Authorised dealer", (string)category["value"]);
            // A successful edit releases the lock.
            Assert.Null(category["editingBy"]);

            await _admin.GetAsync("/api/SeedingCustomerCategory/3?editable=true");
            // cancelEditing releases the lock without saving anything.
            await _admin.GetAsync("/api/SeedingCustomerCategory/cancelEditing/3");
            Assert.Null((await Json(await _admin.GetAsync("/api/SeedingCustomerCategory/3")))["data"]["editingBy"]);
        }

        [Theory]
        [InlineData("MasterXMLInfo", "{\"code\":\"SY_PRDAT\",\"description\":\"Product data\",\"isActive\":true}", HttpStatusCode.Conflict)]
        [InlineData("MasterXMLParameters", "{\"name\":\"Lubricant\",\"description\":\"Gear unit oil\",\"isActive\":true}", HttpStatusCode.BadRequest)]
        public async Task XmlMastersAreAddedListedEditedToggledAndDeleted(string master, string record, HttpStatusCode duplicate)
        {
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsync($"/api/{master}", new StringContent(record, Encoding.UTF8, "application/json"))).StatusCode);
            Assert.Equal(duplicate, (await _admin.PostAsync($"/api/{master}", new StringContent(record, Encoding.UTF8, "application/json"))).StatusCode);

            // Single assumes this master holds only the record added above, the duplicate having
            // been refused.
            int id = (int)(await Json(await _admin.GetAsync($"/api/{master}/getalls")))["data"].AsArray().Single()["id"];
            var item = (await Json(await _admin.GetAsync($"/api/{master}/{id}?editable=true")))["data"];
            item["description"] = "Changed";
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsync($"/api/{master}", Body(item))))["message"]);
            Assert.Equal("Changed", (string)(await Json(await _admin.GetAsync($"/api/{master}/{id}")))["data"]["description"]);

            // Deactivate first, or the delete is refused.
            await _admin.PutAsync($"/api/{master}/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/{master}/{id}")).StatusCode);
        }

        [Fact]
        public async Task TemplatesKeepOneDefaultOfAnEmployeesModule()
        {
            var (employee, client) = await _api.AddEmployee("Tara Menon", "tara@localhost", "templater");
            var open = new { masterEmployeeId = employee, templateName = "Open quotations", moduleName = "Quotation", isDefault = true, templateData = "quoteNo,status", isActive = true };
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("/api/Template", open)).StatusCode);
            // The same template posted again is a Conflict.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("/api/Template", open)).StatusCode);
            // This one sets no isDefault, so "Open quotations" stays the default.
            await client.PostAsJsonAsync("/api/Template", new { masterEmployeeId = employee, templateName = "All quotations", moduleName = "Quotation", isActive = true });

            var mine = (await Json(await client.GetAsync("/api/Template/getalls")))["data"].AsArray();
            // getalls gives only the caller's own templates, in the order they were added; the
            // admin sees none of them.
            Assert.Equal(new[] { "Open quotations", "All quotations" }, mine.Select(x => (string)x["templateName"]));
            Assert.Empty((await Json(await _admin.GetAsync("/api/Template/getalls")))["data"].AsArray());
            Assert.Equal(2, (await Json(await client.GetAsync("/api/Template/GetByModuleId/Quotation")))["data"].AsArray().Count);
            Assert.Equal("Open quotations", (string)(await Json(await client.GetAsync("/api/Template/GetDefaultTemplate/Quotation")))["data"]["templateName"]);

            int first = (int)mine[0]["id"], second = (int)mine[1]["id"];
            // Making the second template default clears the first, so a module keeps one default
            // per employee.
            await client.PutAsync($"/api/Template/ToogleDefaultStatus/{second}/true/Quotation", null);
            Assert.Equal("All quotations", (string)(await Json(await client.GetAsync("/api/Template/GetDefaultTemplate/Quotation")))["data"]["templateName"]);
            Assert.False((bool)(await Json(await client.GetAsync($"/api/Template/{first}")))["data"]["isDefault"]);

            await client.PutAsJsonAsync("/api/Template", new { id = first, masterEmployeeId = employee, templateName = "Open quotes", moduleName = "Quotation" });
            var edited = (await Json(await client.GetAsync($"/api/Template/{first}")))["data"];
            Assert.Equal("Open quotes", (string)edited["templateName"]);
            Assert.Equal("Quotation", (string)edited["moduleName"]);
            await client.PutAsync($"/api/Template/{first},false", null);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/Template/{first}")).StatusCode);
        }

        [Fact]
        public async Task TagContentIsEditedWithItsFileUnderTheEditLock()
        {
            // One tag is seeded: TermsAndCondition, with id 1.
            var tag = (await Json(await _admin.GetAsync("/api/ConfigureTagContent/getalls")))["data"].AsArray().Single();
            Assert.Equal("TermsAndCondition", (string)tag["name"]);
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync("/api/ConfigureTagContent/1?editable=true")))["data"]["editingBy"]);
            var form = Form(("Id", "1"), ("Content", "Prices are ex works."));
            AddFile(form, "UploadFile", "terms.txt", "terms");
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsync("/api/ConfigureTagContent", form)))["message"]);

            tag = (await Json(await _admin.GetAsync("/api/ConfigureTagContent/1")))["data"];
            Assert.Equal("Prices are ex works.", (string)tag["content"]);
            // The stored name is 32 lowercase hex characters, an underscore, then the uploaded
            // name, e.g. "/Files/TagContent/" + 32 hex + "_terms.txt".
            Assert.Matches("^/Files/TagContent/[0-9a-f]{32}_terms.txt$", (string)tag["filePath"]);
            // filePath is relative to wwwroot.
            Assert.Equal("terms", File.ReadAllText("wwwroot" + (string)tag["filePath"]));

            await _admin.GetAsync("/api/ConfigureTagContent/1?editable=true");
            await _admin.GetAsync("/api/ConfigureTagContent/cancelEditing/1");
            Assert.Null((await Json(await _admin.GetAsync("/api/ConfigureTagContent/1")))["data"]["editingBy"]);
        }

        [Fact]
        public async Task FirstFreeNoGivesTheModulesLastNumber()
        {
            // On this run's data, module 6 answers 0.
            Assert.Equal(0, (int)(await Json(await _admin.GetAsync("/api/FirstFreeNo/6")))["data"]);
        }
    }
}
