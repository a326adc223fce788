/*
 * Tests quotations end to end through the API and the database. Chain gives each test its own
 * creator, first approver, final approver and customer, with names and mail addresses built from
 * the test's word so that they are distinct. Create writes the XML file that the first quotation
 * line refers to and posts a quotation; Update posts an approval event. Mails land in the sink
 * from MailingTo, and tests search its raw text for Subject and To lines. The approval tests walk
 * from the creator to the first approver and then to the final approver, or stop early where an
 * approval limit or a missing approver decides.
 */
using System.Net;
using System.Net.Http.Json;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Quotations: create, edit, their approvals up the approvers' reporting line with the mails they send (to a sink
    /// of their own), their PDF and their proforma invoices.
    /// </summary>
    [Collection("api")]
    public class QuotationTests
    {
        /// <summary>
        /// Fixture used to add employees, sign in and run code directly on the database context.
        /// </summary>
        private readonly Api _api;
        /// <summary>
        /// Sink whose Mails the tests search; every client whose mails are checked is passed
        /// through its Client.
        /// </summary>
        private readonly MailSink _mail;
        /// <summary>
        /// The admin client taken through the mail sink; Update uses it by default, and it posts
        /// the last approval in the chain test.
        /// </summary>
        private readonly HttpClient _client;

        public QuotationTests(Api api)
        {
            _api = api;
            _mail = api.MailingTo(2611);
            _client = _mail.Client(api.Admin);
        }

        /// <summary>
        /// A creator (a signed-in user, with mail) whose quotations go to a first approver, who hands them to a final
        /// approver (of the designation that finally approves quotations); and the customer.
        /// </summary>
        private async Task<(HttpClient Creator, int First, int Final, int Customer)> Chain(string name)
        {
            // The creator and the first approver get a sign-in name as the third argument; the
            // final approver does not, so its approvals are posted by the admin client.
            var (creator, client) = await _api.AddEmployee("Creator " + name, name + "-creator@localhost", name + "-creator");
            var (first, _) = await _api.AddEmployee("First " + name, name + "-first@localhost", name + "-first");
            var (final, _) = await _api.AddEmployee("Final " + name, name + "-final@localhost");
            // Set inside the Db callback and read after Db returns.
            int customer = 0;
            _api.Db(context =>
            {
                var designation = new MasterDesignation { Code = "GM-" + name, IsActive = true };
                context.Add(designation);
                // This final-approver row names the designation by its code, so an employee of
                // that designation is the one whose approval finishes a quotation.
                context.Add(new MasterDocumentFinalApprover { DocumentType = "Quotation", FinalApprover = designation.Code, IsActive = true });
                // Saving here gives the designation its Id before the final approver is pointed at
                // it.
                context.SaveChanges();
                // Finds the employee by id, marks it updated and applies the change to the tracked
                // entity.
                void Employee(int id, Action<MasterEmployee> change) => change(context.Update(context.MasterEmployees.Find(id)).Entity);
                // The approval line runs creator → first → final through QuotationApprovalUserId;
                // the final approver gets the designation instead.
                Employee(creator, x => x.QuotationApprovalUserId = first);
                Employee(first, x => x.QuotationApprovalUserId = final);
                Employee(final, x => x.MasterDesignationId = designation.Id);
                // The creator's user account gets the creator's address, which the creation and
                // update mails are expected to reach.
                context.Update(context.Users.Find(context.MasterEmployees.Find(creator).UserId)).Entity.Email = name + "-creator@localhost";
                var row = new MasterCustomer { Name = "Customer " + name, BillingAddress = "1 Mill Road", IsActive = true };
                context.Add(row);
                // The second save writes the employee changes, the user's address and the
                // customer, which gives row.Id its value.
                context.SaveChanges();
                customer = row.Id;
            });
            // The client from AddEmployee is replaced by a fresh sign-in of the creator, taken
            // through the mail sink.
            client = _mail.Client(await _api.SignIn(name + "-creator", "pass"));
            return (client, first, final, customer);
        }

        /// <summary>
        /// The line totals follow quantity × list price less discount: 2 × 1000 less 10 % = 1800
        /// and 1 × 200 less 20 % = 160. The first line points to drive.xml in the Quotation folder.
        /// An id of 0 and a null number make a new quotation; the edit calls pass the stored ones.
        /// The type is the header's quotation type and lineType is each line's order type.
        /// </summary>
        private static object Quotation(int customer, string type, string lineType, bool selfApproved = true, int id = 0, string number = null) => new
        {
            id, quoteNumber = number, isForceEdit = true, masterCustomerId = customer, seedingQuotationTypeValue = type, seedingCurrencyTypeValue = "EURO",
            isSelfApproved = selfApproved, remarks = "Two drives",
            quotationDetails = new[]
            {
                new { seedingOrderTypeValue = lineType, description = "Gear motor R47", quantity = 2, lpEuro = 1000, discountPercentage = 10, totalLineAmount = 1800, fileName = "drive.xml", filePath = "Quotation", fileType = ".xml" },
                new { seedingOrderTypeValue = lineType, description = "Brake BE05", quantity = 1, lpEuro = 200, discountPercentage = 20, totalLineAmount = 160, fileName = (string)null, filePath = (string)null, fileType = (string)null }
            }
        };

        /// <summary>
        /// Writes the file under wwwroot/Files/Quotation relative to the working directory,
        /// matching the first line's file name and path; its Ratio element is the tech data read
        /// back in the first test. The answer's data is the quote number, and the id is looked up
        /// by that number in the database.
        /// </summary>
        private async Task<(string Number, int Id)> Create(HttpClient creator, int customer, bool selfApproved = true)
        {
            Directory.CreateDirectory("wwwroot/Files/Quotation");
            File.WriteAllText("wwwroot/Files/Quotation/drive.xml", "<drive><gear><Ratio>23.45</Ratio></gear></drive>");
            var answer = await creator.PostAsJsonAsync("/api/QuotationHeader", Quotation(customer, "PP", "PP", selfApproved));
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            string number = (string)(await Json(answer))["data"];
            int id = 0;
            _api.Db(context => id = context.Set<QuotationHeader>().Single(x => x.QuoteNumber == number).Id);
            return (number, id);
        }

        /// <summary>
        /// Posts an approval event for a PP quotation with the given client, or with the admin
        /// client when none is given.
        /// </summary>
        private Task<HttpResponseMessage> Update(int id, string done, HttpClient client = null) =>
            (client ?? _client).PostAsJsonAsync("/api/QuotationHeader/UpdateApprovalStatus", new { quotationHeaderId = id, seedingQuotationTypeValue = "PP", seedingApprovalEventValue = done, remarks = "ok", customerName = "x" });

        [Fact]
        public async Task AQuotationGetsItsNumberTechDataAndMailsAndWaitsForItsApprover()
        {
            var (creator, first, _, customer) = await Chain("create");
            // A parameter named Ratio is stored only for the create and removed after it, and the
            // test expects the tech data to hold that one value, 23.45 from the file.
            var parameter = new MasterXMLParameters { Name = "Ratio", IsActive = true };
            _api.Db(context => context.Add(parameter));
            var (number, id) = await Create(creator, customer);
            _api.Db(context => context.Remove(parameter));

            Assert.StartsWith("PP", number);
            // The subject is the number followed directly by "Quotation created"; one mail goes to
            // the creator and one to the first approver.
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: " + number + "Quotation created") && x.Contains("To: create-creator@localhost"));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: " + number + "Quotation created") && x.Contains("To: create-first@localhost"));
            // The pending list for PP must show this quotation waiting on the first approver.
            var pending = (await Json(await _api.Admin.GetAsync("/api/QuotationApproval/GetPendingApprovalByQuotationType/PP")))["data"].AsArray();
            Assert.Contains(pending, x => (int)x["quotationHeaderId"] == id && (int)x["waitingEmployeeId"] == first);
            var approval = (await Json(await _api.Admin.GetAsync($"/api/QuotationApproval/{id}/PP")))["data"];
            Assert.Equal("23.45", (string)approval["techData"].AsArray().Single()["value"]);
            Assert.Equal(2, approval["quotationDetails"].AsArray().Count);

            // Four creates run at once must get four different numbers.
            var atOnce = await Task.WhenAll(Enumerable.Range(0, 4).Select(async _ => (string)(await Json(await creator.PostAsJsonAsync("/api/QuotationHeader", Quotation(customer, "PP", "PP"))))["data"]));
            Assert.Equal(4, atOnce.Distinct().Count());
        }

        [Fact]
        public async Task LinesOfOneTypeNeedThatQuotationType()
        {
            // Customer 1 is passed; the refusal with 400 comes from lines of order type SD under a
            // PP quotation type.
            var answer = await _api.Admin.PostAsJsonAsync("/api/QuotationHeader", Quotation(1, "PP", "SD"));
            Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
            Assert.Equal("You should select SD quotation type", (string)(await Json(answer))["message"]);
        }

        [Fact]
        public async Task AQuotationIsEditedAndItsApproverToldOfTheChange()
        {
            var (creator, _, _, customer) = await Chain("edit");
            var (number, id) = await Create(creator, customer);

            // The creator edits with the stored id and number; the answer keeps the same number.
            var answer = await Json(await creator.PostAsJsonAsync("/api/QuotationHeader/Edit", Quotation(customer, "PP", "PP", id: id, number: number)));
            Assert.Equal(("Record successfully edited", number), ((string)answer["message"], (string)answer["data"]));
            // A second edit, by the admin; the creator is expected to get one "Quotation updated"
            // mail per edit, hence a count of 2.
            await _client.PostAsJsonAsync("/api/QuotationHeader/Edit", Quotation(customer, "PP", "PP", id: id, number: number));
            Assert.Equal(2, _mail.Mails.Count(x => x.Contains("Subject: " + number + "Quotation updated") && x.Contains("To: edit-creator@localhost")));
            // EditApprovalInitiatedQuotation, sent with the id but no number, answers 200 and
            // mails the first approver a QuotationModified subject that names the creator.
            Assert.Equal(HttpStatusCode.OK, (await creator.PostAsJsonAsync("/api/QuotationHeader/EditApprovalInitiatedQuotation", Quotation(customer, "PP", "PP", id: id))).StatusCode);
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: QuotationModified " + number) && x.Contains("To: edit-first@localhost") && x.Contains("by Creator edit"));
        }

        [Fact]
        public async Task TheApprovalGoesUpToTheFinalApproverWhoseApprovalMailCarriesThePdf()
        {
            var (creator, _, final, customer) = await Chain("chain");
            // The quotation is not self-approved, so the creator starts the approval.
            var (number, id) = await Create(creator, customer, selfApproved: false);

            // The creator's Approve event goes through query parameters and mails the first
            // approver, naming the creator.
            var sent = await Json(await creator.PostAsync($"/api/QuotationHeader/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Approve&remarks=go", null));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: QuotationApprove " + number) && x.Contains("To: chain-first@localhost") && x.Contains("by Creator chain"));
            // The first approver signs in and approves; the quotation then waits on the final
            // approver, who is mailed.
            var waiting = await Json(await Update(id, "Approved", _mail.Client(await _api.SignIn("chain-first", "pass"))));
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: QuotationApprove " + number) && x.Contains("To: chain-final@localhost") && x.Contains("by First chain"));
            Assert.Equal(("Waiting", final), ((string)waiting["data"]["seedingApprovalStatusValue"], (int)waiting["data"]["waitingEmployeeId"]));
            // The final approver has no sign-in, so the admin posts the last approval; this
            // finalizes the quotation and mails the creator with number.pdf in the mail.
            var done = await Json(await Update(id, "Approved"));
            Assert.Equal("Finalized", (string)done["data"]["seedingApprovalStatusValue"]);
            Assert.Contains(_mail.Mails, x => x.Contains("Subject: QuotationApprove " + number) && x.Contains("To: chain-creator@localhost") && x.Contains(number + ".pdf"));
            var approval = (await Json(await _api.Admin.GetAsync($"/api/QuotationApproval/{id}/PP")))["data"];
            // The history holds the three events in order: the creator's Approve and the two
            // Approved.
            Assert.Equal(new[] { "Approve", "Approved", "Approved" }, approval["history"].AsArray().Select(x => (string)x["seedingApprovalEventValue"]));
        }

        [Fact]
        public async Task AnApproverWithAnApprovalLimitOfTheTypeFinalizesWhereTheDiscountLiesInTheRange()
        {
            var (creator, first, _, customer) = await Chain("limit");
            // The first approver gets designation AM-limit, which has an approval limit, and a PP
            // discount range of 10 to 20 starts today.
            var designation = _api.Stored(new MasterDesignation { Code = "AM-limit", IsActive = true });
            _api.Db(context => context.Update(context.MasterEmployees.Find(first)).Entity.MasterDesignationId = designation.Id);
            var limit = _api.Stored(new MasterApprovalLimit { ConfigureFinalApprovalId = 1, MasterDesignationId = designation.Id, EffectiveDate = DateTime.Today, IsActive = true });
            var range = _api.Stored(new MasterDiscount { SeedingQuotationTypeValue = "PP", EffectiveFrom = DateTime.Today, MinDiscount = 10, MaxDiscount = 20, IsActive = true });
            // The quotation's line discounts, 10 and 20, lie on the range's bounds; a single
            // approval posted by the admin is expected to finalize it.
            var (_, id) = await Create(creator, customer);
            var done = await Json(await Update(id, "Approved"));
            // The limit and range are removed before the assertion, so a failing check does not
            // leave them stored.
            _api.Db(context => context.RemoveRange(limit, range));
            Assert.Equal("Finalized", (string)done["data"]["seedingApprovalStatusValue"]);
        }

        [Fact]
        public async Task WithoutAnApproverTheNextUserIsNotAssigned()
        {
            // The lone creator has no QuotationApprovalUserId set; Chain is called here only to
            // get a customer.
            var (_, creator) = await _api.AddEmployee("Lone Creator", "lone@localhost", "lone-creator");
            var (_, _, _, customer) = await Chain("solo");
            string number = (string)(await Json(await creator.PostAsJsonAsync("/api/QuotationHeader", Quotation(customer, "PP", "PP", selfApproved: false))))["data"];
            int id = 0;
            _api.Db(context => id = context.Set<QuotationHeader>().Single(x => x.QuoteNumber == number).Id);

            // Starting the approval then finds no next approver and answers 400.
            var answer = await _client.PostAsync($"/api/QuotationHeader/ChangeApprovalStatus?id={id}&SeedingApprovalEventValue=Approve", null);
            Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
            Assert.Equal("The next user is not assigned", (string)(await Json(answer))["message"]);
        }

        [Fact]
        public async Task AQuotationComesAsAPdf()
        {
            var (creator, _, _, customer) = await Chain("pdf");
            var (_, id) = await Create(creator, customer);

            // A PDF file begins with the bytes "%PDF", and that is all the test checks.
            var pdf = await _api.Admin.GetByteArrayAsync($"/api/RotativaPDF/{id}");
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        }

        [Fact]
        public async Task AProformaInvoiceIsAddedAsAPdfAndRead()
        {
            var (creator, _, _, customer) = await Chain("invoice");
            var (number, id) = await Create(creator, customer);

            // The proforma post answers with the PDF itself.
            var pdf = await (await _api.Admin.PostAsJsonAsync("/api/PerformaInvoiceHeader", new { quotationHeaderId = id, date = DateTime.Today, remarks = "Advance" })).Content.ReadAsByteArrayAsync();
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            int invoice = 0;
            // The invoice id is looked up by the quotation id; Single throws unless exactly one
            // invoice belongs to it.
            _api.Db(context => invoice = context.Set<PerformaInvoiceHeader>().Single(x => x.QuotationHeaderId == id).Id);
            var read = (await Json(await _api.Admin.GetAsync($"/api/PerformaInvoiceHeader/{invoice}")))["data"];
            // The read gives back the quotation's number and the customer name that Chain built
            // from "invoice".
            Assert.Equal((number, "Customer invoice"), ((string)read["quoteNumber"], (string)read["customerName"]));
        }
    }
}
