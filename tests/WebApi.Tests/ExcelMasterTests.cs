/*
 * Tests the master lists whose rows are loaded from an uploaded Excel sheet, all through the admin
 * client of the shared Api fixture. Each upload posts a workbook that Xlsx builds from a header
 * and rows. The response's data holds a successList and a failedList of rows, each with a
 * rowNumber and a statusMessage. The theory runs one upload-then-find path over every entry of
 * Lists. The facts cover a header that lacks a column, re-uploads that edit a stored row, HSN
 * lookups, a bulk percentage change and a stored row's read, edit, toggle and delete.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// The master lists that load from an uploaded Excel sheet, signed in as the admin.
    /// </summary>
    [Collection("api")]
    public class ExcelMasterTests
    {
        private readonly HttpClient _admin;

        public ExcelMasterTests(Api api)
        {
            _admin = api.Admin;
        }

        /// <summary>
        /// Builds a sheet row of the given length in which only the listed cells hold values and
        /// every other cell stays null, so a wide sheet needs only the columns a test cares about.
        /// For example Row(4, (2, "T-90")) gives { null, null, "T-90", null }; a column at or past
        /// length throws IndexOutOfRangeException.
        /// </summary>
        private static string[] Row(int length, params (int column, string value)[] cells)
        {
            var row = new string[length];
            foreach (var (column, value) in cells) row[column] = value;
            return row;
        }

        /// <summary>
        /// The bad rows fail in one of two ways: a null key column, whose expected reason is "Data
        /// not found" for that column, or a cell that cannot be read as its type, such as "abc"
        /// under GST, whose reason is "Error mapping types". Headers from Enum.GetNames follow the
        /// enum's declaration order, and row cells are placed by that same position.
        /// </summary>
        public static TheoryData<string, string, string[], string[], string[], string, string> Lists => new()
        {
            // list, upload, header, good row (another follows with "2" on each cell), bad row, reason, filter on the key column
            { "MasterHSNCodesXML", "BulkHSNCodesXML", new[] { "IndianCode", "GermanCode", "GST" },
                new[] { "84834000", "84834021", "18" }, new[] { "84835000", "84835090", "abc" }, "Error mapping types", null },
            { "MasterContainerNumber", "BulkAddContainerNumber", new[] { "OverWrite", "Name", "Number", "CustomerType", "PaymentTermType", "DeliveryTerm", "FrieghtTerm", "PF", "Remark", "CountryFactorSpare", "CountryFactorUnits", "DiscountSpare", "DiscountUnit" },
                new[] { "1", "Kandla", "KL01", "Regular", "Advance" }, Row(13, (0, "1"), (2, "KL03"), (3, "Regular"), (4, "Advance")), "Data not found Name :", null },
            { "MasterMaterialGroup", "BulkAddMaterialGroup", new[] { "MaterialGroup", "Detail", "Description", "Type", "Factor", "Percentage" },
                new[] { "MG10", "Gear", "Gear units", "A", "1.2", "5" }, Row(6, (2, "No group")), "Data not found MaterialGroup :", "materialGroup" },
            { "MasterSparePartList", "BulkAddSparePart", Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.SparePartExcelColumns>(),
                Row(20, (0, "SP10"), (1, "100.5"), (9, "Bearing"), (10, "SP10-A")), Row(20, (9, "No part number"), (10, "SP99-A")), "Data not found PartNumber :", "partNumber" },
            { "DIBPartMaster", "BulkAddDIBPartMaster", Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.DIBPartMasterExcelColumns>(),
                Row(41, (1, "DRN80M4"), (3, "MC1"), (8, "0.75")), Row(41, (0, "abc"), (1, "DRN90S4")), "Error mapping types", "motor" },
            { "DIBFlangePrice", "BulkAddDIBFlangePrice", new[] { "FrameSize", "B5FlangeRingOD", "B5FlangeRingTanNo", "NonBrakePrice" },
                new[] { "80", "160", "T-80", "1200" }, Row(4, (2, "T-90")), "Data not found FrameSize :", "frameSize" },
            { "DIBComboRPMAndRatio", "BulkAddDIBComboRPMAndRatio", new[] { "Combo", "GBRR", "Motor", "Stages", "Brake", "RS", "V", "Price", "MotorFlange", "MotorPinion" },
                new[] { "R37DRN80", "12.5", "DRN80M4", "2", "BE1", "RS", "V", "900", "120", "P1" }, Row(10, (1, "20")), "Data not found Combo :", "combo" },
            { "DIBGBRRAndStage", "BulkAddDIBGBRRAndStage", new[] { "GBCombination", "Price", "PercentageIncrease", "FinalPrice" },
                new[] { "R37-2", "100", "0", "100" }, new[] { null, "50", "0", "50" }, "Data not found GBCombination :", "gbCombination" },
            { "DIBMotorPrice", "BulkAddDIBMotorPrice", Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.DIBMotorPriceExcelColumns>(),
                Row(16, (0, "80M"), (1, "0.75"), (2, "500"), (3, "BE1")), Row(16, (1, "1.1"), (3, "BE2")), "Data not found FrameSize :", "frameSize" },
        };

        [Theory]
        [MemberData(nameof(Lists))]
        public async Task AnUploadStoresTheGoodRowsAndRefusesTheBadOneAndTheListFindsThem(string list, string upload, string[] header, string[] good, string[] bad, string reason, string filter)
        {
            // The key column is the first cell that is neither null nor "1", which skips the
            // container row's OverWrite flag: for the container row it is 1 (Name, "Kandla"), for
            // HSN codes 0 ("84834000") and for the DIB part master 1 ("DRN80M4").
            int key = Array.FindIndex(good, x => x != null && x != "1");
            // The second good row appends "2" to every non-null cell so its key differs from the
            // first one, e.g. "84834000" becomes "848340002"; null cells stay null, so missing
            // columns stay missing.
            var other = good.Select(x => x == null ? null : x + "2").ToArray();
            // The sheet holds the first good row, the second and the bad one in that order, and
            // the assertions expect them back as row numbers 1, 2 and 3.
            var answer = await _admin.PostAsync($"/api/{list}/{upload}", Xlsx(header, good, other, bad));
            var data = (await Json(answer))["data"];
            // Both good rows must be stored, in sheet order, and the bad row must be the first
            // failure; only the start of its message is fixed by the test.
            Assert.Equal(new[] { 1, 2 }, data["successList"].AsArray().Select(x => (int)x["rowNumber"]));
            Assert.Equal(3, (int)data["failedList"][0]["rowNumber"]);
            Assert.StartsWith(reason, (string)data["failedList"][0]["statusMessage"]);

            // Lists with no filter field (HSN codes and containers) are read through their plain
            // first page of ten; the others post a filter body that maps the filter field to the
            // second row's key value.
            var page = filter == null
                ? await Json(await _admin.GetAsync($"/api/{list}/GetAllByPagination?PageNumber=1&PageSize=10"))
                : await Json(await _admin.PostAsJsonAsync($"/api/{list}/GetByFilterPagination?pageNumber=1&pageSize=10", new Dictionary<string, string> { [filter] = other[key] }));
            var items = page["data"]["items"].AsArray();
            // A row counts as found when it has a property named like the key column's header,
            // ignoring case so "IndianCode" matches "indianCode", and that property's value is the
            // second row's key; the first row is not searched for.
            Assert.Contains(items, x => x.AsObject().Any(p => p.Key.Equals(header[key], StringComparison.OrdinalIgnoreCase) && (string)p.Value == other[key]));
            // With a filter the page must hold that row alone; without one the row only has to be
            // among the first ten returned.
            if (filter != null) Assert.Single(items);
        }

        [Fact]
        public async Task AnUploadWhoseHeaderLacksAColumnIsRefused()
        {
            // The header lacks Detail, so the answer is 400 and the message names that column.
            var answer = await _admin.PostAsync("/api/MasterMaterialGroup/BulkAddMaterialGroup", Xlsx(new[] { "MaterialGroup", "Description", "Type", "Factor", "Percentage" }));
            Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
            Assert.Equal("Excel format is invalid with keys Detail column is missing", (string)(await Json(answer))["message"]);
            // Here only the last column, Percentage, is missing, and again the message names the
            // absent column; the status is not checked this time.
            answer = await _admin.PostAsync("/api/MasterMaterialGroup/BulkAddMaterialGroup", Xlsx(new[] { "MaterialGroup", "Detail", "Description", "Type", "Factor" }));
            Assert.Equal("Excel format is invalid with keys Percentage column is missing", (string)(await Json(answer))["message"]);
        }

        [Fact]
        public async Task ASparePartUploadedAgainOverItsInactiveRecordEditsIt()
        {
            // The spare-part header comes from the SparePartExcelColumns enum, and the rows have
            // 20 cells, as in the Lists entry for the same list.
            var header = Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.SparePartExcelColumns>();
            await _admin.PostAsync("/api/MasterSparePartList/BulkAddSparePart", Xlsx(header, Row(20, (0, "SP30"), (1, "10"), (9, "Seal"), (10, "SP30-A"))));
            // Part reads every spare part through getalls on each call and picks the one numbered
            // SP30; Single throws if there are none or several, so the second upload has to edit
            // the stored part rather than add another.
            async Task<JsonNode> Part() => (await Data(_admin.GetAsync("/api/MasterSparePartList/getalls"))).AsArray().Single(x => (string)x["partNumber"] == "SP30");
            // A PUT to "{id},false" is the toggle that the flange test below shows leaving a row
            // with isActive false, so the part is inactive before the second upload.
            await _admin.PutAsync($"/api/MasterSparePartList/{(int)(await Part())["id"]},false", null);
            // The second upload keeps the part number and the value in column 10 but changes the
            // description, which must then be read back as "Seal ring".
            var again = (await Json(await _admin.PostAsync("/api/MasterSparePartList/BulkAddSparePart", Xlsx(header, Row(20, (0, "SP30"), (1, "10"), (9, "Seal ring"), (10, "SP30-A"))))))["data"];
            Assert.Equal("Record successfully edited", (string)again["successList"][0]["statusMessage"]);
            Assert.Equal("Seal ring", (string)(await Part())["description"]);
        }

        [Fact]
        public async Task HSNCodesAnswerByTypeAndCode()
        {
            // One HSN row links Indian code 84834000 to German code 84834021 with GST 18.
            await _admin.PostAsync("/api/MasterHSNCodesXML/BulkHSNCodesXML", Xlsx(new[] { "IndianCode", "GermanCode", "GST" }, new[] { "84834000", "84834021", "18" }));
            var german = await Json(await _admin.GetAsync("/api/MasterHSNCodesXML/GetHSNDetailByTypeAndCode/German/84834021"));
            Assert.Equal("84834000", (string)german["data"][0]["indianCode"]);
            var indian = await Json(await _admin.GetAsync("/api/MasterHSNCodesXML/GetHSNDetailByTypeAndCode/Indian/84834000"));
            Assert.Equal("18", (string)indian["data"][0]["gst"]);
            // An Indian lookup with the German code's value finds nothing and answers 204 No
            // Content, so the type decides which column the code is matched against.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync("/api/MasterHSNCodesXML/GetHSNDetailByTypeAndCode/Indian/84834021")).StatusCode);
        }

        [Fact]
        public async Task GBRRPercentagesChangeInBulk()
        {
            // The row starts with price 200, no increase and a final price of 200.
            await _admin.PostAsync("/api/DIBGBRRAndStage/BulkAddDIBGBRRAndStage", Xlsx(new[] { "GBCombination", "Price", "PercentageIncrease", "FinalPrice" }, new[] { "R47-2", "200", "0", "200" }));
            // A 10 percent increase applied in bulk should give a final price of 200 × 1.10 = 220.
            await _admin.PostAsJsonAsync("/api/DIBGBRRAndStage/BulkEditPercentage", new { percentageIncrease = 10 });
            var row = (await Json(await _admin.GetAsync("/api/DIBGBRRAndStage/getalls")))["data"][0];
            // The first row of getalls is taken as the uploaded one; its final price comes back as
            // a string and is parsed with the invariant culture so the decimal point does not
            // depend on the machine's culture.
            Assert.Equal(220m, decimal.Parse((string)row["finalPrice"], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public async Task AContainerUploadedAgainIsEditedUnlessOverWriteIsZeroAndItsNewTermIsAdded()
        {
            // Cells are placed by the header's column order; read against the container header in
            // Lists, the first eight are OverWrite, Name, Number, CustomerType, PaymentTermType,
            // DeliveryTerm, FrieghtTerm and PF.
            var header = Enum.GetNames<PeldaTec.PeldaTec.WebApi.Helpers.EnumList.ContainerExcelColumns>();
            // The first upload stores container MU01 with freight term FOR and PF 2.
            await _admin.PostAsync("/api/MasterContainerNumber/BulkAddContainerNumber", Xlsx(header, new[] { "2", "Mundra", "MU01", "Regular", "Advance", null, "FOR", "2" }));
            // The second sheet repeats MU01 twice: with OverWrite "1", term "for" and PF 3 it is
            // expected to be edited; with OverWrite "0" it is refused as already existing.
            var edited = (await Json(await _admin.PostAsync("/api/MasterContainerNumber/BulkAddContainerNumber",
                Xlsx(header, new[] { "1", "Mundra", "MU01", "Regular", "Advance", null, "for", "3" }, new[] { "0", "Mundra", "MU01", "Regular", "Advance" }))))["data"];
            Assert.Equal("Record successfully edited", (string)edited["successList"][0]["statusMessage"]);
            Assert.Equal("Data already exist", (string)edited["failedList"][0]["statusMessage"]);
            var all = (await Json(await _admin.GetAsync("/api/MasterContainerNumber/getalls")))["data"].AsArray();
            var container = all.Single(x => (string)x["number"] == "MU01");
            // The stored PF is the edited 3, and the container now carries a freight term id.
            Assert.Equal("3", (string)container["pf"]);
            Assert.NotNull(container["masterFrieghtTermId"]);
        }

        [Fact]
        public async Task AStoredRowIsReadEditedToggledAndDeleted()
        {
            // One flange row is stored, and its id is taken from the first row of getalls.
            await _admin.PostAsync("/api/DIBFlangePrice/BulkAddDIBFlangePrice", Xlsx(new[] { "FrameSize", "B5FlangeRingOD", "B5FlangeRingTanNo", "NonBrakePrice" }, new[] { "100", "200", "T-100", "1500" }));
            int id = (int)(await Json(await _admin.GetAsync("/api/DIBFlangePrice/getalls")))["data"][0]["id"];
            // The read with editable=true is expected to report editingBy as 1.
            Assert.Equal(1, (int)(await Json(await _admin.GetAsync($"/api/DIBFlangePrice/{id}?editable=true")))["data"]["editingBy"]);
            // The edit sends only the id, the frame size, the new price 1600 and isActive true.
            await _admin.PutAsJsonAsync("/api/DIBFlangePrice", new { id, frameSize = "100", nonBrakePrice = "1600", isActive = true });
            // While the row is active the delete is refused with 400; it succeeds only after the
            // toggle to inactive.
            Assert.Equal(HttpStatusCode.BadRequest, (await _admin.DeleteAsync($"/api/DIBFlangePrice/{id}")).StatusCode);
            await _admin.PutAsync($"/api/DIBFlangePrice/{id},false", null);
            // The re-read shows both the edited price and the toggled flag.
            var row = (await Json(await _admin.GetAsync($"/api/DIBFlangePrice/{id}")))["data"];
            Assert.Equal("1600", (string)row["nonBrakePrice"]);
            Assert.False((bool)row["isActive"]);
            Assert.Equal(HttpStatusCode.OK, (await _admin.DeleteAsync($"/api/DIBFlangePrice/{id}")).StatusCode);
            // After the delete, reading the id answers 204 No Content.
            Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"/api/DIBFlangePrice/{id}")).StatusCode);
        }
    }
}
