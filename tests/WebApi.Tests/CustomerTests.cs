using Microsoft.EntityFrameworkCore;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using ClosedXML.Excel;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Customers: add, list, lock, edit, the Excel load, and their approvals with the mails they send (to the sink
    /// of the mail tests).
    /// </summary>
    [Collection("api")]
    public class CustomerTests
    {
        private readonly Api _api;
        private readonly MailSink _mail;

        public CustomerTests(Api api)
        {
            _api = api;
            // Mails are read from this sink, so every request whose mails a test checks is sent
            // through its Client.
            _mail = api.MailingTo(2606);
        }

        /// <summary>
        /// Single throws if the name is missing or appears twice, so each test gives its customers
        /// names of their own.
        /// </summary>
        private static async Task<JsonNode> Customer(HttpClient client, string name) =>
            (await Json(await client.GetAsync("/api/MasterCustomer/getalls")))["data"].AsArray().Single(x => (string)x["name"] == name);

        /// <summary>Adds a customer through Add, waiting for the approvers given (none: the creator's), as the creator; its id comes back.</summary>
        private async Task<int> AddForApproval(HttpClient creator, string name, int? approver, int? paymentApprover)
        {
            // The code is "C-" plus the name, and the mail subjects carry it, as in "C-Globe
            // Pumps". An empty approver field names no one, and the customer then waits for the
            // creator's approvers from the employee master.
            var form = Form(("CustomerTemp.Name", name), ("CustomerTemp.CustomerCode", "C-" + name), ("CustomerTemp.MasterSalesOfficeId", "3"),
                ("CustomerTemp.WaitingEmployeeId", approver?.ToString() ?? ""), ("CustomerTemp.PaymentTypeWaitingEmployeeId", paymentApprover?.ToString() ?? ""),
                ("CustomerTemp.CustomerContactInformation[0].Name", "Owner of " + name), ("CustomerTemp.CustomerContactInformation[0].Email", "owner@" + name),
                ("CustomerTemp.CustomerContactInformation[0].Mobile", "98450"), ("RegisteredOfficeAddress", "Plot 4"), ("CreditBureauJson", "{\"score\":700}"),
                ("createdByEmail", "creator@localhost"), ("AttachmentId", "3"), ("CustomerAttachment[0].FileName", "kyc.txt"));
            AddFile(form, "AttachmentFile", "kyc.txt", "know your customer");
            // This is sent through the sink so that the creation mail to the approver is recorded.
            Assert.Equal(HttpStatusCode.OK, (await _mail.Client(creator).PostAsync("/api/MasterCustomer", form)).StatusCode);
            // The id is read back from the admin's full list, not from the Add response.
            return (int)(await Customer(_api.Admin, name))["customerId"];
        }

        /// <summary>
        /// A null next names no following employee, which closes a step in the way the payment
        /// approval below is closed.
        /// </summary>
        private Task<HttpResponseMessage> Approve(HttpClient client, int id, string type, string done, string remarks, int? next = null) =>
            _mail.Client(client).PostAsJsonAsync("/api/MasterCustomer/UpdateApprovalStatus", new
            {
                masterCustomerId = id, customerName = "x", customerAprovalTypeValue = type, seedingApprovalEventValue = done, remarks, nextEmployeeId = next
            });

        /// <summary>UpdateCustomer's form of a customer's change that names the customer alone.</summary>
        private static MultipartFormDataContent Update(int id, string name) =>
            new() { { new StringContent(JsonSerializer.Serialize(new { id, companyName = name, masterSalesOfficeId = 3 })), "MasterCustomer" } };

        [Fact]
        public async Task CustomersAreAddedListedLockedAndEdited()
        {
            var client = _api.Admin;
            var form = Form(("Name", "Acme Gears"), ("MasterSalesOfficeId", "907"), ("BillingAddress", "1 Mill Road"), ("ShippingAddress", "2 Dock Road"),
                ("CustomerContactInformation[0].Name", "Asha"), ("CustomerContactInformation[0].Email", "asha@acme"), ("CustomerContactInformation[0].Mobile", "9000"),
                ("CustomerAttachmentList[0].SystemName", "KYC"));
            AddFile(form, "CustomerAttachmentList[0].Attachment", "acme-kyc.pdf", "%PDF kyc");
            // The create form carries a contact, an attachment and its file.
            Assert.Equal("Record successfully created", (string)(await Json(await client.PostAsync("/api/MasterCustomer/Create", form)))["message"]);
            // The same name and sales office again is a Conflict, even without contacts or
            // attachments.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsync("/api/MasterCustomer/Create", Form(("Name", "Acme Gears"), ("MasterSalesOfficeId", "907"),
                ("BillingAddress", "1 Mill Road"), ("ShippingAddress", "2 Dock Road"), ("IsActive", "true")))).StatusCode);

            var acme = await Customer(client, "Acme Gears");
            int id = (int)acme["customerId"];
            string kyc = (string)acme["attachments"][0]["filePath"];
            // The stored name is 32 hex digits, an underscore and the uploaded name, so two
            // uploads of one file name land in different files.
            Assert.Matches("^/Files/Customer/[0-9a-f]{32}_acme-kyc.pdf$", kyc);
            Assert.Equal("acme-kyc.pdf", (string)(await Json(await client.GetAsync($"/api/MasterCustomer/GetAttachment/{id}")))["data"][0]["fileName"]);
            Assert.Contains((await Json(await client.GetAsync("/api/MasterCustomer/GetAllByPagination?PageNumber=1&PageSize=50")))["data"]["items"].AsArray(), x => (int)x["customerId"] == id);
            // The lower-case, partial name "acme gear" finds "Acme Gears", so the filter ignores
            // case and matches part of the name.
            var page = (await Json(await client.PostAsJsonAsync("/api/MasterCustomer/GetByFilterPagination?PageNumber=1&PageSize=10", new { name = "acme gear" })))["data"];
            Assert.Equal(id, (int)page["items"].AsArray().Single()["customerId"]);
            Assert.Equal("Acme Gears", (string)(await Json(await client.GetAsync("/api/MasterCustomer/GetBySalesOfficeId?salesOfficeId=907")))["data"].AsArray().Single()["name"]);
            Assert.Contains((await Json(await client.GetAsync("/api/MasterCustomer/GetDataForDDSelection")))["data"].AsArray(), x => (int)x["id"] == id);

            // Reading with editable=true locks the record for the caller; 1 is the admin's id
            // here.
            Assert.Equal(1, (int)(await Json(await client.GetAsync($"/api/MasterCustomer/{id}?editable=true")))["data"]["editingBy"]);
            // The contact without an Id is added, and the one carrying the existing Id is kept.
            var edit = Form(("Id", id.ToString()), ("Name", "Acme Gear Works"), ("MasterSalesOfficeId", "907"), ("BillingAddress", "1 Mill Road"), ("ShippingAddress", "2 Dock Road"),
                ("CustomerContactInformation[0].Name", "Ravi"), ("CustomerContactInformation[0].Email", "ravi@acme"), ("CustomerContactInformation[0].Mobile", "9001"),
                ("CustomerContactInformation[1].Id", acme["customerContactInformation"][0]["id"].ToString()), ("CustomerContactInformation[1].Name", "Asha"),
                ("CustomerContactInformation[1].Email", "asha@acme"), ("CustomerContactInformation[1].Mobile", "9000"));
            Assert.Equal("Record successfully edited", (string)(await Json(await client.PutAsync("/api/MasterCustomer/EditMasterCustomer", edit)))["message"]);
            // The record is locked again and then cancelled, so the null below comes from
            // cancelEditing.
            await client.GetAsync($"/api/MasterCustomer/{id}?editable=true");
            await client.GetAsync($"/api/MasterCustomer/cancelEditing/{id}");
            Assert.Null((await Json(await client.GetAsync($"/api/MasterCustomer/{id}")))["data"]["editingBy"]);

            // UpdateCustomer takes the customer as JSON in the part named "MasterCustomer", with
            // files named by their attachment index.
            var update = new MultipartFormDataContent
            {
                { new StringContent(JsonSerializer.Serialize(new
                {
                    id, companyName = "Acme Gear Works Ltd", masterSalesOfficeId = 907, billingAddress = "1 Mill Road", shippingAddress = "2 Dock Road", billingAmount = "5000",
                    customerContactInformations = new[] { new { name = "Meera", email = "meera@acme", mobile = "9002" } },
                    customerAttachments = new[] { new { systemName = "GST" } }
                })), "MasterCustomer" }
            };
            AddFile(update, "customerAttachments[0].Attachment", "acme-gst.pdf", "%PDF gst");
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("/api/MasterCustomer/UpdateCustomer", update)).StatusCode);
            var updated = (await Json(await client.GetAsync($"/api/MasterCustomer/{id}")))["data"];
            Assert.Equal(("Acme Gear Works Ltd", "5000"), ((string)updated["name"], (string)updated["billingAmount"]));
            // Contacts are added to, not replaced: Asha and Ravi from the edit stay beside Meera.
            // Sorting keeps the check free of the returned order.
            Assert.Equal(new[] { "Asha", "Meera", "Ravi" }, updated["customerContactInformation"].AsArray().Select(x => (string)x["name"]).Order());
            Assert.Contains(updated["attachments"].AsArray(), x => ((string)x["filePath"]).StartsWith("/Files/Customer/") && ((string)x["filePath"]).EndsWith("_acme-gst.pdf"));

            // A second customer uploads a file of the same name with other content.
            var other = Form(("Name", "Other Gears"), ("MasterSalesOfficeId", "907"), ("BillingAddress", "3 Mill Road"), ("ShippingAddress", "4 Dock Road"), ("CustomerAttachmentList[0].SystemName", "KYC"));
            AddFile(other, "CustomerAttachmentList[0].Attachment", "acme-kyc.pdf", "%PDF other");
            Assert.Equal("Record successfully created", (string)(await Json(await client.PostAsync("/api/MasterCustomer/Create", other)))["message"]);
            // The first file still holds its own text, and filePath is relative to wwwroot.
            Assert.Equal("%PDF kyc", File.ReadAllText("wwwroot" + kyc));
        }

        [Fact]
        public async Task CustomersLoadFromASheetAndABadRowComesBackWithItsReason()
        {
            // The term is stored once; one row names it by code and one by its text, and both
            // load. PS99 matches neither.
            _api.Stored(new PeldaTec.Entities.Models.MasterPaymentTerm { Code = "PS30", Term = "Sheet 30 days", IsActive = true });
            // The header is the enum's names in declaration order, and each Row property fills the
            // column of the same name.
            string[] header = Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.CustomerExcelColumns>();
            object Row(string name, string paymentTerm) => new
            {
                OverWrite = "2", SAPNo = "null", Name = name, BillingAddress = "Ring Road", ShippingAddress = "Ring Road", Country = "Sheetland",
                State = "Sheet State", District = "Sheet District", City = "Sheet City", Region = "Sheet Region", Branch = "Sheet Branch", SalesOffice = "Sheet Office",
                OAEmail = "oa@peenya", CustomerType = "Regular", ContactPersonName = "Contact " + name, ContactPersonEmail = name + "@mail",
                ContactPersonMobile = "9100", IndustryType = "Sheet Industry", Application = "Sheet Application", PaymentTerm = paymentTerm, DeliveryTerms = "Sheet delivery",
                TransporterTerms = "Sheet transport", GSTTerms = "Sheet GST", FreightTerms = "Sheet freight"
            };
            var upload = XlsxOf(header, Row("Sheet One", "PS30"), Row("Sheet Two", "Sheet 30 days"), Row("Sheet Bad", "PS99"));

            var answer = (await Json(await _api.Admin.PostAsync("/api/MasterCustomer/BulkAddCustomer", upload)))["data"];
            // The bad row fails alone, and the good rows keep their sheet order.
            Assert.Equal(new[] { "Sheet One", "Sheet Two" }, answer["successList"].AsArray().Select(x => (string)x["name"]));
            // The message is matched exactly, including the space before the comma.
            Assert.Equal("Data not found , PaymentTerm :PS99", (string)answer["failedList"].AsArray().Single()["statusMessage"]);
            var stored = await Customer(_api.Admin, "Sheet Two");
            Assert.Equal("Contact Sheet Two", (string)stored["customerContactInformation"][0]["name"]);
            // Rows naming the same sales office resolve to the same id.
            Assert.Equal(stored["masterSalesOfficeId"].ToString(), (await Customer(_api.Admin, "Sheet One"))["masterSalesOfficeId"].ToString());
        }

        [Fact]
        public async Task ApprovalsGoFromEmployeeToEmployeeWithTheirMailsAndTheFilledForms()
        {
            var (_, creator) = await _api.AddEmployee("Chitra Rao", "chitra@localhost", "cust-creator");
            var (first, firstClient) = await _api.AddEmployee("Arun Pai", "arun@localhost", "cust-first");
            var (second, secondClient) = await _api.AddEmployee("Bina Shah", "bina@localhost", "cust-second");
            var (payment, paymentClient) = await _api.AddEmployee("Prem Das", "prem@localhost", "cust-payment");
            // Only the first and payment approvers are named here; the second is passed on when
            // the first approves.
            int id = await AddForApproval(creator, "Globe Pumps", first, payment);

            // Exactly one creation mail goes out, to the first approver, with the customer's
            // filled workbook attached.
            string created = _mail.Mails.Single(x => x.Contains("Subject: CustomerCreate C-Globe Pumps"));
            Assert.Contains("arun@localhost", created);
            Assert.Contains("Customer_master_format.xlsx", created);
            // The workbook is written per customer id; row 7 and row 25 of column 4 hold the name
            // and the contact's name.
            using (var form = new XLWorkbook($"wwwroot/Files/CustomerMasterExcel/{id}/Customer_master_format.xlsx"))
            {
                Assert.Equal("Globe Pumps", form.Worksheet("SEW CRF").Cell(7, 4).GetString());
                Assert.Equal("Owner of Globe Pumps", form.Worksheet("SEW CRF").Cell(25, 4).GetString());
            }
            Assert.Contains((await Json(await firstClient.GetAsync("/api/MasterCustomer/GetPendingApproval/Customer")))["data"].AsArray(), x => (int)x["customerId"] == id);

            // Approving with a next employee hands the customer on, so waitingEmployeeId becomes
            // the second approver.
            Assert.Equal("Approved and sent on", (string)(await Json(await Approve(firstClient, id, "Customer", "Approval", "Fine", second)))["message"]);
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: CustomerApprove C-Globe Pumps") && x.Contains("To: bina@localhost"));
            Assert.Equal(second, (int)(await Json(await _api.Admin.GetAsync($"/api/MasterCustomer/{id}")))["data"]["waitingEmployeeId"]);

            // The second approver's Approved through ChangeApprovalStatus starts the payment
            // approval and mails the payment approver. That subject has two spaces and no code.
            Assert.Equal(HttpStatusCode.OK, (await _mail.Client(secondClient).PutAsync($"/api/MasterCustomer/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Approved", null)).StatusCode);
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: PaymentCustomerCreate  Globe Pumps") && x.Contains("To: prem@localhost"));
            Assert.Contains((await Json(await paymentClient.GetAsync("/api/MasterCustomer/GetPendingApproval/Payment")))["data"].AsArray(), x => (int)x["customerId"] == id);

            // The payment approval names no next employee, so it ends the chain and mails the
            // creator the credit form.
            Assert.Equal(HttpStatusCode.OK, (await Approve(paymentClient, id, "Payment", "Approval", "Terms agreed")).StatusCode);
            string approved = _mail.Mails.First(x => x.Contains("Subject: PaymentCustomerApprove C-Globe Pumps"));
            Assert.Contains("To: chitra@localhost", approved);
            Assert.Contains("Customer_Credit_Approval_Form.xlsx", approved);
            var customer = (await Json(await _api.Admin.GetAsync($"/api/MasterCustomer/{id}")))["data"];
            Assert.Equal(("Approved", "Approved"), ((string)customer["seedingApprovalStatusValue"], (string)customer["paymentApprovalStatusValue"]));
            // The history lists who acted, in the order they acted.
            Assert.Equal(new[] { "Arun Pai", "Bina Shah", "Prem Das" }, customer["approvalHistory"].AsArray().Select(x => (string)x["fromEmployee"]));
            // A second payment approval after the chain has ended is refused.
            Assert.Equal(HttpStatusCode.BadRequest, (await Approve(paymentClient, id, "Payment", "Approval", "Again")).StatusCode);
        }

        [Fact]
        public async Task ACustomerThatNamesNoApproverWaitsForTheCreatorsApproversOfTheEmployeeMaster()
        {
            var (creatorId, creator) = await _api.AddEmployee("Gita Menon", "gita@localhost", "def-creator");
            var (approver, _) = await _api.AddEmployee("Hari Nair", "hari@localhost");
            var (payment, _) = await _api.AddEmployee("Indu Rao", "indu@localhost");
            // The creator's default approvers are set straight in the database before a customer
            // is added without approvers.
            _api.Db(context => context.MasterEmployees.Where(x => x.Id == creatorId).ExecuteUpdate(x => x
                .SetProperty(e => e.CustomerApprovalUserId, approver).SetProperty(e => e.PaymentTypeApprovalUserId, payment)));

            var customer = (await Json(await _api.Admin.GetAsync($"/api/MasterCustomer/{await AddForApproval(creator, "Tara Pumps", null, null)}")))["data"];

            Assert.Equal((approver, payment, "Waiting"), ((int)customer["waitingEmployeeId"], (int)customer["paymentTypeWaitingEmployeeId"], (string)customer["seedingApprovalStatusValue"]));
        }

        [Fact]
        public async Task EditsKeepTheEmployeesThatTheApprovalsWaitFor()
        {
            var (_, creator) = await _api.AddEmployee("Kavi Rao", "kavi@localhost", "keep-creator");
            var (approver, _) = await _api.AddEmployee("Lata Iyer", "lata@localhost");
            // One employee waits for both approvals.
            int id = await AddForApproval(creator, "Wait Pumps", approver, approver);

            var edit = Form(("Id", id.ToString()), ("Name", "Wait Pumps"), ("MasterSalesOfficeId", "3"), ("IsForceEdit", "true"), ("CustomerContactInformation[0].Name", "Kavi"));
            Assert.Equal(HttpStatusCode.OK, (await _api.Admin.PutAsync("/api/MasterCustomer/EditMasterCustomer", edit)).StatusCode);
            // This update is sent through the sink so that any mail it sends is counted below.
            Assert.Equal(HttpStatusCode.OK, (await _mail.Client(_api.Admin).PutAsync("/api/MasterCustomer/UpdateCustomer", Update(id, "Wait Pumps"))).StatusCode);
            var customer = (await Json(await _api.Admin.GetAsync($"/api/MasterCustomer/{id}")))["data"];
            Assert.Equal((approver, approver), ((int?)customer["waitingEmployeeId"], (int?)customer["paymentTypeWaitingEmployeeId"]));
            // Two creation mails reach the approver: the Add's and one more from the edits, while
            // the waited-for ids stay as set.
            Assert.Equal(2, _mail.Mails.Count(x => x.Contains("To: lata@localhost") && x.Contains("Subject: CustomerCreate")));
        }

        [Fact]
        public async Task TheEmployeeThatApprovedACustomerUpdatesItWithARefreshedToken()
        {
            var (_, creator) = await _api.AddEmployee("Mohan Pai", "mohan@localhost", "upd-creator");
            var (approver, _) = await _api.AddEmployee("Nina Das", "nina@localhost", "upd-approver");
            int id = await AddForApproval(creator, "Bolt Works", approver, null);
            // The third argument of AddEmployee is the user name signed in with here, with the
            // password "pass".
            var signIn = (await Json(await _api.CreateClient().PostAsJsonAsync("/api/Users/authenticate", new { userName = "upd-approver", password = "pass" })))["data"];
            var client = _mail.Client(_api.Admin);
            // The requests below act as the approver, not as the admin.
            client.DefaultRequestHeaders.Authorization = new("Bearer", (string)signIn["accessToken"]);
            Assert.Equal(HttpStatusCode.OK, (await Approve(client, id, "Customer", "Approval", "Fine")).StatusCode);

            // Refresh takes both old tokens; the update then runs on the new access token, so it
            // must still name the approver.
            var tokens = await Json(await client.PostAsJsonAsync("/api/Users/refresh", new { accessToken = (string)signIn["accessToken"], refreshToken = (string)signIn["refreshToken"] }));
            client.DefaultRequestHeaders.Authorization = new("Bearer", (string)tokens["accessToken"]);
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("/api/MasterCustomer/UpdateCustomer", Update(id, "Bolt Works"))).StatusCode);
        }

        [Fact]
        public async Task ARejectionIsKeptInTheHistoryWithItsRemarksAndMailedToTheCreator()
        {
            var (_, creator) = await _api.AddEmployee("Dev Iyer", "dev@localhost", "rej-creator");
            var (approver, approverClient) = await _api.AddEmployee("Esha Kaur", "esha@localhost", "rej-approver");
            var (payment, paymentClient) = await _api.AddEmployee("Farid Ali", "farid@localhost", "rej-payment");
            int id = await AddForApproval(creator, "Star Cranes", approver, payment);

            // A rejection ends the customer approval and mails the creator.
            Assert.Equal("Rejected successfully", (string)(await Json(await Approve(approverClient, id, "Customer", "Rejection", "GST number missing")))["message"]);
            Assert.Contains("To: dev@localhost", _mail.Mails.First(x => x.Contains("Subject: CustomerReject C-Star Cranes")));
            // The payment employee rejects through ChangeApprovalStatus, leaving both statuses
            // Rejected.
            Assert.Equal(HttpStatusCode.OK, (await _mail.Client(paymentClient).PutAsync($"/api/MasterCustomer/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Rejection", null)).StatusCode);

            var customer = (await Json(await _api.Admin.GetAsync($"/api/MasterCustomer/{id}")))["data"];
            Assert.Equal(("Rejected", "Rejected"), ((string)customer["seedingApprovalStatusValue"], (string)customer["paymentApprovalStatusValue"]));
            var history = customer["approvalHistory"].AsArray();
            // The first history entry runs from the rejecting approver back to the creator and
            // keeps the remarks.
            Assert.Equal(("Rejection", "Rejected", "GST number missing", "Esha Kaur", "Dev Iyer"), ((string)history[0]["seedingApprovalEventValue"],
                (string)history[0]["seedingApprovalStatusValue"], (string)history[0]["remarks"], (string)history[0]["fromEmployee"], (string)history[0]["toEmployee"]));
            Assert.Equal(("Payment", "Farid Ali"), ((string)history[1]["customerAprovalTypeValue"], (string)history[1]["fromEmployee"]));
        }
    }
}
