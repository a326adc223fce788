/*
 * Integration tests drive the employee, drive-flow mapping and notification endpoints over HTTP
 * through the shared Api fixture. Reference rows such as departments, branches and roles are
 * written directly with Stored, and everything else goes through the API. Responses are JSON
 * envelopes with the payload under "data" and any outcome text under "message". Added creates each
 * employee with its own non-admin role and reads the record back, so later steps use
 * server-assigned ids. The fixture is shared by the whole "api" collection, so names must stay
 * unique across the run and counts are checked as lower bounds.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using PeldaTec.Entities.Models;
using Xunit;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Employees with their users and rights, the drive-flow employee mappings and the notification
    /// counts; the mapping mails go to a sink of this test run on 127.0.0.1:2609.
    /// </summary>
    [Collection("api")]
    public class EmployeeTests
    {
        /// <summary>
        /// Every user created here, whether through the form or the bulk upload, is expected to
        /// sign in with this password, so the server must give new users exactly this value.
        /// </summary>
        private const string Password = "Welcome@123";
        private readonly Api _api;
        /// <summary>
        /// Captures the mail sent to port 2609; Mails holds the raw text of each captured message,
        /// which the mapping test searches by recipient and greeting.
        /// </summary>
        private readonly MailSink _mail;
        /// <summary>
        /// Signed in as the admin and used by Get whenever no client is passed, so reads default to
        /// the admin's view.
        /// </summary>
        private readonly HttpClient _admin;

        public EmployeeTests(Api api)
        {
            _api = api;
            _admin = api.Admin;
            _mail = api.MailingTo(2609);
        }

        /// <summary>
        /// Unwraps the "data" member of the envelope; passing a signed-in client returns that
        /// user's view instead of the admin's.
        /// </summary>
        private async Task<JsonNode> Get(string url, HttpClient client = null) => (await Json(await (client ?? _admin).GetAsync(url)))["data"];

        /// <summary>Adds an employee whose user has a role that is not the admin's; its record comes back.</summary>
        private async Task<JsonNode> Added(string name, string userName, object fields = null)
        {
            // A fresh role is named after the user name, so it is unique per call and never the
            // admin's role; users signed in from these employees therefore get the non-admin
            // results.
            var role = _api.Stored(new Entities.Models.Role { Name = "Staff " + userName, IsActive = true });
            // Caller fields are turned into a JSON object first and the required keys are written
            // afterwards, so a caller's fields can never override name, email, userName or roleId.
            var body = System.Text.Json.JsonSerializer.SerializeToNode(fields ?? new { }).AsObject();
            body["name"] = name;
            body["email"] = userName + "@localhost";
            body["userName"] = userName;
            body["roleId"] = role.Id;
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsync("/api/MasterEmployee", Body(body))).StatusCode);
            // The new record is found by name in the full list, and Single throws if two employees
            // share a name, so each test must use names no other test in the run uses.
            return (await Get("/api/MasterEmployee/getalls")).AsArray().Single(x => (string)x["name"] == name);
        }

        [Fact]
        public async Task EmployeesAreAddedWithTheirUsersListedLockedEditedToggledAndDeleted()
        {
            // The Nashik branch is in the same region but is never assigned, so the employee-wise
            // branch list below must leave it out to pass.
            var department = _api.Stored(new MasterDepartment { Name = "Sales", IsActive = true });
            var region = _api.Stored(new MasterRegion { Name = "West", IsActive = true });
            var pune = _api.Stored(new MasterBranch { Name = "Pune", MasterRegionId = region.Id, IsActive = true });
            _api.Stored(new MasterBranch { Name = "Nashik", MasterRegionId = region.Id, IsActive = true });
            var fields = new { masterDepartmentId = department.Id, branchList = new[] { new { masterBranchId = pune.Id } } };
            var meera = await Added("Meera Das", "meera", fields);
            await Added("Kiran Rao", "kiran", fields);

            // Only the name repeats here and the user name differs, so the expected message shows
            // that the duplicate check is made on the employee name.
            var duplicate = await _admin.PostAsJsonAsync("/api/MasterEmployee", new { name = "Meera Das", userName = "meera2", masterDepartmentId = department.Id });
            Assert.Equal("Data already exist", (string)(await Json(duplicate))["message"]);
            Assert.Equal("Sales", (string)meera["department"]);
            Assert.Equal("Pune", (string)meera["branchList"][0]["masterBranchName"]);
            var signedIn = await _api.SignIn("meera", Password);
            // With isEmployeerWise=true the branch list is limited to the signed-in employee's
            // branches, which gives exactly ["Pune"].
            Assert.Equal(new[] { "Pune" }, (await Get("/api/MasterBranch/getalls?isEmployeerWise=true", signedIn)).AsArray().Select(x => (string)x["name"]));

            // At least two, not exactly two, because other tests in the shared fixture also add
            // employees.
            Assert.True((int)(await Get("/api/MasterEmployee/GetAllByPagination?PageNumber=1&PageSize=10"))["totalCount"] >= 2);
            // The filter is lower-case "kiran" and still matches "Kiran Rao", so the test expects
            // a case-insensitive name match.
            var filtered = await Json(await _admin.PostAsJsonAsync("/api/MasterEmployee/GetByFilterPagination?PageNumber=1&PageSize=10", new { name = "kiran" }));
            Assert.Equal("Kiran Rao", (string)filtered["data"]["items"].AsArray().Single()["name"]);
            Assert.Single((await Json(await _admin.PostAsJsonAsync("/api/MasterEmployee/GetByFilter", new { name = "meera", masterDepartmentId = department.Id })))["data"].AsArray());

            int id = (int)meera["id"];
            // Opening with editable=true locks the record for the caller, and the admin's read
            // shows editingBy as 1.
            Assert.Equal(1, (int)(await Get($"/api/MasterEmployee/{id}?editable=true"))["editingBy"]);
            await _admin.GetAsync($"/api/MasterEmployee/cancelEditing/{id}");
            // cancelEditing must clear the lock, leaving editingBy null.
            Assert.Null((await Get($"/api/MasterEmployee/{id}"))["editingBy"]);
            // The record is locked again so that the PUT below runs against a record held by the
            // admin.
            await _admin.GetAsync($"/api/MasterEmployee/{id}?editable=true");
            meera["name"] = "Meera Dass";
            meera["mobile"] = "98200";
            // The whole record read earlier is sent back with only the name and mobile changed.
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsync("/api/MasterEmployee", Body(meera))))["message"]);
            Assert.Equal("98200", (string)(await Get($"/api/MasterEmployee/{id}"))["mobile"]);

            // Deleting an active employee is refused with 400; the PUT to "{id},false" deactivates
            // it, and only then does the delete succeed, so this order matters.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/MasterEmployee/{id}")).StatusCode);
            await _admin.PutAsync($"/api/MasterEmployee/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/MasterEmployee/{id}")).StatusCode);
            Assert.DoesNotContain((await Get("/api/MasterEmployee/getalls")).AsArray(), x => (int)x["id"] == id);
        }

        [Fact]
        public async Task LookupsFindEmployeesByDesignationCopsAndUser()
        {
            var designation = _api.Stored(new MasterDesignation { Code = "LKP", Description = "Looker", IsActive = true });
            // One employee is flagged as a COPS main user and given the designation, while the
            // other only receives the COPS module right below. This lets each lookup be checked
            // for including one employee and excluding the other.
            var one = await Added("Lookup One", "lookone", new { masterDesignationId = designation.Id, isCOPSMainUser = true });
            var two = await Added("Lookup Two", "looktwo");
            await _admin.PutAsJsonAsync("/api/MasterEmployee/ModifyUserPermissions", new { employeeId = (int)two["id"], userPermissions = new[] { new { modulesId = (int)ModuleEnum.COPS, ifAccessGranted = 1 } } });

            async Task<IEnumerable<string>> Names(string url) => (await Get(url)).AsArray().Select(x => (string)x["name"]);
            Assert.Equal(new[] { "Lookup One" }, await Names($"/api/MasterEmployee/GetEmployeeByDesignationId?designationId={designation.Id}"));
            Assert.Contains("Lookup One", await Names("/api/MasterEmployee/GetCopsMainEmployees"));
            Assert.DoesNotContain("Lookup Two", await Names("/api/MasterEmployee/GetCopsMainEmployees"));
            Assert.Contains("Lookup Two", await Names("/api/MasterEmployee/GetCOPSEmployees"));
            Assert.DoesNotContain("Lookup One", await Names("/api/MasterEmployee/GetCOPSEmployees"));
            Assert.Contains("Lookup Two", await Names("/api/MasterEmployee/GetAllEmployees"));
            // The user id comes back as a string and is compared with the numeric userId on the
            // employee record.
            string userId = (string)await Get("/api/MasterEmployee/GetUserIdByEmail/lookone@localhost");
            Assert.Equal((int)one["userId"], int.Parse(userId));
            Assert.Equal("Lookup One", (string)await Get($"/api/MasterEmployee/GetEmpNameByUserId/{userId}"));
        }

        [Fact]
        public async Task ChangedPermissionsAreReadAndSeenAtSignIn()
        {
            int id = (int)(await Added("Anita Rao", "anita"))["id"];
            // A new employee starts with every module right at 0.
            Assert.All((await Get($"/api/MasterEmployee/GetUserPermissions?employeeId={id}")).AsArray(), x => Assert.Equal(0, (int)x["ifAccessGranted"]));

            var change = new { employeeId = id, userPermissions = new[] { new { modulesId = (int)ModuleEnum.COPS, ifAccessGranted = 1 }, new { modulesId = (int)ModuleEnum.FOC, ifAccessGranted = 1 } } };
            Assert.Equal(HttpStatusCode.OK, (await _admin.PutAsJsonAsync("/api/MasterEmployee/ModifyUserPermissions", change)).StatusCode);
            // The second call lists only FOC with 0 and leaves COPS out. Expecting ["COPS"]
            // afterwards shows that each call changes only the modules it lists and does not
            // replace the whole set.
            await _admin.PutAsJsonAsync("/api/MasterEmployee/ModifyUserPermissions", new { employeeId = id, userPermissions = new[] { new { modulesId = (int)ModuleEnum.FOC, ifAccessGranted = 0 } } });

            var granted = await Get($"/api/MasterEmployee/GetUserPermissions?employeeId={id}&isAccessGranted=true");
            Assert.Equal(new[] { "COPS" }, granted.AsArray().Select(x => (string)x["moduleName"]));
            // A fresh unauthenticated client signs in, and userRightsModules must carry the names
            // of the granted modules only.
            var signIn = await Json(await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = "anita", password = Password }));
            Assert.Equal(new[] { "COPS" }, signIn["data"]["userRightsModules"].AsArray().Select(x => (string)x));
        }

        [Fact]
        public async Task DefaultModuleAndOutOfOfficeAreSeenAtSignIn()
        {
            var ajay = await Added("Ajay Shah", "ajay");
            int standIn = (int)(await Added("Neha Shah", "neha"))["id"];
            // The default module is set by user id, not by employee id.
            await _admin.PutAsync($"/api/MasterEmployee/UpdateDefaultModule/{(int)ajay["userId"]}/{(int)ModuleEnum.Flow}", null);
            var client = await _api.SignIn("ajay", Password);
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsJsonAsync("/api/MasterEmployee/UpdateOutOfOffice", new { isOutOfOffice = true, outOfOfficeEmployeeId = standIn })).StatusCode);

            var signIn = (await Json(await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = "ajay", password = Password })))["data"];
            Assert.Equal("Flow", (string)signIn["defaultModuleName"]);
            Assert.True((bool)signIn["isCOPSOutOfOffice"]);
            Assert.Equal(standIn, (int)signIn["outOfOfficeUserId"]);
        }

        [Fact]
        public async Task NotificationsAreCountedForTheUserAndHoldOffOutOfOffice()
        {
            int id = (int)(await Added("Vijay Nair", "vijay"))["id"];
            // The notification and its link to the employee are stored directly, which gives this
            // user exactly one drive-flow notification.
            var notification = _api.Stored(new Notification { Module = "Drive", SubModule = "Drive Flow" });
            _api.Stored(new UserNotification { NotificationId = notification.Id, MasterEmployeeId = id });
            var client = await _api.SignIn("vijay", Password);

            Assert.Equal(1, (int)(await Get("/api/Notification/GetNotificationCount", client))["driveflowCount"]);
            // The admin has no linked notification and reads 0, so the count is per signed-in
            // user.
            Assert.Equal(0, (int)(await Get("/api/Notification/GetNotificationCount"))["driveflowCount"]);
            var held = await client.PutAsJsonAsync("/api/MasterEmployee/UpdateOutOfOffice", new { isOutOfOffice = true });
            Assert.Equal("Kindly clear your WIP of Flow", (string)(await Json(held))["message"]);
        }

        /// <summary>
        /// Builds a workbook from the header names and row objects and posts it as the bulk upload.
        /// </summary>
        private Task<HttpResponseMessage> Upload(string[] columns, params object[] rows) => _admin.PostAsync("/api/MasterEmployee/BulkAddEmployee", XlsxOf(columns, rows));

        [Fact]
        public async Task BulkAddStoresTheGoodRowsAndReturnsTheBadOne()
        {
            _api.Stored(new MasterDepartment { Name = "Bulk Works", IsActive = true });
            _api.Stored(new MasterDesignation { Code = "BLK", Description = "Bulk worker", IsActive = true });
            // The header is taken from the EmployeExcelColumns names, so it matches the set the
            // server checks.
            string[] columns = Enum.GetNames<EmployeExcelColumns>();
            // Row one is complete. Row two has no designation but sets MaxLoadOwnBranch. Row three
            // names an unknown designation "NONE" and has no department or email. The expected
            // result is the first two stored in order and only the third rejected: a missing
            // designation is accepted, an unknown one is not, and one bad row does not stop the
            // others.
            var answer = (await Json(await Upload(columns,
                new { OverWrite = "0", EmpName = "Bulk One", Department = "Bulk Works", Designation = "BLK", Email = "b1@localhost", UserName = "bulkone" },
                new { OverWrite = "0", EmpName = "Bulk Two", Department = "Bulk Works", Email = "b2@localhost", UserName = "bulktwo", MaxLoadOwnBranch = "4" },
                new { OverWrite = "0", EmpName = "Bulk Three", Designation = "NONE", UserName = "bulkthree" })))["data"];

            Assert.Equal(new[] { "Bulk One", "Bulk Two" }, answer["successList"].AsArray().Select(x => (string)x["empName"]));
            Assert.Equal("Data not found , Designation :NONE", (string)answer["failedList"].AsArray().Single()["statusMessage"]);
            var stored = (await Get("/api/MasterEmployee/getalls")).AsArray().Single(x => (string)x["name"] == "Bulk One");
            // actualDesignation holds the description "Bulk worker", not the code "BLK".
            Assert.Equal(("Bulk Works", "bulkone", "Bulk worker"), ((string)stored["department"], (string)stored["username"], (string)stored["actualDesignation"]));
            var signIn = await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = "bulkone", password = Password });
            // The bulk user signs in with the common password and has no role name; the ?. keeps
            // the check working if "data" is missing.
            Assert.Equal((HttpStatusCode.OK, null), (signIn.StatusCode, (string)(await Json(signIn))["data"]?["roleName"]));
            // OverWrite "1" updates the existing "Bulk One" instead of adding a second one, which
            // is seen in the changed email.
            var edited = (await Json(await Upload(columns, new { OverWrite = "1", EmpName = "Bulk One", Department = "Bulk Works", Designation = "BLK", Email = "b1new@localhost", UserName = "bulkone" })))["data"];
            Assert.Equal("Record successfully edited", (string)edited["successList"][0]["statusMessage"]);
            Assert.Equal("b1new@localhost", (string)(await Get("/api/MasterEmployee/getalls")).AsArray().Single(x => (string)x["name"] == "Bulk One")["email"]);

            // Dropping the Department header makes the server reject the whole file with 400 and a
            // message naming that column.
            var missing = await Upload(columns.Where(x => x != "Department").ToArray(), new { OverWrite = "0", EmpName = "Bulk Four" });
            Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
            Assert.Equal("Excel format is invalid with keys Department column is missing", (string)(await Json(missing))["message"]);
        }

        [Fact]
        public async Task DriveFlowEmployeesAreMappedWithAMailListedEditedToggledAndDeleted()
        {
            var region = _api.Stored(new MasterRegion { Name = "Flow region", IsActive = true });
            var branch = _api.Stored(new MasterBranch { Name = "Flow branch", MasterRegionId = region.Id, IsActive = true });
            var department = _api.Stored(new MasterDepartment { Name = "Flow works", IsActive = true });
            var field = _api.Stored(new MasterSubDepartment { Name = "Field", MasterDepartmentId = department.Id, IsActive = true });
            var shop = _api.Stored(new MasterSubDepartment { Name = "Shop", MasterDepartmentId = department.Id, IsActive = true });
            // Only the first item of the returned pair, the employee id, is used.
            var (employee, _) = await _api.AddEmployee("Ravi Flow", "raviflow@localhost");
            // Requests whose mail must reach the sink are sent through this client.
            var client = _mail.Client(_admin);
            var mapping = new
            {
                masterBranchId = branch.Id, masterEmployeeId = employee, isActive = true,
                masterSubDepartmentIds = new[] { new { masterSubDepartmentId = field.Id }, new { masterSubDepartmentId = shop.Id } }
            };

            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("/api/MappingDriveFlowEmployee", mapping)).StatusCode);
            // One mapping request with two subdepartments must produce one mail per subdepartment,
            // so 2. Filtering by recipient and greeting ignores mail from other tests.
            Assert.Equal(2, _mail.Mails.Count(x => x.Contains("To: raviflow@localhost") && x.Contains("Dear Ravi Flow")));
            // Posting the same mapping again is rejected with 409.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("/api/MappingDriveFlowEmployee", mapping)).StatusCode);
            var mine = (await Get("/api/MappingDriveFlowEmployee/getalls")).AsArray().Where(x => (int)x["masterEmployeeId"] == employee).ToList();
            // The list holds one row per subdepartment, in the order posted, so mine[0] is the
            // Field row.
            Assert.Equal(new[] { "Field", "Shop" }, mine.Select(x => (string)x["masterSubDepartmentName"]));
            int id = (int)mine[0]["id"];
            // Looking up by branch and the Shop subdepartment must find this employee alone.
            var found = await Get($"/api/MappingDriveFlowEmployee/GetDriveFlowEmployees?MasterBranchId={branch.Id}&MasterSubDepartmentId={shop.Id}");
            Assert.Equal("Ravi Flow", (string)found.AsArray().Single()["masterEmployeeName"]);

            // The edit addresses a single row by id and a single subdepartment, and turns on
            // isDefault.
            var edit = new { id, masterBranchId = branch.Id, masterSubDepartmentId = field.Id, masterEmployeeId = employee, isDefault = true, isActive = true };
            Assert.Equal(HttpStatusCode.OK, (await _admin.PutAsJsonAsync("/api/MappingDriveFlowEmployee", edit)).StatusCode);
            var edited = await Get($"/api/MappingDriveFlowEmployee/{id}");
            Assert.True((bool)edited["isDefault"]);
            Assert.Equal("Flow branch", (string)edited["masterBranchName"]);

            // The mapping is deactivated first and then deleted, and a later read returns 204
            // NoContent.
            await _admin.PutAsync($"/api/MappingDriveFlowEmployee/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/MappingDriveFlowEmployee/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"/api/MappingDriveFlowEmployee/{id}")).StatusCode);
        }
    }
}
