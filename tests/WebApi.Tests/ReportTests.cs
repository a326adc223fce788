using System.Diagnostics;
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using PeldaTec.Entities.Models;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// Common operations (a .zip of attachments, the e-mail processor's log, the PDFs of the documents) and the
    /// reports, over two documents of each kind for one customer: the first waits for one employee, the second
    /// has another status.
    /// </summary>
    [Collection("api")]
    public class ReportTests
    {
        /// <summary>
        /// The customers are put in this branch, and the branch-filtered reports ask for it.
        /// </summary>
        private const int Branch = 18018;
        /// <summary>
        /// These are static because xUnit makes a new instance for each test. The documents are
        /// seeded once and shared.
        /// </summary>
        private static int _employee;
        private static HttpClient _employeeClient;
        private static Dictionary<string, int> _ids;
        private readonly Api _api;

        public ReportTests(Api api)
        {
            _api = api;
            // Only the first instance seeds. The constructor cannot await, so it blocks on Result.
            if (_ids == null)
            {
                (_employee, _employeeClient) = api.AddEmployee("Emp report", "report@localhost", "report18").Result;
                _ids = Documents();
            }
        }

        /// <summary>The documents, by their numbers' prefix and 1 or 2.</summary>
        private Dictionary<string, int> Documents()
        {
            using var scope = _api.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            // Every document is created now, so a filter from today includes it and one from
            // tomorrow leaves it out.
            DateTime now = DateTime.Now;
            context.Add(new MasterCurrency { EffectiveFrom = now.AddYears(-1), Dollar = 1, Euro = 1, EuroPP = 1, IsActive = true, CreatedDate = now });
            // Customer 1 is "Waiting" for the employee and customer 2 is "Approved" with nobody,
            // mirroring the documents.
            var customers = new[] { "Waiting", "Approved" }.Select((s, i) => new MasterCustomer { Name = "Report customer", CustomerCode = $"R18-C-{i + 1}", MasterBranchId = Branch,
                SeedingApprovalStatusValue = s, WaitingEmployeeId = i == 0 ? _employee : null, IsActive = true, CreatedDate = now }).ToArray();
            context.AddRange(customers);
            var type = new MasterComplaintType { Type = "Report type", IsActive = true };
            var reason = new MasterFOCReason { Name = "Report reason", IsActive = true };
            // Document 1 of each kind waits for the employee with status "Waiting". Document 2
            // waits for nobody and is "Approved".
            int? Waiting(int i) => i == 0 ? _employee : null;
            string Status(int i) => i == 0 ? "Waiting" : "Approved";
            for (int i = 0; i < 2; i++)
            {
                context.Add(new Complaint { DocumentNo = $"R18-CP-{i + 1}", MasterComplaintType = type, MasterCustomer = customers[0], SeedingComplaintStatusCode = i == 0 ? "InProgress" : "Closed",
                    WaitingEmployeeId = Waiting(i), Description = "Leak", CreatedDate = now });
                context.Add(new AmendmentHeader { DocumentNo = $"R18-AM-{i + 1}", MasterCustomer = customers[0], SeedingApprovalStatusValue = Status(i), WaitingEmployeeId = Waiting(i), OANo = "OA", CreatedDate = now });
                // Both quotations' approvals wait for the employee. Only their status tells them
                // apart.
                context.Add(new QuotationHeader { QuoteNumber = $"R18-QT-{i + 1}", Date = now, MasterCustomer = customers[0], SeedingQuotationTypeValue = "PP", SeedingCurrencyTypeValue = "EURO",
                    SeedingApprovalStatusValue = Status(i), CreatedDate = now,
                    Approvals = new() { new QuotationApproval { SeedingQuotationTypeValue = "PP", SeedingApprovalStatusValue = Status(i), WaitingEmployeeId = _employee, CreatedDate = now } },
                    ApprovedDiscountLog = new() { new QuotationApprovedDiscountLogDetails { SeedingOrderTypeValue = "PP", Description = "Gear unit", Quantity = 2, LPEuro = 100, DiscountPercentage = 10, TotalLineAmount = 180, CreatedDate = now } } });
                context.Add(new DisassemblyHeader { DocumentNo = $"R18-DA-{i + 1}", MasterCustomer = customers[0], SeedingApprovalStatusValue = Status(i), WaitingEmployeeId = Waiting(i), OANo = "OA", CreatedDate = now });
                context.Add(new FOCHeader { DocumentNo = $"R18-FC-{i + 1}", MasterCustomer = customers[0], MasterFOCReason = reason, SeedingOEFTypeValue = "Units", SeedingApprovalStatusValue = Status(i),
                    WaitingEmployeeId = Waiting(i), CreatedDate = now, Details = new() { new FOCDetail { MaterialNo = "M1", Quantity = 1, Value = 50 } } });
                context.Add(new DriveFlowHeader { DocumentNo = $"R18-DF-{i + 1}", Subject = "Flow", SeedingApprovalStatusValue = Status(i), WaitingUserId = Waiting(i), CreatedDate = now });
                // Both COPS documents wait for the employee, one "Pending" and one "Closed". The
                // dashboard counts 1 of each.
                context.Add(new COPSHeader { DocumentNo = $"R18-CO-{i + 1}", Subject = "Order", SeedingCopsStatusValue = i == 0 ? "Pending" : "Closed", WaitingUserId = _employee, CreatedDate = now,
                    OrderNumbers = new() { new COPSOrderNumber { OrderNumber = "4500" } } });
            }
            context.SaveChanges();
            // AsEnumerable keeps the concatenation of the different tables in memory.
            var ids = context.Complaints.Select(x => new { No = x.DocumentNo, x.Id }).AsEnumerable()
                .Concat(context.AmendmentHeaders.Select(x => new { No = x.DocumentNo, x.Id })).Concat(context.QuotationHeaders.Select(x => new { No = x.QuoteNumber, x.Id }))
                .Concat(context.DisassemblyHeaders.Select(x => new { No = x.DocumentNo, x.Id })).Concat(context.FOCHeaders.Select(x => new { No = x.DocumentNo, x.Id }));
            // Only the "R18-" numbers are kept, leaving out other tests' documents and null
            // numbers. Drive flows, COPS and customers are read only through the reports.
            return ids.Where(x => x.No != null && x.No.StartsWith("R18-")).ToDictionary(x => x.No, x => x.Id);
        }

        [Fact]
        public async Task CreateZipFiles_UnzipsToTheAttachments()
        {
            Directory.CreateDirectory("wwwroot/Files/ReportZip");
            File.WriteAllText("wwwroot/Files/ReportZip/a.txt", "first");
            File.WriteAllText("wwwroot/Files/ReportZip/b.txt", "second");
            // The two paths take both forms, one relative to Files and one starting with
            // "/Files/". Both have to resolve.
            var attachments = new[] { new { fileName = "a.txt", filePath = "ReportZip/a.txt" }, new { fileName = "b.txt", filePath = "/Files/ReportZip/b.txt" } };
            string link = (string)await Data(_api.Admin.PostAsync("/api/CommonOperation/CreateZipFiles", Body(new { zipName = "R18", cOPSAttachments = attachments })));

            // The link is the zip name followed by an underscore, under /Files/Zip.
            Assert.StartsWith("/Files/Zip/R18_", link);
            // The link is relative to wwwroot.
            using var zip = ZipFile.OpenRead("wwwroot" + link);
            // Entries are compared by name, so their order in the archive does not matter.
            Assert.Equal(new[] { "first", "second" }, zip.Entries.OrderBy(x => x.Name).Select(x => new StreamReader(x.Open()).ReadToEnd()));
        }

        [Fact]
        public async Task EmailProcesserLog_ThenTheLastGivesItsTime()
        {
            await _api.Admin.PostAsync("/api/CommonOperation/EmailProcesserLog", Body(new { schedulerTime = "2031-05-06T07:08:09", status = "Done" }));

            Assert.Equal(new DateTime(2031, 5, 6, 7, 8, 9), (DateTime)await Data(_api.Admin.GetAsync("/api/CommonOperation/GetLastEmailProcesserLog")));
        }

        [Theory]
        [InlineData("QuotationHeader", "R18-QT-1")]
        [InlineData("Amendment", "R18-AM-1")]
        [InlineData("FOC", "R18-FC-1")]
        [InlineData("Disassembly", "R18-DA-1")]
        [InlineData("Complaint", "R18-CP-1")]
        public async Task PrintPDF_HoldsTheDocumentNumber(string kind, string number)
        {
            var answer = await _api.Admin.PostAsync($"/api/CommonOperation/printPDF/{_ids[number]}/{kind}?printType=PP", null);
            byte[] pdf = await answer.Content.ReadAsByteArrayAsync();

            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, pdf);
            // This needs pdftotext on the path. The trailing "-" writes the text to standard
            // output.
            using var text = Process.Start(new ProcessStartInfo("pdftotext", $"{file} -") { RedirectStandardOutput = true });
            Assert.Contains(number, text.StandardOutput.ReadToEnd());
        }

        [Theory]
        [InlineData("GetComplaintReport", "seedingComplaintStatusCode", "InProgress", "R18-CP-1")]
        [InlineData("GetAmendmentReport", "seedingApprovalStatusValue", "Waiting", "R18-AM-1")]
        [InlineData("GetQuotationReport", "seedingApprovalStatusValue", "Waiting", "R18-QT-1")]
        [InlineData("GetDisassemblyReport", "seedingApprovalStatusValue", "Waiting", "R18-DA-1")]
        [InlineData("GetCustomerMasterReport", "seedingApprovalStatusValue", "Waiting", "R18-C-1")]
        [InlineData("GetFOCReport", "seedingApprovalStatusValue", "Waiting", "R18-FC-1")]
        [InlineData("GetCopsReport", "seedingCopsStatusValue", "Pending", "R18-CO-1")]
        public async Task Report_GivesTheRowsOfItsFilter(string report, string statusField, string status, string number)
        {
            // From today, the range covers the seeded documents. From tomorrow, the range starts
            // after its end and must be empty.
            JsonObject Filter(DateTime from) => new() { ["fromDate"] = from.Date, ["toDate"] = DateTime.Today, ["masterBranchId"] = Branch, ["employeeId"] = _employee, [statusField] = status };

            var rows = await Data(_api.Admin.PostAsync($"/api/Report/{report}", Body(Filter(DateTime.Today))));
            var none = await Data(_api.Admin.PostAsync($"/api/Report/{report}", Body(Filter(DateTime.Today.AddDays(1)))));

            // Only document 1 both waits for the employee and has the status.
            Assert.Equal(new[] { number }, rows.AsArray().Select(x => (string)x["documentNo"]));
            Assert.Empty(none.AsArray());
        }

        [Fact]
        public async Task DriveFlowReports_GiveTheFlowsOfTheFilterAndOfTheSignedInEmployee()
        {
            object Filter(DateTime from) => new { fromDate = from.Date, toDate = DateTime.Today, employeeId = _employee, seedingApprovalStatusValue = "Waiting" };

            var rows = await Data(_api.Admin.PostAsync("/api/Report/GetDriveFlowReport", Body(Filter(DateTime.Today))));
            var none = await Data(_api.Admin.PostAsync("/api/Report/GetDriveFlowReport", Body(Filter(DateTime.Today.AddDays(1)))));
            // The signed-in employee's own report, with no filter, holds the flow waiting for that
            // employee.
            var mine = await Data(_employeeClient.PostAsync("/api/Report/GetMyWorkingReport", Body(new { })));

            Assert.Equal(new[] { "R18-DF-1" }, rows.AsArray().Select(x => (string)x["documentNo"]));
            Assert.Empty(none.AsArray());
            Assert.Equal(new[] { "R18-DF-1" }, mine.AsArray().Select(x => (string)x["documentNo"]));
        }

        [Fact]
        public async Task Report_EmptyFilter_GivesEveryDocument()
        {
            var rows = await Data(_api.Admin.PostAsync("/api/Report/GetFOCReport", Body(new { })));

            // Other tests' documents are dropped. The later-added document comes first.
            Assert.Equal(new[] { "R18-FC-2", "R18-FC-1" }, rows.AsArray().Select(x => (string)x["documentNo"]).Where(x => x.StartsWith("R18-")));
        }

        [Fact]
        public async Task CopsDashboard_CountsTheOrdersByStatus()
        {
            var counts = await Data(_api.Admin.PostAsync("/api/Report/GetCopsDashboard", Body(new { employeeId = _employee })));

            // All six statuses are listed in this order, those with no orders included.
            Assert.Equal(new[] { "Pending:1", "Accepted:0", "Transferred:0", "De_Duplicated:0", "Approved:0", "Closed:1" },
                counts.AsArray().Select(x => $"{x["status"]}:{x["count"]}"));
        }
    }
}
