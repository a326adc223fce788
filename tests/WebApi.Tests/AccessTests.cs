/*
 * Drives the role, menu, layout, module, user-right and lock-data endpoints over HTTP as the
 * seeded admin, checking the payloads and status codes that come back. Every test class in the
 * "api" collection shares the one Api fixture and so one database: records added in one test stay
 * for the next. That is why several tests pick their own row by the id an endpoint returned, or by
 * taking the last entry of a full list. Some requests are sent only for their effect, and their
 * answers go unread.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Roles, menus, layouts, modules, user rights and lock data, signed in as the admin.
    /// </summary>
    [Collection("api")]
    public class AccessTests
    {
        private readonly Api _api;
        private readonly HttpClient _admin;

        public AccessTests(Api api)
        {
            _api = api;
            // Admin carries the bearer token that the fixture got at sign-in, so each call through
            // it runs as the admin.
            _admin = api.Admin;
        }

        [Fact]
        public async Task RolesAreAddedListedEditedToggledAndDeleted()
        {
            var added = await Json(await _admin.PostAsJsonAsync("/api/Role", new { name = "Sales", isActive = true }));
            int id = (int)added["data"]["id"];
            // The posted role has no id, so it counts as id 0 and RoleService.Exists sees the
            // Sales role just added as another role of that name; the post is answered with the
            // duplicate message.
            var again = await _admin.PostAsJsonAsync("/api/Role", new { name = "Sales" });
            Assert.Equal("Data already available", (string)(await Json(again))["Message"]);

            // The global search is the lower-case "sal", yet the test expects it to find "Sales".
            var page = await Json(await _admin.PostAsJsonAsync("/api/Role/getpaginated", Table("sal")));
            Assert.Equal("Sales", (string)page["data"]["data"][0]["name"]);
            // The column filter on name for "office" must match as well, and no role holds
            // "office" yet, so the page is empty.
            Assert.Empty((await Json(await _admin.PostAsJsonAsync("/api/Role/getpaginated", Table("sal", "name", "office"))))["data"]["data"].AsArray());

            await _admin.PutAsJsonAsync("/api/Role", new { id, name = "Sales office", isActive = true });
            // The path joins the id and the new active state with a comma; false turns the role
            // inactive, as the read below confirms.
            await _admin.PutAsync($"/api/Role/{id},false", null);
            var role = (await Json(await _admin.GetAsync($"/api/Role/{id}")))["data"];
            Assert.Equal("Sales office", (string)role["name"]);
            Assert.False((bool)role["isActive"]);

            // RoleService.Delete only sets IsDelete, and the paged list leaves such rows out, so
            // the total for "sal" falls to zero.
            await _admin.DeleteAsync($"/api/Role/{id}");
            page = await Json(await _admin.PostAsJsonAsync("/api/Role/getpaginated", Table("sal")));
            Assert.Equal(0, (int)page["data"]["recordsTotal"]);
        }

        [Fact]
        public async Task TheAdminRoleSeesItsMenus()
        {
            // The test expects exactly these four menus for role 1, in this order.
            var menus = (await Json(await _admin.GetAsync("/api/Menu/GetMasterMenuData/1")))["data"].AsArray();
            Assert.Equal(new[] { "Master", "Users", "Roles", "User Rights" }, menus.Select(x => (string)x["name"]));
            // A role id with no menus behind it gives an empty list, not an error.
            Assert.Empty((await Json(await _admin.GetAsync("/api/Menu/GetMasterMenuData/99")))["data"].AsArray());
        }

        [Fact]
        public async Task ALayoutIsKeptAndReadBack()
        {
            await _admin.PostAsJsonAsync("/api/Layout/upsert", new { userId = 1, setting = "{\"theme\":\"dark\"}" });
            // The second upsert is for the same user and the same empty page name, so
            // LayoutService.Upsert finds the first layout, takes its id and updates it in place;
            // the read therefore shows the light theme.
            await _admin.PostAsJsonAsync("/api/Layout/upsert", new { userId = 1, setting = "{\"theme\":\"light\"}" });
            var layout = (await Json(await _admin.GetAsync("/api/Layout/1")))["data"];
            Assert.Equal("{\"theme\":\"light\"}", (string)layout["setting"]);
        }

        [Fact]
        public async Task ModulesAreListedAndRead()
        {
            var modules = (await Json(await _admin.GetAsync("/api/Module/getalls")))["data"].AsArray();
            Assert.Equal(10, modules.Count);
            Assert.Equal("COPS", (string)(await Json(await _admin.GetAsync("/api/Module/2")))["data"]["name"]);
            // An unknown module id is answered with 204 No Content, not 404.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync("/api/Module/99")).StatusCode);
        }

        [Fact]
        public async Task UserRightsAreAddedReadEditedToggledAndDeleted()
        {
            await _admin.PostAsJsonAsync("/api/UserRight", new { userId = 1, modulesId = 3, ifAccessGranted = 0, isActive = true });
            // The right just added is taken as the last entry of getalls, which relies on the list
            // coming back in the order the rights were added.
            var right = (await Json(await _admin.GetAsync("/api/UserRight/getalls")))["data"].AsArray().Last();
            int id = (int)right["id"];
            Assert.Equal(0, (int)right["ifAccessGranted"]);

            // Reading with editable=true locks the record for the reader, so editingBy becomes the
            // admin's user id, 1.
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync($"/api/UserRight/{id}?editable=true")))["data"]["editingBy"]);
            // The admin holds the lock, so this edit goes through without a force flag.
            var edited = await Json(await _admin.PutAsJsonAsync("/api/UserRight", new { id, userId = 1, modulesId = 3, ifAccessGranted = 1, isActive = true }));
            Assert.Equal("Record successfully edited", (string)edited["message"]);
            right = (await Json(await _admin.GetAsync($"/api/UserRight/{id}")))["data"];
            Assert.Equal(1, (int)right["ifAccessGranted"]);
            // Saving the edit releases the lock, which is why editingBy reads null afterwards.
            Assert.Null(right["editingBy"]);

            // The right is made inactive first, since deleting an active right is refused with
            // 400, as the last test below shows.
            await _admin.PutAsync($"/api/UserRight/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/UserRight/{id}")).StatusCode);
            Assert.DoesNotContain((await Json(await _admin.GetAsync("/api/UserRight/getalls")))["data"].AsArray(), x => (int)x["id"] == id);
        }

        [Fact]
        public async Task TheMasterBaseKeepsEditLocksAndDeleteRules()
        {
            // A second user with role 1 is needed so that someone other than the admin can hold
            // the lock.
            await _admin.PostAsJsonAsync("/api/Users", new { userName = "editor", password = "pass", roleId = 1, isActive = true });
            var editor = await _api.SignIn("editor", "pass");
            await _admin.PostAsJsonAsync("/api/UserRight", new { userId = 1, modulesId = 4, ifAccessGranted = 1, isActive = true });
            int id = (int)(await Json(await _admin.GetAsync("/api/UserRight/getalls")))["data"].AsArray().Last()["id"];
            var change = new { id, userId = 1, modulesId = 5, ifAccessGranted = 1, isActive = true };

            await _admin.GetAsync($"/api/UserRight/{id}?editable=true");
            await editor.GetAsync($"/api/UserRight/cancelEditing/{id}");
            // The admin locks the right, the editor cancels editing and then opens it for editing,
            // so the lock ends with the editor and the admin's plain edit is refused.
            await editor.GetAsync($"/api/UserRight/{id}?editable=true");
            var refused = await Json(await _admin.PutAsJsonAsync("/api/UserRight", change));
            Assert.Equal("Sorry, You cannot perform action as already other user is editing the same record", (string)refused["message"]);
            // isForceEdit = true lets the admin's edit through despite the editor's lock;
            // modulesId then reads 5.
            await _admin.PutAsJsonAsync("/api/UserRight", new { change.id, change.userId, change.modulesId, change.ifAccessGranted, change.isActive, isForceEdit = true });
            Assert.Equal(5, (int)(await Json(await _admin.GetAsync($"/api/UserRight/{id}")))["data"]["modulesId"]);

            await editor.GetAsync($"/api/UserRight/{id}?editable=true");
            // The editor's cancel releases the editor's own lock, so editingBy reads null again.
            await editor.GetAsync($"/api/UserRight/cancelEditing/{id}");
            Assert.Null((await Json(await _admin.GetAsync($"/api/UserRight/{id}")))["data"]["editingBy"]);

            // An active right cannot be deleted (400); once it is inactive the delete succeeds
            // (200), and a second delete of the same id gives 204 because the right is gone.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/UserRight/{id}")).StatusCode);
            await _admin.PutAsync($"/api/UserRight/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/UserRight/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.DeleteAsync($"/api/UserRight/{id}")).StatusCode);
        }

        [Fact]
        public async Task AnEmployeesLockIsKeptAndReturnedAtSignIn()
        {
            // The admin's token names user 1, so an employee of user 1 is stored first and the
            // lock data has an employee to belong to.
            _api.Stored(new PeldaTec.Entities.Models.MasterEmployee { UserId = 1 });
            var added = await Json(await _admin.PostAsJsonAsync("/api/LockData", new { value = "quotation 7" }));
            Assert.Equal("quotation 7", (string)added["data"]);

            Assert.Equal("quotation 7", (string)(await Json(await _admin.GetAsync("/api/LockData/GetLockData")))["data"]["value"]);
            // A fresh client without a token signs in again, and the sign-in answer must carry the
            // lock value stored above.
            var user = await Json(await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = AdminName, password = AdminPassword }));
            Assert.Equal("quotation 7", (string)user["data"]["lockData"]["value"]);
        }
    }
}
