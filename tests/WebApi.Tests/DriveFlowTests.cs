/*
 * Tests for drive flows: creating them, listing and locking, editing, converting documents from
 * other modules, assigning work, approving, and mailing reminders and pending flows. xUnit builds
 * a new instance for each test, so the creator client, the desk employee, and the branch and
 * sub-department ids are static. The constructor seeds them and their mappings once, while
 * _creator is still null. NewFlow builds the multipart body with a drawing file, and Create posts
 * it as the creator and then looks the flow up by subject through the admin client. Subjects must
 * therefore be unique across the whole run. Mails are read from the sink on port 2617.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Drive flows: add (two ways) with a file, lists, lock, edit, conversions from the other modules with their PDF,
    /// work assignment, approval, reminders and pending mails. The creator is mapped to drive flow; new flows wait for
    /// the desk, the default employee mapped to the branch's sub-department. Mails go to a sink on 127.0.0.1:2617.
    /// </summary>
    [Collection("api")]
    public class DriveFlowTests
    {
        /// <summary>
        /// These fields are static so the seeded creator, desk, branch and sub-department survive
        /// from one test instance to the next.
        /// </summary>
        private static HttpClient _creator;
        private static int _creatorId, _desk, _branch, _subDepartment;
        private readonly Api _api;
        private readonly MailSink _mail;

        public DriveFlowTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2617);
            // Seeding runs only in the first instance. Constructors cannot await, hence the
            // .Result calls.
            if (_creator == null)
            {
                (_creatorId, _creator) = _mail.Employee("flow-creator").Result;
                _desk = _mail.Employee("flow-desk").Result.Id;
                var branch = _api.Stored(new MasterBranch { Name = "Flow town", MasterRegion = new MasterRegion { Name = "Flow region" }, IsActive = true });
                var sub = _api.Stored(new MasterSubDepartment { Name = "Drives", MasterDepartment = new MasterDepartment { Name = "Service" }, IsActive = true });
                (_branch, _subDepartment) = (branch.Id, sub.Id);
                // The creator's mapping lets it create flows; an employee with no mapping is
                // refused, as AnUnmappedCreatorIsRefused shows.
                _api.Stored(new MappingDriveFlowEmployee { MasterBranchId = _branch, MasterSubDepartmentId = _subDepartment, MasterEmployeeId = _creatorId, IsActive = true });
                // The desk is the default of the same branch and sub-department, so new flows wait
                // on it and their FlowCreate mail goes to flow-desk@localhost.
                _api.Stored(new MappingDriveFlowEmployee { MasterBranchId = _branch, MasterSubDepartmentId = _subDepartment, MasterEmployeeId = _desk, IsDefault = true, IsActive = true });
                // The default status; the edit test expects an edit that sets the default status
                // to be refused.
                _api.Stored(new MasterStatus { Name = "Draft", IsDefault = true, IsActive = true });
            }
        }

        /// <summary>A flow's form with a file; the fields given replace the usual ones.</summary>
        private MultipartFormDataContent NewFlow(string subject, params (string Name, string)[] more)
        {
            // The order number comes from the subject's length: "Gearbox noise at plant" has 22
            // characters, so it becomes "SO-22".
            var usual = new[] { ("Subject", subject), ("OrderNoList[0]", "SO-" + subject.Length), ("IsEmailToFlow", "true"), ("MasterBranchId", _branch.ToString()),
                ("MasterSubDepartmentId", _subDepartment.ToString()), ("DriveFlowAttachmentList[0].SystemName", "Drawing") };
            // The given fields come first, followed by each usual field whose name was not given,
            // so a given name replaces the usual one. The drawing file is always attached at index
            // 0.
            var form = Form(more.Concat(usual.Where(x => more.All(m => m.Name != x.Item1))).ToArray());
            AddFile(form, "DriveFlowAttachmentList[0].Attachment", "drawing.txt", "motor drawing");
            return form;
        }

        /// <summary>Adds a flow through create-drive-flow-header; its id and number come back.</summary>
        private async Task<(int Id, string No)> Create(string subject, params (string, string)[] more)
        {
            // The flow is created as the creator and then found by subject through the admin
            // client; Single fails if another flow shares the subject.
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsync("/api/DriveFlow/create-drive-flow-header", NewFlow(subject, more))).StatusCode);
            var flow = (await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { subject }))).AsArray().Single();
            return ((int)flow["id"], (string)flow["documentNo"]);
        }

        [Fact]
        public async Task AFlowIsAddedWithItsFileAndNumberAndMailedBothWays()
        {
            var (id, no) = await Create("Gearbox noise at plant");
            // Creating a flow mails FlowCreate with its number to the desk, and its file is stored
            // under the flow's number.
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowCreate {no}\n") && x.Contains("To: flow-desk@localhost"));
            Assert.Equal("motor drawing", File.ReadAllText($"wwwroot/Files/DriveFlow/{no}/drawing.txt"));

            // The second create path, POST /api/DriveFlow, is expected to take the very next
            // number, e.g. "105" then "106". The double space is part of the expected message.
            var answer = await Json(await _creator.PostAsync("/api/DriveFlow", NewFlow("Motor overheats")));
            string next = (int.Parse(no) + 1).ToString();
            Assert.Equal($"New  {next} Added Successfully", (string)answer["message"]);
            int addedId = (int)(await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { documentNo = next }))).AsArray().Single()["id"];
            var added = await Data(_api.Admin.GetAsync($"/api/DriveFlow/{addedId}"));
            // A flow added through this path shows the Finance Fulfilment (Admin) assignment text,
            // and its file is under its own number.
            Assert.Equal(("Finance Fulfilment (Admin)", $"/Files/DriveFlow/{next}/drawing.txt"), ((string)added["currentAssignedToText"], (string)added["attachments"][0]["filePath"]));
            // A third flow names the second flow's stored file as attachment 1 under the name
            // back.txt. The file's content must appear in the third flow's folder, and the
            // FlowCreate mail must name back.txt.
            var (_, back) = await Create("Drawing sent back", ("DriveFlowAttachmentList[1].FilePath", (string)added["attachments"][0]["filePath"]), ("DriveFlowAttachmentList[1].FileName", "back.txt"));
            Assert.Equal("motor drawing", File.ReadAllText($"wwwroot/Files/DriveFlow/{back}/back.txt"));
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowCreate {back}\n") && x.Contains("back.txt"));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: Drive Flow Finance Fulfilment") && x.Contains("To: flow-creator@localhost"));
            // The database is checked directly: the notification's reference is "DVR" + the
            // number, and its user notification targets the creator.
            using var scope = _api.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            var notification = context.Notifications.Single(x => x.ReferenceNumber == "DVR" + next);
            Assert.Equal(("Drive Flow", _creatorId), (notification.SubModule, context.UserNotifications.Single(x => x.NotificationId == notification.Id).MasterEmployeeId));
        }

        [Fact]
        public async Task EachOrderNumberMakesAFlowMailedWithTheFile()
        {
            // Two order numbers in one create must give two flows with the same subject, each
            // mailed with drawing.txt.
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsync("/api/DriveFlow/create-drive-flow-header", NewFlow("Two orders", ("OrderNoList[0]", "SO-1"), ("OrderNoList[1]", "SO-2")))).StatusCode);
            var flows = (await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { subject = "Two orders" }))).AsArray();
            Assert.Equal(2, flows.Count);
            Assert.All(flows, f => Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowCreate {f["documentNo"]}\n") && x.Contains("drawing.txt")));
        }

        [Fact]
        public async Task AnActiveFlowIsDeleted()
        {
            var (id, _) = await Create("Active flow deleted");
            // An active flow can be deleted directly, with no deactivation first.
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/DriveFlow/{id}")).StatusCode);
            Assert.Empty((await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { subject = "Active flow deleted" }))).AsArray());
        }

        [Fact]
        public async Task AnUnmappedCreatorIsRefused()
        {
            var (_, client) = await _mail.Employee("flow-unmapped");
            var answer = await Json(await client.PostAsync("/api/DriveFlow/create-drive-flow-header", NewFlow("Unmapped flow")));
            // The refusal's status and message are read from the JSON body, and no flow may be
            // stored.
            Assert.Equal((400, "You are not mapped with drive flow.Please add mapping before create flow"), ((int)answer["status"], (string)answer["message"]));
            Assert.Empty((await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { subject = "Unmapped flow" }))).AsArray());
        }

        [Fact]
        public async Task AFlowIsListedLockedEditedToggledAndDeleted()
        {
            var (id, no) = await Create("Coupling worn out");
            Assert.Contains((await Data(_api.Admin.GetAsync("/api/DriveFlow/getalls"))).AsArray(), x => (int)x["id"] == id);
            // IsInbox=false lists, as the creator, flows it created rather than ones waiting on
            // it.
            Assert.Contains((await Data(_creator.GetAsync("/api/DriveFlow/GetAllByPagination?PageNumber=1&PageSize=100&IsInbox=false")))["items"].AsArray(), x => (int)x["id"] == id);
            // The lower-case "coupling" matches the stored subject. The row shows the desk as the
            // waiting user and the branch name.
            var page = await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilterPagination?PageNumber=1&PageSize=10", new { subject = "coupling" }));
            Assert.Equal(("Emp flow-desk", "Flow town"), ((string)page["items"][0]["waitingUserName"], (string)page["items"][0]["masterBranchName"]));
            Assert.Equal("Emp flow-desk", (string)(await Data(_api.Admin.GetAsync($"/api/DriveFlow/GetEmployee/{_branch}/{_subDepartment}"))).AsArray().Single(x => (bool)x["isDefault"])["masterEmployeeName"]);

            // Opening with editable=true sets editingBy; cancelEditing must clear it before the
            // admin's read.
            Assert.NotNull((await Data(_creator.GetAsync($"/api/DriveFlow/{id}?editable=true")))["editingBy"]);
            await _creator.GetAsync($"/api/DriveFlow/cancelEditing/{id}");
            Assert.Null((await Data(_api.Admin.GetAsync($"/api/DriveFlow/{id}")))["editingBy"]);

            int status = _api.Stored(new MasterStatus { Name = "Open", IsActive = true }).Id;
            // Index 4 holds MasterStatusId and is swapped for the default status further down.
            // ToUserId transfers the flow to the creator.
            var edit = new[] { ("Id", id.ToString()), ("DocumentNo", no), ("Subject", "Coupling worn out, replaced"), ("OrderNoList[0]", "SO-77"), ("MasterStatusId", status.ToString()),
                ("ToUserId", _creatorId.ToString()), ("IsEmailToFlow", "true") };
            // The admin locks the record, so the creator's plain edit gets the "already editing"
            // message. The same edit with IsForceEdit true succeeds.
            await _api.Admin.GetAsync($"/api/DriveFlow/{id}?editable=true");
            Assert.Equal("Sorry, You cannot perform action as already other user is editing the same record", (string)(await Json(await _creator.PutAsync("/api/DriveFlow/edit", Form(edit))))["message"]);
            var answer = await Json(await _creator.PutAsync("/api/DriveFlow/edit", Form(edit.Append(("IsForceEdit", "true")).ToArray())));
            Assert.Equal("Record successfully edited", (string)answer["message"]);
            // Transferring to ToUserId mails FlowTransfer to the creator.
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowTransfer {no}\n") && x.Contains("To: flow-creator@localhost"));
            var edited = await Data(_api.Admin.GetAsync($"/api/DriveFlow/{id}"));
            Assert.Equal(("Coupling worn out, replaced", "SO-77", "Open"), ((string)edited["subject"], (string)edited["orderNumber"], (string)edited["masterStatusName"]));
            int draft = 0;
            // The first status marked default is read straight from the database. An edit setting
            // it is expected to be refused with 400.
            _api.Db(context => draft = context.Set<MasterStatus>().First(x => x.IsDefault).Id);
            edit[4] = ("MasterStatusId", draft.ToString());
            Assert.Equal(HttpStatusCode.BadRequest, (await _creator.PutAsync("/api/DriveFlow/edit", Form(edit))).StatusCode);

            // Form, unlike NewFlow, adds no file, so the only attachment is the one from Create.
            var attachment = (await Data(_api.Admin.GetAsync($"/api/DriveFlow/GetAttachment/{id}"))).AsArray().Single();
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/DriveFlow/DeleteAttachment/{attachment["id"]}")).StatusCode);
            Assert.Empty((await Data(_api.Admin.GetAsync($"/api/DriveFlow/GetAttachment/{id}"))).AsArray());

            // "{id},false" deactivates the flow. It then reads isActive false, deletes with 200
            // and reads as 204.
            await _api.Admin.PutAsync($"/api/DriveFlow/{id},false", null);
            Assert.False((bool)(await Data(_api.Admin.GetAsync($"/api/DriveFlow/{id}")))["isActive"]);
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.DeleteAsync($"/api/DriveFlow/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Admin.GetAsync($"/api/DriveFlow/{id}")).StatusCode);
        }

        [Theory]
        [InlineData("Complaint", "getByComplaintId")]
        [InlineData("FOC", "getByFocId")]
        [InlineData("Disassembly", "getByDisassemblyId")]
        [InlineData("Amendment", "AmendmentToFlowConversionGetById")]
        [InlineData("COPS", "getByCopsId")]
        [InlineData("COPS", "CopsByOrderNumber")]
        public async Task ADocumentIsMappedForAFlowWithItsPdfAndMarkedWhenConverted(string module, string route)
        {
            int id = 0;
            // Each case gets its own number from the module's first letter and the route's length:
            // Complaint with "getByComplaintId" gives "C-16", and the two COPS routes give "C-11"
            // and "C-17".
            string no = module[0] + "-" + route.Length;
            _api.Db(context =>
            {
                var customer = new MasterCustomer { Name = "Flow Mills", IsActive = true };
                // The backup type is saved first so its Id exists when the Amendment document
                // refers to it.
                var backup = context.Add(new MasterBackupType { Type = "Backup", ShortName = "BK" }).Entity;
                context.SaveChanges();
                object document = module switch
                {
                    "Complaint" => new Complaint { DocumentNo = no, MasterComplaintType = new MasterComplaintType { Type = "Noise" }, Description = "Gear noise", IsActive = true },
                    "FOC" => new FOCHeader { DocumentNo = no, MasterCustomer = customer, MasterFOCReason = new MasterFOCReason { Name = "Warranty" }, Remarks = "Gear units", IsActive = true,
                        Attachments = new List<FOCAttachment> { new FOCAttachment { FileName = "po.txt", FilePath = "po.txt" } } },
                    "Disassembly" => new DisassemblyHeader { DocumentNo = no, MasterCustomer = customer, OANo = "OA-1", IsActive = true },
                    "Amendment" => new AmendmentHeader { DocumentNo = no, OANo = "OA-2", Remarks = "Change of ratio", MasterBackupTypeId = backup.Id,
                        Details = new List<AmendmentDetail> { new AmendmentDetail { MasterAmendmentType = new MasterAmendmentType { Type = "Ratio", ShortName = "RT" } } }, IsActive = true,
                        Attachments = new List<AmendmentAttachment> { new AmendmentAttachment { FileName = "po.txt", FilePath = "po.txt" } } },
                    _ => new COPSHeader { DocumentNo = no, Subject = "Order by mail", OrderNumbers = new List<COPSOrderNumber> { new COPSOrderNumber { OrderNumber = "SO-9" } }, IsActive = true,
                        Attachments = new List<COPSAttachment> { new COPSAttachment { FileName = "po.txt", FilePath = "po.txt" } } }
                };
                context.Add(document);
                context.SaveChanges();
                // The document is typed as object, so its Id is read through the change tracker.
                id = (int)context.Entry(document).Property("Id").CurrentValue;
            });

            // The order-number lookup posts the id together with "SO-9"; every other route is a
            // GET with the id.
            var data = route == "CopsByOrderNumber"
                ? await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/CopsByOrderNumber", new { id, orderNumber = "SO-9" }))
                : await Data(_api.Admin.GetAsync($"/api/DriveFlow/{route}/{id}"));
            Assert.Equal((id, no), ((int)data["convertedId"], (string)data["documentNo"]));
            // COPS returns its order numbers and no attachments. The other modules return their
            // own files, followed last by a generated document.
            if (module == "COPS")
            {
                Assert.Equal("SO-9", (string)data["orderNoList"].AsArray().Single());
                Assert.Empty(data["attachments"].AsArray());
            }
            else
            {
                var files = data["attachments"].AsArray().Select(x => (string)x["filePath"]).ToList();
                // Only FOC and Amendment have a stored po.txt, which comes back as "/Files/po.txt"
                // before the generated file.
                Assert.Equal(module is "FOC" or "Amendment" ? "/Files/po.txt" : null, files.SkipLast(1).SingleOrDefault());
                string file = files.Last();
                Assert.StartsWith($"/Files/FlowConversion/{module}/{no}/", file);
                // The generated file is stored under FlowConversion, module and number. A
                // Complaint's file starts with "<header" text, while the other modules' files
                // start with the PDF signature.
                Assert.StartsWith(module == "Complaint" ? "<header" : "%PDF", File.ReadAllText("wwwroot" + file));
            }

            // Creating a flow with ModuleName and ConvertedId must mark the source document. Each
            // module marks it in its own field, and Complaint is not checked.
            await Create($"Flow from {module} {route}", ("ModuleName", module), ("ConvertedId", id.ToString()), ("OrderNoList[0]", "SO-9"), ("ToUserId", _desk.ToString()));
            using var scope = _api.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            Assert.True(module switch
            {
                "Complaint" => true,
                "FOC" => context.Set<FOCHeader>().Find(id).IsConvertedToFlow,
                "Disassembly" => context.Set<DisassemblyHeader>().Find(id).IsConvertedToFlow,
                "Amendment" => context.Set<AmendmentHeader>().Find(id).FlowOrderNumber == "SO-9",
                _ => context.Set<COPSOrderNumber>().Single(x => x.COPSHeaderId == id).IsFlowAssigned == true
            });
        }

        [Fact]
        public async Task WorkIsAssignedAndMailedAndAFlowApproved()
        {
            var (other, _) = await _mail.Employee("flow-other");
            int cops = _api.Stored(new COPSHeader { DocumentNo = "C-77", Subject = "Order for the desk", OrderNumbers = new List<COPSOrderNumber> { new COPSOrderNumber { OrderNumber = "SO-77" } }, IsActive = true }).Id;
            // WorkAssign on a COPS id creates a flow waiting on the chosen employee; the body's
            // status is 201.
            var answer = await Json(await _creator.PostAsJsonAsync("/api/DriveFlow/WorkAssign", new { conversionId = cops, masterEmployeeId = other, remarks = "Yours" }));
            Assert.Equal(201, (int)answer["status"]);
            var flow = (await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetByFilter", new { subject = "Order for the desk" }))).AsArray().Single();
            // The flow takes the COPS subject and order number, and its assignment text names the
            // creator.
            Assert.Equal(("Emp flow-other", "SO-77", "Demi Fulfilment (HQ) - Emp flow-creator"), ((string)flow["waitingUserName"], (string)flow["orderNumber"], (string)flow["currentAssignedToText"]));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: Drive Flow Converted for Demi Fulfilment") && x.Contains("To: flow-creator@localhost"));

            var (id, no) = await Create("Bearing to check");
            // WorkAssigned moves existing flows, listed by id, to another employee and mails
            // FlowTransfer to that employee.
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsJsonAsync("/api/DriveFlow/WorkAssigned", new { masterEmployeeId = other, driveFlowHeaderIds = new[] { id }, remarks = "Please check" })).StatusCode);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowTransfer {no}\n") && x.Contains("To: flow-other@localhost"));
            var assigned = await Data(_api.Admin.PostAsJsonAsync("/api/DriveFlow/GetWorkAssign", new { searchString = "flow-other", offsetValue = 10, pageNumber = 1, dateTime = DateTime.Today }));
            // The search is expected to return two rows in this order: the reassigned flow, then a
            // row without a flow id.
            Assert.Equal(new int?[] { id, null }, assigned.AsArray().Select(x => (int?)x["driveFlowHeaderId"]));

            // The Approval event, sent by the creator, reports "Approved successfully" and sets
            // the approval status to Approved.
            var approved = await Json(await _creator.PutAsync($"/api/DriveFlow/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Approval&remarks=Done", null));
            Assert.Equal("Approved successfully", (string)approved["message"]);
            Assert.Equal("Approved", (string)(await Data(_api.Admin.GetAsync($"/api/DriveFlow/{id}")))["seedingApprovalStatusValue"]);
        }

        [Fact]
        public async Task RemindersAndPendingFlowsAreMailed()
        {
            var (id, no) = await Create("Shaft seal leaks");
            var reminder = new { driveFlowHeaderId = id, date = DateTime.Today, timeSlot = "12:00 AM", message = "Seal parts came" };
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsJsonAsync("/api/DriveFlowReminder", reminder)).StatusCode);
            // The identical reminder sent again is refused with 409.
            Assert.Equal(HttpStatusCode.Conflict, (await _creator.PostAsJsonAsync("/api/DriveFlowReminder", reminder)).StatusCode);
            // Sending reminder notifications mails FlowTransfer for this flow to the desk, which
            // it is waiting on.
            Assert.Equal(HttpStatusCode.OK, (await _creator.PutAsync("/api/DriveFlow/reminder/notification-email", null)).StatusCode);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: FlowTransfer {no}\n") && x.Contains("To: flow-desk@localhost"));

            // WaitingFromDate is set five days back so the flow counts as pending for the desk.
            _api.Db(context => context.DriveFlowHeaders.Where(x => x.Id == id).ExecuteUpdate(x => x.SetProperty(f => f.WaitingFromDate, DateTime.Now.AddDays(-5))));
            var pending = await Data(_creator.GetAsync($"/api/DriveFlow/SendPendingApprovalNotification?employeeId={_desk}"));
            Assert.Equal(no, (string)pending.AsArray().Single()["documentNo"]);
            Assert.Contains(_mail.Mails, x => x.Contains($"Subject: PendingFlow {no}\n") && x.Contains("To: flow-desk@localhost"));
            // The mail count is taken before the submit, so the submit must add exactly one more
            // PendingFlow mail.
            int before = _mail.Mails.Count(x => x.Contains($"PendingFlow {no}"));
            Assert.Equal(HttpStatusCode.OK, (await _creator.PostAsJsonAsync("/api/DriveFlow/DriveFlowServicePendingFlowSubmit", new { masterEmployeeId = _desk })).StatusCode);
            Assert.Equal(before + 1, _mail.Mails.Count(x => x.Contains($"PendingFlow {no}")));

            // A separate host with AppSettings:Port set to 1 is expected to fail the same submit
            // with 500 and exactly this body.
            var unmailed = _api.WithWebHostBuilder(web => web.ConfigureAppConfiguration((_, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string> { ["AppSettings:Port"] = "1" }))).CreateClient();
            var failed = await unmailed.PostAsJsonAsync("/api/DriveFlow/DriveFlowServicePendingFlowSubmit", new { masterEmployeeId = _desk });
            Assert.Equal((HttpStatusCode.InternalServerError, "{\"response\":\"Exception\"}"), (failed.StatusCode, await failed.Content.ReadAsStringAsync()));
        }

        [Fact]
        public async Task AReminderIsSentOnceOnly()
        {
            var (id, no) = await Create("Reminder once");
            await _creator.PostAsJsonAsync("/api/DriveFlowReminder", new { driveFlowHeaderId = id, date = DateTime.Today, timeSlot = "12:00 AM", message = "Call the customer" });
            // Read twice in a row: the first read shows isReminderSent false and the second true,
            // and only one FlowReminder mail goes to the creator.
            var first = await Data(_creator.GetAsync("/api/DriveFlow/SendFlowReminderNotification"));
            var second = await Data(_creator.GetAsync("/api/DriveFlow/SendFlowReminderNotification"));
            Assert.False((bool)first.AsArray().Single(x => (string)x["flowNumber"] == no)["isReminderSent"]);
            Assert.True((bool)second.AsArray().Single(x => (string)x["flowNumber"] == no)["isReminderSent"]);
            Assert.Single(_mail.Mails, x => x.Contains($"Subject: FlowReminder {no}\n") && x.Contains("To: flow-creator@localhost"));
        }
    }
}
