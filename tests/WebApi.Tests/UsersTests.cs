/*
 * Tests of sign-in and user accounts through the shared "api" fixture. They cover issuing and
 * rotating tokens, and refusing bad passwords and missing, expired or malformed tokens. They also
 * cover adding, listing, editing, deactivating and deleting users, and a user's own changes to
 * password, photo and page size. Anonymous calls use fresh clients from CreateClient, while admin
 * and user calls use Admin and SignIn.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection share one fixture and do not run in parallel, so users
    /// and records added here are visible to the other test class.
    /// </summary>
    [Collection("api")]
    public class UsersTests
    {
        private readonly Api _api;

        public UsersTests(Api api)
        {
            _api = api;
        }

        [Fact]
        public async Task SignInGivesTokensAndRefreshRenewsThem()
        {
            // Fresh client with no Authorization header, signed in with the fixture's admin
            // credentials.
            var client = _api.CreateClient();
            var answer = await Json(await client.PostAsJsonAsync("/api/Users/authenticate", new { userName = AdminName, password = AdminPassword }));
            var user = answer["data"];
            Assert.Equal("Admin", (string)user["roleName"]);
            // The sign-in answer omits the password and carries the admin's role, page size and
            // module rights.
            Assert.Null((string)user["password"]);
            Assert.Equal(10, (int)user["pageSize"]);
            Assert.NotNull(user["userRightsModules"]);

            // Refreshing with the issued pair must return a new refresh token. The new access
            // token must then authorise a GET.
            var refresh = await client.PostAsJsonAsync("/api/Users/refresh", new { accessToken = (string)user["accessToken"], refreshToken = (string)user["refreshToken"] });
            var tokens = await Json(refresh);
            Assert.Equal(HttpStatusCode.OK, refresh.StatusCode);
            Assert.NotEqual((string)user["refreshToken"], (string)tokens["refreshToken"]);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)tokens["accessToken"]);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/Users/1")).StatusCode);

            // Reusing the first pair after it has been rotated is refused with 400.
            var stale = await client.PostAsJsonAsync("/api/Users/refresh", new { accessToken = (string)user["accessToken"], refreshToken = (string)user["refreshToken"] });
            Assert.Equal(HttpStatusCode.BadRequest, stale.StatusCode);
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            var response = await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = AdminName, password = "wrong" });
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal("Username or password is incorrect. Try again.", (string)(await Json(response))["message"]);
        }

        [Fact]
        public async Task CallsWithoutAValidTokenAreRefused()
        {
            var client = _api.CreateClient();
            // Each of these calls, whether GET or POST, must answer 401 without a token, whatever
            // its body.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/Users/getalls")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/DriveFlow/SendPendingApprovalNotification")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("/api/Mail/send", Form(("ToEmail", "anyone@localhost"), ("Subject", "s"), ("Body", "b")))).StatusCode);
            foreach (var url in new[] { "/api/MailLogCOPS", "/api/PerformaInvoiceHeader", "/api/Amendment/getpaginated", "/api/Disassembly/SendPendingApprovalNotification", "/api/Cops/AcceptCops" })
            {
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync(url, Body(new { mailUid = "1" }))).StatusCode);
            }
            // A token from the fixture's ExpiredToken helper and a malformed string are both
            // refused with 401.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ExpiredToken());
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/Users/getalls")).StatusCode);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "not-a-token");
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/Users/getalls")).StatusCode);
        }

        [Fact]
        public async Task UsersAreAddedListedEditedToggledAndDeleted()
        {
            var client = _api.Admin;
            // No password is sent, so the answer must carry the default "Welcome@123".
            var added = await Json(await client.PostAsJsonAsync("/api/Users", new { userName = "clerk", roleId = 1, isActive = true }));
            int id = (int)added["data"]["id"];
            Assert.Equal("Welcome@123", (string)added["data"]["password"]);

            var again = await client.PostAsJsonAsync("/api/Users", new { userName = "clerk", roleId = 1 });
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            // This answer uses the key "Message" with a capital M. The JsonObject indexer is
            // case-sensitive, so "message" would read null here.
            Assert.Equal("Data already available", (string)(await Json(again))["Message"]);

            var page = await Json(await client.PostAsJsonAsync("/api/Users/getpaginated", Table("cle")));
            Assert.Equal(1, (int)page["data"]["recordsTotal"]);
            Assert.Equal("clerk", (string)page["data"]["data"][0]["userName"]);
            // The same search plus a userName column search for "none" must find no records.
            Assert.Equal(0, (int)(await Json(await client.PostAsJsonAsync("/api/Users/getpaginated", Table("cle", "userName", "none"))))["data"]["recordsTotal"]);

            var user = (await Json(await client.GetAsync($"/api/Users/{id}")))["data"];
            user["userName"] = "clerk2";
            await client.PutAsync("/api/Users", Body(user));
            // Deactivation goes through the "{id},false" PUT, as for the master lists. The
            // renamed, inactive user then gets the inactive-account message at sign-in; the status
            // code is not checked.
            await client.PutAsync($"/api/Users/{id},false", null);
            user = (await Json(await client.GetAsync($"/api/Users/{id}")))["data"];
            Assert.Equal("clerk2", (string)user["userName"]);
            Assert.False((bool)user["isActive"]);
            var inactive = await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = "clerk2", password = "Welcome@123" });
            Assert.Equal("Account is inactive. Please contact to Administrator.", (string)(await Json(inactive))["message"]);

            await client.DeleteAsync($"/api/Users/{id}");
            var all = await Json(await client.GetAsync("/api/Users/getalls"));
            Assert.DoesNotContain(all["data"].AsArray(), x => (int)x["id"] == id);
        }

        [Fact]
        public async Task PasswordPhotoAndPageSizeAreChanged()
        {
            var added = await Json(await _api.Admin.PostAsJsonAsync("/api/Users", new { userName = "owner", password = "first", roleId = 1, isActive = true }));
            int id = (int)added["data"]["id"];
            var client = await _api.SignIn("owner", "first");

            // A wrong old password is refused with 400. A new password that differs from the old
            // one only in letter case is also refused. Only the third request really changes the
            // password.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync("/api/Users/ChangePassword", Form(("oldPassword", "wrong"), ("newPassword", "second")))).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync("/api/Users/ChangePassword", Form(("oldPassword", "first"), ("newPassword", "FIRST")))).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("/api/Users/ChangePassword", Form(("oldPassword", "first"), ("newPassword", "second")))).StatusCode);

            // An .html upload is refused with 400 and nothing is written. The file path is checked
            // relative to the test's working directory.
            var script = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "ProfilePic", "me.html" } };
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/Users/UpdateProfilePhoto", script)).StatusCode);
            Assert.False(File.Exists($"wwwroot/Files/UserProfilePhoto/{id}/me.html"));
            var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "ProfilePic", "me.png" } };
            // A .png upload is stored, and its web path, without "wwwroot", is returned in data.
            var path = (string)(await Json(await client.PostAsync("/api/Users/UpdateProfilePhoto", form)))["data"];
            Assert.Equal($"/Files/UserProfilePhoto/{id}/me.png", path);
            Assert.True(File.Exists($"wwwroot/Files/UserProfilePhoto/{id}/me.png"));
            await client.PostAsync("/api/Users/UpdatePageSize?PageSize=25", null);

            // Signing in again with "second" also proves the password change. The answer must show
            // the new page size of 25 and the stored photo path.
            var user = (await Json(await client.PostAsJsonAsync("/api/Users/authenticate", new { userName = "owner", password = "second" })))["data"];
            Assert.Equal(25, (int)user["pageSize"]);
            Assert.Equal(path, (string)user["profilePhotoPath"]);
        }

        [Fact]
        public async Task SwaggerListsTheEndpoints()
        {
            // The swagger document is fetched without a token and must list the users endpoints.
            var swagger = await _api.CreateClient().GetStringAsync("/swagger/v1/swagger.json");
            Assert.Contains("/api/Users/authenticate", swagger);
            Assert.Contains("/api/Users/getpaginated", swagger);
        }
    }
}
