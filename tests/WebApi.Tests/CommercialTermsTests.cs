using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// The commercial terms and document masters, signed in as the admin.
    /// </summary>
    [Collection("api")]
    public class CommercialTermsTests
    {
        private readonly HttpClient _admin;

        /// <summary>
        /// Tests of the "api" collection share one Api fixture. xUnit runs a collection's tests one
        /// at a time, so these never call the API at the same time.
        /// </summary>
        public CommercialTermsTests(Api api)
        {
            _admin = api.Admin;
        }

        /// <summary>
        /// Both dates are fixed once, as yyyy-MM-dd text, when the class is first used. A run that
        /// passes midnight keeps the dates of its start.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
        private static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

        // A list: its path for adding, the field that tells its records apart, two records, whether a
        // second copy of the first is refused, and whether it has the paginated call. Dates lie ahead,
        // so that these records are never in effect.
        public static TheoryData<string, string, string, object, object, bool, bool> Lists => new()
        {
            { "MasterDeliveryTerms", "", "term", new { sapCode = "D1", term = "Ex works", isActive = true }, new { sapCode = "D2", term = "Door delivery", isActive = true }, true, true },
            { "MasterFreightTerm", "", "term", new { sapCode = "F1", term = "Paid", isActive = true }, new { term = "To pay", isActive = true }, true, true },
            { "MasterTransporterTerms", "/Add", "term", new { sapCode = "T1", term = "By road", isActive = true }, new { term = "By air", isActive = true }, true, true },
            { "MasterPaymentTerms", "", "term", new { code = "P30", term = "30 days", seedingPaymentTermTypeValue = "Credit", isActive = true }, new { code = "P00", term = "Advance", seedingPaymentTermTypeValue = "Advance", isActive = true }, true, true },
            { "MasterPaymentTermBinding", "/Add", "seedingPaymentTermTypeValue", new { seedingPaymentTermTypeValue = "Credit", isActive = true, masterPaymentTermIds = new[] { new { masterPaymentTermId = 1 } } }, new { seedingPaymentTermTypeValue = "Advance", isActive = true, masterPaymentTermIds = new[] { new { masterPaymentTermId = 2 } } }, true, true },
            { "MasterGSTTerms", "", "term", new { term = "Inclusive", isActive = true }, new { term = "Exclusive", isActive = true }, true, true },
            { "MasterSalesTax", "", "type", new { type = "CST", isActive = true }, new { type = "VAT", isActive = true }, true, false },
            { "MasterTaxClass", "", "name", new { name = "Full tax", isActive = true }, new { name = "Exempt", isActive = true }, true, true },
            { "MasterDiscount", "", "seedingQuotationTypeValue", new { seedingQuotationTypeValue = "XA", effectiveFrom = "2099-01-01", minDiscount = 0, maxDiscount = 10, isActive = true }, new { seedingQuotationTypeValue = "XB", effectiveFrom = "2099-01-01", minDiscount = 0, maxDiscount = 5, isActive = true }, true, true },
            { "MasterWarrantyType", "", "type", new { type = "Standard", isActive = true }, new { type = "Extended", isActive = true }, true, true },
            { "MasterShipmentMode", "", "name", new { name = "Sea", isActive = true }, new { name = "Air", isActive = true }, true, true },
            { "MasterPriority", "", "name", new { priority = 1, name = "Urgent", isActive = true }, new { priority = 2, name = "Normal", isActive = true }, true, true },
            { "MasterPriorityOrderType", "", "type", new { type = "Breakdown", isActive = true }, new { type = "Planned", isActive = true }, true, false },
            { "MasterCustomerCategory", "", "type", new { code = "A", type = "Dealer", isActive = true }, new { code = "B", type = "End user", isActive = true }, true, false },
            { "MasterAnnexure", "", "description", new { description = "Annexure of 2099", effectiveFrom = "2099-01-01", isActive = true }, new { description = "Annexure of 2098", effectiveFrom = "2098-01-01", isActive = true }, false, true },
            { "MasterCoverLetter", "", "description", new { description = "Letter of 2099", effectiveFrom = "2099-01-01", isActive = true }, new { description = "Letter of 2098", effectiveFrom = "2098-01-01", isActive = true }, false, true },
            { "MasterDocumentType", "", "type", new { type = "Quotation", isActive = true }, new { type = "Order", isActive = true }, true, true },
            { "MasterDocumentFinalApprover", "", "documentType", new { documentType = "Quotation", finalApprover = "MD", isActive = true }, new { documentType = "Order", finalApprover = "RM", isActive = true }, true, false },
        };

        [Theory]
        [MemberData(nameof(Lists))]
        public async Task AListIsAddedListedReadEditedToggledAndDeleted(string list, string add, string field, object first, object second, bool refusesCopies, bool paged)
        {
            // Some lists add at their base path and some at "/Add". Every other call below uses
            // the base path.
            string url = "/api/" + list;
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync(url + add, first)).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync(url + add, second)).StatusCode);
            // Annexures and cover letters accept a second copy of a record, so their rows skip
            // this check.
            if (refusesCopies)
            {
                Assert.Equal(HttpStatusCode.Conflict, (await _admin.PostAsJsonAsync(url + add, first)).StatusCode);
            }

            // First takes the earliest record with the first value. That value must not be used by
            // records of other tests in the same list.
            var all = (await Json(await _admin.GetAsync(url + "/getalls")))["data"].AsArray();
            Assert.Contains(all, x => (string)x[field] == Value(second, field));
            int id = (int)all.First(x => (string)x[field] == Value(first, field))["id"];
            // Lists without the paginated call skip this check. Only the first page of ten is
            // read, so the second record has to be among those ten items.
            if (paged)
            {
                var page = (await Json(await _admin.GetAsync(url + "/GetAllByPagination?PageNumber=1&PageSize=10")))["data"]["items"].AsArray();
                Assert.Contains(page, x => (string)x[field] == Value(second, field));
            }

            // Reading with editable=true locks the record for the caller. 1 is the admin's user
            // id.
            var record = (await Json(await _admin.GetAsync($"{url}/{id}?editable=true")))["data"].AsObject();
            Assert.Equal(1, (int)record["editingBy"]);
            await _admin.GetAsync($"{url}/cancelEditing/{id}");
            Assert.Null((await Json(await _admin.GetAsync($"{url}/{id}")))["data"]["editingBy"]);

            // The lock was released above, so an edit now is refused with a message beginning
            // "Sorry". The record is locked again before the same edit goes through.
            record[field] = "Renamed";
            Assert.StartsWith("Sorry", (string)(await Json(await _admin.PutAsJsonAsync(url, record)))["message"]);
            await _admin.GetAsync($"{url}/{id}?editable=true");
            Assert.Equal("Record successfully edited", (string)(await Json(await _admin.PutAsJsonAsync(url, record)))["message"]);
            Assert.Equal("Renamed", (string)(await Json(await _admin.GetAsync($"{url}/{id}")))["data"][field]);

            // An active record cannot be deleted. It is first switched off through "{id},false"
            // with no body, then deleted. A deleted record reads as 204.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"{url}/{id}")).StatusCode);
            await _admin.PutAsync($"{url}/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"{url}/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"{url}/{id}")).StatusCode);
        }

        /// <summary>
        /// Reads a field of an anonymous record as it would appear in JSON. The field must hold
        /// text, since a number in it does not cast to string.
        /// </summary>
        private static string Value(object record, string field) => (string)JsonSerializer.SerializeToNode(record, JsonSerializerOptions.Web)[field];

        [Fact]
        public async Task PaymentTermsAreListedByTheirType()
        {
            await _admin.PostAsJsonAsync("/api/MasterPaymentTerms", new { code = "L45", term = "45 days LC", seedingPaymentTermTypeValue = "LC", isActive = true });
            await _admin.PostAsJsonAsync("/api/MasterPaymentTerms", new { code = "C45", term = "45 days", seedingPaymentTermTypeValue = "Cheque", isActive = true });
            // Exactly L45 is expected, so no other test may add a payment term of type LC.
            var terms = (await Json(await _admin.GetAsync("/api/MasterPaymentTerms/GetByPaymentTermType?paymentTermType=LC")))["data"].AsArray();
            Assert.Equal(new[] { "L45" }, terms.Select(x => (string)x["code"]));
        }

        [Fact]
        public async Task ABindingOfATermAlreadyBoundAddsNoneOfItsTerms()
        {
            var bind = (int[] ids) => _admin.PostAsJsonAsync("/api/MasterPaymentTermBinding/Add", new { seedingPaymentTermTypeValue = "Bound", isActive = true, masterPaymentTermIds = ids.Select(id => new { masterPaymentTermId = id }) });
            Assert.Equal(HttpStatusCode.OK, (await bind(new[] { 1 })).StatusCode);
            // Term 1 is already bound by the call before, so the whole call is refused. Term 2 is
            // not bound either, which the list below checks.
            Assert.Equal(HttpStatusCode.Conflict, (await bind(new[] { 2, 1 })).StatusCode);
            var all = (await Json(await _admin.GetAsync("/api/MasterPaymentTermBinding/getalls")))["data"].AsArray();
            Assert.Equal(new[] { 1 }, all.Where(x => (string)x["seedingPaymentTermTypeValue"] == "Bound").Select(x => (int)x["masterPaymentTermId"]));
        }

        [Fact]
        public async Task ADiscountIsCheckedAgainstTheRangeInEffectForItsType()
        {
            // Three ranges for PP: one long begun, one begun yesterday and one ahead. The latest
            // that has begun, 5 to 20, is the one in effect.
            foreach (var (from, min, max) in new[] { ("2020-01-01", 0, 10), (Yesterday, 5, 20), ("2099-01-01", 0, 50) })
            {
                await _admin.PostAsJsonAsync("/api/MasterDiscount", new { seedingQuotationTypeValue = "PP", effectiveFrom = from, minDiscount = min, maxDiscount = max, isActive = true });
            }
            await _admin.PostAsJsonAsync("/api/MasterDiscount", new { seedingQuotationTypeValue = "SD", effectiveFrom = Today, minDiscount = 0, maxDiscount = 15, isActive = true });

            var inEffect = (await Json(await _admin.GetAsync("/api/MasterDiscount/GetByEffectiveDate")))["data"]["discounts"].AsArray();
            // Only PP and SD may be in effect. The discounts of the list theory begin in 2099 and
            // stay out. Order() makes the check independent of the response order.
            Assert.Equal(new[] { "PP 20", "SD 15" }, inEffect.Select(x => $"{x["seedingQuotationTypeValue"]} {x["maxDiscount"]}").Order());

            // 12.5 lies within 5 to 20, and minDiscount comes from yesterday's range. 25 is
            // refused although the 2099 range allows up to 50. A type with no range gives 204.
            var valid = (await Json(await _admin.GetAsync("/api/MasterDiscount/CheckDiscountValidity/12.5/PP")))["data"];
            Assert.True((bool)valid["isValid"]);
            Assert.Equal(5, (decimal)valid["minDiscount"]);
            Assert.False((bool)(await Json(await _admin.GetAsync("/api/MasterDiscount/CheckDiscountValidity/25/PP")))["data"]["isValid"]);
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync("/api/MasterDiscount/CheckDiscountValidity/5/QQ")).StatusCode);
        }

        [Theory]
        [InlineData("MasterAnnexure")]
        [InlineData("MasterCoverLetter")]
        public async Task TheTextInEffectIsTheLatestThatHasBegun(string list)
        {
            string url = "/api/" + list;
            // The list theory uses 2098 and 2099 for these lists, so neither has begun and both
            // stay out of the answer.
            foreach (var from in new[] { "2021-01-01", Yesterday, "2097-01-01" })
            {
                await _admin.PostAsJsonAsync(url, new { description = "From " + from, effectiveFrom = from, isActive = true });
            }
            Assert.Equal("From " + Yesterday, (string)(await Json(await _admin.GetAsync(url + "/GetByEffectiveDate")))["data"]["description"]);

            var all = (await Json(await _admin.GetAsync(url + "/getalls")))["data"].AsArray();
            // Switching off yesterday's text makes the 2021 one, the latest active text that has
            // begun, the one in effect.
            await _admin.PutAsync($"{url}/{all.First(x => (string)x["description"] == "From " + Yesterday)["id"]},false", null);
            Assert.Equal("From 2021-01-01", (string)(await Json(await _admin.GetAsync(url + "/GetByEffectiveDate")))["data"]["description"]);
        }
    }
}
