/*
 * Integration tests that drive the master-data HTTP endpoints through the admin client taken from
 * the shared "api" collection fixture. The Lists table tells Added which field names a record and
 * which parent list must exist first. Added creates any missing parents recursively, posts the
 * record and reads its id back from the list's getalls. The theory takes every list through
 * adding, duplicate refusal, listing, paging, edit locks, forced edits, deactivation and deletion.
 * The facts cover parent filters, unique SAP codes and field pairs, the default status and the
 * currency lookup by date.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// The places, organisation, status and currency masters, signed in as the admin.
    /// </summary>
    [Collection("api")]
    public class PlacesAndOrganisationTests
    {
        /// <summary>
        /// Exact message a PUT returns while another user holds the record's edit lock. It is
        /// compared word for word, so any change to the server text must be made here too.
        /// </summary>
        private const string Held = "Sorry, You cannot perform action as already other user is editing the same record";

        /// <summary>Each list's parent list and the field that names its records.</summary>
        private static readonly Dictionary<string, (string Parent, string Key)> Lists = new()
        {
            ["MasterCountry"] = (null, "name"), ["MasterState"] = ("MasterCountry", "name"),
            ["MasterDistrict"] = ("MasterState", "name"), ["MasterCity"] = ("MasterDistrict", "name"),
            ["MasterRegion"] = (null, "name"), ["MasterBranch"] = ("MasterRegion", "name"),
            ["MasterSalesOffice"] = ("MasterBranch", "name"), ["MasterPlant"] = (null, "name"),
            ["MasterDepartment"] = (null, "name"), ["MasterSubDepartment"] = ("MasterDepartment", "name"),
            ["MasterDesignation"] = (null, "code"), ["MasterIndustryType"] = (null, "type"),
            ["MasterApplication"] = (null, "name"), ["MasterStatus"] = (null, "name"), ["MasterCategory"] = (null, "name"),
            ["MasterCurrency"] = (null, "effectiveFrom")
        };

        /// <summary>The value that names record A, B or C of a list: currencies are named by their date.</summary>
        private static string Value(string list, char letter) =>
            list == "MasterCurrency" ? $"2020-01-0{letter - 'A' + 1}T00:00:00" : $"{letter} {list}";

        /// <summary>
        /// Static because xUnit builds a new instance for every test case. This lets the "holder"
        /// user be created and signed in only once across all cases. It stays null until the first
        /// case reaches the edit-lock step.
        /// </summary>
        private static HttpClient _holder;
        private readonly Api _api;
        /// <summary>
        /// Admin client from the fixture. Every call in this class except the lock taken by _holder
        /// goes through it.
        /// </summary>
        private readonly HttpClient _admin;

        public PlacesAndOrganisationTests(Api api)
        {
            _api = api;
            _admin = api.Admin;
        }

        /// <summary>
        /// Sales offices and industry types post to an "/Add" subroute, other lists to their root.
        /// For example, MasterSalesOffice posts to /api/MasterSalesOffice/Add and MasterCountry
        /// posts to /api/MasterCountry.
        /// </summary>
        private Task<HttpResponseMessage> Add(string list, JsonObject body) =>
            _admin.PostAsync($"/api/{list}" + (list is "MasterSalesOffice" or "MasterIndustryType" ? "/Add" : ""), Body(body));

        /// <summary>
        /// Returns the "data" array of the list's getalls answer, which Added and the theory search
        /// by the naming field.
        /// </summary>
        private async Task<JsonArray> All(string list) => (await Json(await _admin.GetAsync($"/api/{list}/getalls")))["data"].AsArray();

        /// <summary>A record of the list (its parents added first) and its id.</summary>
        private async Task<(JsonObject Body, int Id)> Added(string list, string value, int? parentId = null)
        {
            // The lookup throws for a list name that is not in Lists.
            var (parent, key) = Lists[list];
            var body = new JsonObject { [key] = value, ["isActive"] = true };
            if (parent != null)
            {
                // The parent id field is the parent list name plus "Id". With no parentId given, a
                // parent named value + " parent" is added first, recursively. For example,
                // Added("MasterCity", "Pune") creates country "Pune parent parent parent", then
                // state "Pune parent parent", then district "Pune parent".
                body[parent + "Id"] = parentId ?? (await Added(parent, value + " parent")).Id;
            }
            Assert.Equal(HttpStatusCode.OK, (await Add(list, body)).StatusCode);
            // The add response is not read, so the id comes from the last getalls row whose naming
            // field equals value. Last throws if no row matches. The returned body holds no id.
            return (body, (int)(await All(list)).Last(x => (string)x[key] == value)["id"]);
        }

        [Theory]
        [InlineData("MasterCountry")]
        [InlineData("MasterState")]
        [InlineData("MasterDistrict")]
        [InlineData("MasterCity")]
        [InlineData("MasterRegion")]
        [InlineData("MasterBranch")]
        [InlineData("MasterSalesOffice")]
        [InlineData("MasterPlant")]
        [InlineData("MasterDepartment")]
        [InlineData("MasterSubDepartment")]
        [InlineData("MasterDesignation")]
        [InlineData("MasterIndustryType")]
        [InlineData("MasterApplication")]
        [InlineData("MasterStatus")]
        [InlineData("MasterCategory")]
        [InlineData("MasterCurrency")]
        public async Task AListKeepsItsRecords(string list)
        {
            var (parent, key) = Lists[list];
            // Record A is created with its own parent chain. B is cloned from A's body, so both
            // share A's parent id and differ only in the naming field.
            var (first, id) = await Added(list, Value(list, 'A'));
            var second = first.DeepClone().AsObject();
            second[key] = Value(list, 'B');
            Assert.Equal(HttpStatusCode.OK, (await Add(list, second)).StatusCode);
            // Posting A's exact body again must give 409 with this message.
            var conflict = await Add(list, first);
            Assert.Equal(HttpStatusCode.Conflict, conflict.StatusCode);
            Assert.Equal("Data already exist", (string)(await Json(conflict))["message"]);

            var all = await All(list);
            Assert.Contains(all, x => (string)x[key] == Value(list, 'B'));
            if (parent != null)
            {
                // A child row carries its parent's name under a camel-cased field. For
                // MasterState, "m" + "asterCountry" + "Name" gives "masterCountryName", and the
                // expected value is "A MasterState parent".
                Assert.Equal(Value(list, 'A') + " parent", (string)all.Single(x => (int)x["id"] == id)["m" + parent[1..] + "Name"]);
            }
            // The first page of up to 50 items must contain A.
            var page = await Json(await _admin.GetAsync($"/api/{list}/GetAllByPagination?PageNumber=1&PageSize=50"));
            Assert.Contains(page["data"]["items"].AsArray(), x => (int)x["id"] == id);
            // Only these three lists are checked on getpaginated. A search for A's value must
            // return A alone, and a column search on the naming field for B's value must return B
            // alone.
            if (list is "MasterRegion" or "MasterIndustryType" or "MasterApplication")
            {
                var table = await Json(await _admin.PostAsJsonAsync($"/api/{list}/getpaginated", Table(Value(list, 'A'))));
                Assert.Equal(id, (int)table["data"]["data"].AsArray().Single()["id"]);
                table = await Json(await _admin.PostAsJsonAsync($"/api/{list}/getpaginated", Table(column: key, columnSearch: Value(list, 'B'))));
                Assert.Equal(Value(list, 'B'), (string)table["data"]["data"].AsArray().Single()[key]);
            }

            // A plain GET leaves editingBy null. A GET with editable=true sets it to the reader's
            // user id, which is 1 for the admin. cancelEditing clears it again.
            Assert.Null((await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"]["editingBy"]);
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync($"/api/{list}/{id}?editable=true")))["data"]["editingBy"]);
            await _admin.GetAsync($"/api/{list}/cancelEditing/{id}");
            Assert.Null((await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"]["editingBy"]);

            if (_holder == null)
            {
                // The holder is created with role 1 and its own password, then signed in through
                // the fixture.
                await _admin.PostAsJsonAsync("/api/Users", new { userName = "holder", password = "pass", roleId = 1, isActive = true });
                _holder = await _api.SignIn("holder", "pass");
            }
            // The holder takes the edit lock. The admin's edit to C is then refused with Held, and
            // goes through only once isForceEdit is set.
            await _holder.GetAsync($"/api/{list}/{id}?editable=true");
            var edit = first.DeepClone().AsObject();
            edit["id"] = id;
            edit[key] = Value(list, 'C');
            Assert.Equal(Held, (string)(await Json(await _admin.PutAsync($"/api/{list}", Body(edit))))["message"]);
            edit["isForceEdit"] = true;
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsync($"/api/{list}", Body(edit))))["message"]);
            Assert.Equal(Value(list, 'C'), (string)(await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"][key]);

            // Deleting an active record answers 400. After the "{id},false" PUT deactivates it,
            // the delete succeeds and a GET of the id answers 204.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/{list}/{id}")).StatusCode);
            await _admin.PutAsync($"/api/{list}/{id},false", null);
            Assert.False((bool)(await Json(await _admin.GetAsync($"/api/{list}/{id}")))["data"]["isActive"]);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/{list}/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"/api/{list}/{id}")).StatusCode);
        }

        [Fact]
        public async Task ChildListsAnswerByParent()
        {
            // The city body keeps the district id. District and state are then read back to reach
            // the state and country ids.
            var (city, _) = await Added("MasterCity", "Pune");
            int districtId = (int)city["MasterDistrictId"];
            var district = (await Json(await _admin.GetAsync($"/api/MasterDistrict/{districtId}")))["data"];
            var state = (await Json(await _admin.GetAsync($"/api/MasterState/{(int)district["masterStateId"]}")))["data"];
            var (_, regionId) = await Added("MasterRegion", "South");
            // West and East share the South region. North is given no parent id, so Added creates
            // a separate region "North parent" for it, and only East and West belong to South.
            var (_, westId) = await Added("MasterBranch", "West", regionId);
            await Added("MasterBranch", "East", regionId);
            var (_, northId) = await Added("MasterBranch", "North");
            await Added("MasterSalesOffice", "Nagpur", westId);
            await Added("MasterSalesOffice", "Delhi", northId);
            var (_, departmentId) = await Added("MasterDepartment", "Service");
            await Added("MasterSubDepartment", "Field", departmentId);
            await Added("MasterSubDepartment", "Workshop", departmentId);

            async Task<string[]> Names(string url) => (await Json(await _admin.GetAsync(url)))["data"].AsArray().Select(x => (string)x["name"]).ToArray();
            // The query parameter here is named stateId although it carries the district id.
            Assert.Equal(new[] { "Pune" }, await Names($"/api/MasterCity/GetByDistrictId?stateId={districtId}"));
            Assert.Equal(new[] { "Pune parent" }, await Names($"/api/MasterDistrict/GetByStateId?stateId={(int)state["id"]}"));
            Assert.Equal(new[] { "Pune parent parent" }, await Names($"/api/MasterState/GetByCountryId?countryId={(int)state["masterCountryId"]}"));
            // Names are expected in alphabetical order, not in the order added: West was added
            // before East.
            Assert.Equal(new[] { "East", "West" }, await Names($"/api/MasterBranch/GetByRegionIds?regionIds={regionId}"));
            // Several ids are sent by repeating the query parameter, here one branch from each
            // region.
            Assert.Equal(new[] { "Delhi", "Nagpur" }, await Names($"/api/MasterSalesOffice/GetByBranchIds?branchIds={westId}&branchIds={northId}"));
            Assert.Equal(new[] { "Field", "Workshop" }, await Names($"/api/MasterSubDepartment/GetByDepartmentIds?departmentIds={departmentId}"));
        }
    
        /// <summary>
        /// A first record is added without a SAP code, and a second with a new name and the code
        /// "SAP-" + list. A third with another new name but the same code must get 409 and the
        /// list's own message. Plants answer with the generic "Data already exist". The body is
        /// reused, so child records keep the same parent id.
        /// </summary>
        [Theory]
        [InlineData("MasterState", "Sap Code already exist")]
        [InlineData("MasterSalesOffice", "Sap Code already exist")]
        [InlineData("MasterIndustryType", "Sap Code already exist")]
        [InlineData("MasterPlant", "Data already exist")]
        public async Task SapCodesAreUnique(string list, string message)
        {
            var (body, _) = await Added(list, "Sap one " + list);
            body[Lists[list].Key] = "Sap two " + list;
            body["sapCode"] = "SAP-" + list;
            await Add(list, body);
            body[Lists[list].Key] = "Sap three " + list;
            var refused = await Add(list, body);
            Assert.Equal(HttpStatusCode.Conflict, refused.StatusCode);
            Assert.Equal(message, (string)(await Json(refused))["message"]);
        }

        /// <summary>
        /// Each record gets its own parent chain. Twin's body is then moved to Other's parent id
        /// and posted again. States, districts, cities, branches and sub-departments accept the
        /// name under the new parent. Sales offices still refuse it with 409.
        /// </summary>
        [Theory]
        [InlineData("MasterState", HttpStatusCode.OK)]
        [InlineData("MasterDistrict", HttpStatusCode.OK)]
        [InlineData("MasterCity", HttpStatusCode.OK)]
        [InlineData("MasterBranch", HttpStatusCode.OK)]
        [InlineData("MasterSubDepartment", HttpStatusCode.OK)]
        [InlineData("MasterSalesOffice", HttpStatusCode.Conflict)]
        public async Task ANameRepeatsOnlyUnderAnotherParent(string list, HttpStatusCode underAnother)
        {
            var (body, _) = await Added(list, "Twin " + list);
            var (other, _) = await Added(list, "Other " + list);
            body[Lists[list].Parent + "Id"] = (int)other[Lists[list].Parent + "Id"];
            Assert.Equal(underAnother, (await Add(list, body)).StatusCode);
        }

        /// <summary>
        /// A plant is refused only when both name and address repeat: "Plant 1" in Chennai is
        /// accepted beside "Plant 1" in Pune. A designation code repeats when its description
        /// differs.
        /// </summary>
        [Fact]
        public async Task PlantsAndDesignationsAreKeyedByTwoFields()
        {
            await _admin.PostAsJsonAsync("/api/MasterPlant", new { name = "Plant 1", address = "Pune", isActive = true });
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync("/api/MasterPlant", new { name = "Plant 1", address = "Chennai", isActive = true })).StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await _admin.PostAsJsonAsync("/api/MasterPlant", new { name = "Plant 1", address = "Pune", isActive = true })).StatusCode);
            await _admin.PostAsJsonAsync("/api/MasterDesignation", new { code = "MGR", description = "Manager", isActive = true });
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync("/api/MasterDesignation", new { code = "MGR", description = "Area manager", isActive = true })).StatusCode);
        }

        /// <summary>
        /// Each status is marked default in turn, with isForceEdit set so that edit locks cannot
        /// block the PUT. Marking the second one clears the first. The loop mutates the same
        /// JsonObject instances, so second still carries its id and isForceEdit when it is resent.
        /// </summary>
        [Fact]
        public async Task OneStatusStaysTheDefault()
        {
            var (first, firstId) = await Added("MasterStatus", "Open");
            var (second, secondId) = await Added("MasterStatus", "New");
            foreach (var (body, id) in new[] { (first, firstId), (second, secondId) })
            {
                body["id"] = id;
                body["isDefault"] = true;
                body["isForceEdit"] = true;
                await _admin.PutAsync("/api/MasterStatus", Body(body));
            }
            Assert.False((bool)(await Json(await _admin.GetAsync($"/api/MasterStatus/{firstId}")))["data"]["isDefault"]);
            second["isDefault"] = false;
            // Clearing the flag on the only default status is refused with 400 and this message.
            var refused = await _admin.PutAsync("/api/MasterStatus", Body(second));
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Equal("You have to mention atleast one status as default status.", (string)(await Json(refused))["message"]);
        }

        /// <summary>
        /// Rates take effect 10 and 3 days ago and 5 days ahead. GetByEffectiveDate must return the
        /// latest rate not after today, which is the one from 3 days ago (euro 92, dollar 1.2). The
        /// 2020 dates added by the theory are older and do not change the result.
        /// </summary>
        [Fact]
        public async Task CurrenciesAnswerByEffectiveDate()
        {
            await _admin.PostAsJsonAsync("/api/MasterCurrency", new { effectiveFrom = DateTime.Today.AddDays(-10), dollar = 1.1m, euro = 90m, euroPP = 91m, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterCurrency", new { effectiveFrom = DateTime.Today.AddDays(-3), dollar = 1.2m, euro = 92m, euroPP = 93m, isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterCurrency", new { effectiveFrom = DateTime.Today.AddDays(5), dollar = 1.3m, euro = 94m, euroPP = 95m, isActive = true });
            var current = (await Json(await _admin.GetAsync("/api/MasterCurrency/GetByEffectiveDate")))["data"];
            Assert.Equal(92m, (decimal)current["euro"]);
            Assert.Equal(1.2m, (decimal)current["dollar"]);
        }
    }
}
