/*
 * Tests for the complaint API, all sent through one administrator client taken from a mail sink on
 * port 2615. Matrix seeds a complaint type, a plant and an administrator mapping for them, all
 * named after the given text. Form builds the multipart body with fixed fields and one file. Add
 * posts that body and returns the response's "data", and Get reads a complaint back by id. Each
 * test then checks the server's numbering, files, mails, locks, edits, approvals or refusals
 * through these helpers, and finds mails by subject and recipient in the sink's Mails text.
 */
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Complaints: add (by status), lists, lock, files, edit, approvals and their PDF; the mails go to a sink of this
    /// test run on 127.0.0.1:2615.
    /// </summary>
    [Collection("api")]
    public class ComplaintTests
    {
        private readonly Api _api;
        /// <summary>
        /// Captured mail text from the port-2615 sink; tests search it for a "Subject: …
        /// {number}\n" line together with a "To:" line.
        /// </summary>
        private readonly MailSink _mail;
        private readonly HttpClient _admin;

        public ComplaintTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2615);
            _admin = _mail.Client(api.Admin);
        }

        /// <summary>A complaint type and plant, with an administrator (whose employee id comes back) in the matrix.</summary>
        private async Task<(int Type, int Plant, int Administrator)> Matrix(string name)
        {
            // Every test passes its own name, so each type, plant and administrator address is
            // separate from those of other tests in the shared "api" collection.
            var type = _api.Stored(new MasterComplaintType { Type = name, IsActive = true });
            var plant = _api.Stored(new MasterPlant { Name = name + " plant", IsActive = true });
            // The administrator's address is name + "@localhost", so a test can predict it:
            // Matrix("CrackInProgress") gives CrackInProgress@localhost.
            var (administrator, _) = await _api.AddEmployee(name + " admin", name + "@localhost");
            // This row ties type and plant to the employee; that employee is the one expected as
            // the waiting employee of a complaint added as InProgress.
            _api.Stored(new MasterComplaintAdministrator { MasterComplaintTypeId = type.Id, MasterPlantId = plant.Id, MasterEmployeeId = administrator, IsActive = true });
            return (type.Id, plant.Id, administrator);
        }

        /// <summary>
        /// The third tuple element is unnamed and unused, so a Matrix result can be passed straight
        /// in. Extra fields are concatenated after the fixed ones, so a repeated name is sent
        /// twice, not replaced.
        /// </summary>
        private static MultipartFormDataContent Form((int Type, int Plant, int) matrix, string status, params (string Name, string Value)[] fields)
        {
            var form = Api.Form(new[] { ("MasterComplaintTypeId", matrix.Type.ToString()), ("MasterPlantId", matrix.Plant.ToString()), ("SeedingComplaintStatusCode", status),
                ("Description", "Gearbox leaks oil"), ("Details[0].UnitSerialNumber", "SN-77") }.Concat(fields).ToArray());
            // Every form carries one file, leak.txt with the text "photo". Edits build their body
            // here too, so each edit adds another attachment.
            AddFile(form, "Files", "leak.txt", "photo");
            return form;
        }

        /// <summary>
        /// An empty route posts to "/api/Complaint/" and "Add_V1" to the versioned action. The call
        /// fails the test unless the status is 200.
        /// </summary>
        private async Task<JsonNode> Add((int, int, int) matrix, string status = "Draft", string route = "", params (string, string)[] fields)
        {
            var answer = await _admin.PostAsync("/api/Complaint/" + route, Form(matrix, status, fields));
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return (await Json(answer))["data"];
        }

        /// <summary>
        /// Unlike Add, Get asserts no status; it just reads "data" from the JSON body.
        /// </summary>
        private async Task<JsonNode> Get(int id) => (await Json(await _admin.GetAsync($"/api/Complaint/{id}")))["data"];

        [Theory]
        [InlineData("")]
        [InlineData("Add_V1")]
        public async Task ComplaintsAreAddedUnderTheNextNumberWithTheirFiles(string route)
        {
            // The route is part of the name, so the two theory cases build separate matrices and
            // number their complaints separately.
            var matrix = await Matrix("Noise" + route);
            var first = await Add(matrix, route: route);
            var second = await Add(matrix, route: route);
            // Document numbers come back as strings holding integers, and two adds in a row must
            // be consecutive, e.g. "41" then "42".
            Assert.Equal(int.Parse((string)first["documentNo"]) + 1, int.Parse((string)second["documentNo"]));
            // The file lands under wwwroot relative to the test's working directory, in a folder
            // named after the document number. The stored filePath is the web path without
            // "wwwroot".
            Assert.Equal("photo", File.ReadAllText($"wwwroot/Files/Complaint/{second["documentNo"]}/leak.txt"));
            var complaint = await Get((int)second["id"]);
            Assert.Equal("Draft", (string)complaint["complaintStatusValue"]);
            Assert.Equal("SN-77", (string)complaint["details"][0]["unitSerialNumber"]);
            Assert.Equal($"/Files/Complaint/{second["documentNo"]}/leak.txt", (string)complaint["attachments"][0]["filePath"]);
        }

        [Theory]
        [InlineData("Draft", null)]
        [InlineData("InProgress", "ComplaintCreate")]
        [InlineData("Redirect", "ComplaintSent")]
        public async Task AddMailsByTheComplaintStatus(string status, string template)
        {
            // Draft sends no mail. InProgress must send the ComplaintCreate template to the matrix
            // administrator. Redirect must send ComplaintSent to the level A employee.
            var matrix = await Matrix("Crack" + status);
            var (levelA, _) = await _api.AddEmployee("Level A " + status, "levela" + status + "@localhost");
            // The mail template codes and the redirected status code travel in the form itself, so
            // the expected subjects come from these values.
            var answer = await Json(await _admin.PostAsync("/api/Complaint", Form(matrix, status, ("LeadTime", "6"), ("ProductionLoss", "2"),
                ("MailRequestAcceptCode", "ComplaintCreate"), ("MailRequestRedirectCode", "ComplaintSent"), ("SeedingComplaintRedirectedStatusCode", "Redirect"),
                ("LevelAAdministratorEmployeeId", levelA.ToString()))));
            string number = (string)answer["data"]["documentNo"];
            var complaint = await Get((int)answer["data"]["id"]);
            if (template == null)
            {
                Assert.Equal("Complaint saved as draft.", (string)answer["message"]);
                Assert.Null(complaint["waitingEmployeeId"]);
                return;
            }
            // For "Redirect" the recipient is levelaRedirect@localhost; for "InProgress" it is
            // CrackInProgress@localhost, the address Matrix gave the administrator.
            string to = status == "Redirect" ? "levela" + status + "@localhost" : "Crack" + status + "@localhost";
            // The trailing "\n" pins the whole number, so number 12 does not also match a mail for
            // 120.
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: {template} {number}\n") && x.Contains("To: " + to));
            Assert.Equal(status == "Redirect" ? levelA : matrix.Administrator, (int)complaint["waitingEmployeeId"]);
        }

        [Fact]
        public async Task AComplaintInProgressWithoutLeadTimeIsRefusedForTheMatrix()
        {
            // The form has a matrix but no LeadTime or ProductionLoss, and the server must answer
            // 400 with the matrix-setup message.
            var answer = await _admin.PostAsync("/api/Complaint", Form(await Matrix("Rust"), "InProgress"));
            Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
            Assert.Contains("approval matrix setup is not complete", (string)(await Json(answer))["message"]);
        }

        [Fact]
        public async Task ComplaintsAreListedLockedEditedToggledAndDeleted()
        {
            var matrix = await Matrix("Vibration");
            var added = await Add(matrix);
            int id = (int)added["id"];
            // Both list endpoints must include the new id; the paged one wraps rows in "items".
            Assert.Contains((await Json(await _admin.GetAsync("/api/Complaint/getalls")))["data"].AsArray(), x => (int)x["id"] == id);
            Assert.Contains((await Json(await _admin.GetAsync("/api/Complaint/GetAllByPagination?PageNumber=1&PageSize=50")))["data"]["items"].AsArray(), x => (int)x["id"] == id);
            var filter = Body(new { documentNo = (string)added["documentNo"] });
            // Filtering by the document number must match exactly this complaint, so Single fails
            // on zero or several.
            Assert.Equal(id, (int)(await Json(await _admin.PostAsync("/api/Complaint/GetByFilter", filter)))["data"].AsArray().Single()["id"]);
            Assert.Equal(1, (int)(await Json(await _admin.PostAsync("/api/Complaint/GetByFilterPagination?PageNumber=1&PageSize=5", filter)))["data"]["totalCount"]);

            // Opening with editable=true must set editingBy to 1. cancelEditing must clear it
            // again, as the next Get checks.
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync($"/api/Complaint/{id}?editable=true")))["data"]["editingBy"]);
            await _admin.GetAsync($"/api/Complaint/cancelEditing/{id}");
            Assert.Null((await Get(id))["editingBy"]);

            // Both edit routes run in turn. Each writes a different SalesOrderNo, so the second
            // check proves the second edit took effect.
            foreach (string route in new[] { "", "Edit_V1" })
            {
                var edit = Form(matrix, "Draft", ("Id", id.ToString()));
                edit.Add(new StringContent("Seal worn " + route), "SalesOrderNo");
                Assert.Equal(HttpStatusCode.OK, (await _admin.PutAsync("/api/Complaint/" + route, edit)).StatusCode);
                Assert.Equal("Seal worn " + route, (string)(await Get(id))["salesOrderNo"]);
            }
            var attachments = (await Json(await _admin.GetAsync($"/api/Complaint/GetAttachment/{id}")))["data"].AsArray();
            // Three attachments: one from the add and one from each of the two edits, since every
            // Form carries leak.txt.
            Assert.Equal(3, attachments.Count);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/Complaint/DeleteAttachment/{attachments[0]["id"]}")).StatusCode);
            // Deleting the same attachment id a second time must give 204 instead of 200.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.DeleteAsync($"/api/Complaint/DeleteAttachment/{attachments[0]["id"]}")).StatusCode);

            var (chief, chiefClient) = await _api.AddEmployee("Vibration chief", "vibrationchief@localhost", "vibrationchief");
            var (levelA, _) = await _api.AddEmployee("Vibration level A", "vibrationlevela@localhost");
            var redirect = new[] { ("Id", id.ToString()), ("AdministratorId", chief.ToString()), ("LevelAAdministratorEmployeeId", levelA.ToString()) };
            // The same redirect body is refused with this message when the admin client sends it.
            // It is accepted when the employee named as AdministratorId (chief) sends it.
            Assert.Equal("Only Administrator can redirect the complaint.", (string)(await Json(await _admin.PutAsync("/api/Complaint/Edit_V1", Form(matrix, "Redirect", redirect))))["message"]);
            Assert.Equal(HttpStatusCode.OK, (await chiefClient.PutAsync("/api/Complaint/", Form(matrix, "Redirect", redirect))).StatusCode);
            // After the redirect, the complaint waits on the level A employee.
            Assert.Equal(levelA, (int)(await Get(id))["waitingEmployeeId"]);

            // Delete is refused with 400 while the complaint is active. The PUT to "{id},false"
            // deactivates it, after which delete gives 200 and a later Get gives 204.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/Complaint/{id}")).StatusCode);
            await _admin.PutAsync($"/api/Complaint/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/Complaint/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"/api/Complaint/{id}")).StatusCode);
        }

        [Fact]
        public async Task ASentComplaintMailsItsAdministratorWithItsPdfAndIsAcceptedThenRedirected()
        {
            var matrix = await Matrix("Overheat");
            var (levelA, _) = await _api.AddEmployee("Overheat level A", "overheat-a@localhost");
            // The level A employee is stored with the draft, so the later Redirect event has a
            // target without naming one.
            int id = (int)(await Add(matrix, fields: new[] { ("LevelAAdministratorEmployeeId", levelA.ToString()) }))["id"];
            string number = (string)(await Get(id))["documentNo"];

            // The route segments carry the event (CREATE) and the remarks text. The remarks come
            // back later as history[0].remarks.
            var sent = await _admin.PostAsync($"/api/Complaint/Approval/CREATE/please check/{id}", null);
            Assert.Equal("Complaint is verified successfully", (string)(await Json(sent))["message"]);
            // Single requires exactly one ComplaintCreate mail for this number, and it must carry
            // a PDF part.
            string mail = _mail.Mails.Single(x => x.Contains($"Subject: ComplaintCreate {number}\n"));
            Assert.Contains("To: Overheat@localhost", mail);
            Assert.Contains("Content-Type: application/pdf", mail);
            // The folder is named after the document number; taking the most recently written file
            // makes any older PDFs there irrelevant.
            string pdf = Directory.GetFiles($"wwwroot/Files/ComplaintPDF/{number}").OrderBy(File.GetLastWriteTime).Last();
            // The first four bytes "%PDF" are the PDF file signature.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));

            // The Approved event with remarks "fine" must set the approval status to Approved and
            // the accepted status to Accepted.
            Assert.Equal(HttpStatusCode.OK, (await _admin.PutAsync($"/api/Complaint/ChangeApprovalStatus/{id}?SeedingApprovalEventValue=Approved&remarks=fine", null)).StatusCode);
            var complaint = await Get(id);
            Assert.Equal(("Approved", "Accepted"), ((string)complaint["seedingApprovalStatusValue"], (string)complaint["complaintAcceptedStatusValue"]));

            await _admin.PostAsync($"/api/Complaint/Approval/Redirect/to level A/{id}", null);
            complaint = await Get(id);
            Assert.Equal((levelA, "Redirected"), ((int)complaint["waitingEmployeeId"], (string)complaint["complaintStatusValue"]));
            // CLOSE needs no remarks segment. The history must then list the four events in the
            // order they were sent.
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsync($"/api/Complaint/Approval/CLOSE/{id}", null)).StatusCode);
            complaint = await Get(id);
            Assert.Equal("Closed", (string)complaint["complaintStatusValue"]);
            var history = complaint["approvalHistory"].AsArray();
            Assert.Equal(new[] { "CREATE", "Approval", "Redirect", "CLOSE" }, history.Select(x => (string)x["seedingApprovalEventValue"]));
            // The CREATE entry names the matrix administrator as toEmployee; the Approval entry
            // holds the query's remarks.
            Assert.Equal(("Overheat admin", "please check", "fine"), ((string)history[0]["toEmployee"], (string)history[0]["remarks"], (string)history[1]["remarks"]));
        }

        [Fact]
        public async Task ARejectedComplaintIsNotAccepted()
        {
            // The complaint is added as InProgress through Add_V1, so Rejection applies to one
            // already waiting on its administrator.
            int id = (int)(await Add(await Matrix("Smoke"), "InProgress", "Add_V1"))["id"];
            await _admin.PutAsync($"/api/Complaint/ChangeApprovalStatus/{id}?SeedingApprovalEventValue=Rejection&remarks=not ours", null);
            var complaint = await Get(id);
            Assert.Equal(("Rejected", "Not Accepted", "not ours"), ((string)complaint["seedingApprovalStatusValue"], (string)complaint["complaintAcceptedStatusValue"],
                (string)complaint["approvalHistory"][0]["remarks"]));
        }
    }
}
