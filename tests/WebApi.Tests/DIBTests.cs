/*
 * Tests for the DIB technical-data lists. Each list is loaded by posting an Excel sheet to its
 * BulkAdd action and then read through its lookup endpoints. Upload makes the sheet with XlsxOf:
 * the header row holds the names of the list's column enum, and each anonymous object fills the
 * columns its properties name. The answer's "data" holds successList and failedList. The Load
 * helpers seed shared rows under motor id 7 and gear unit 1, and tests chain lookups by passing
 * ids returned by one call into the next route.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using ClosedXML.Excel;
using Xunit;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// The DIB technical data lists, loaded from sheets made here, and their lookups.
    /// </summary>
    [Collection("api")]
    public class DIBTests
    {
        private readonly HttpClient _admin;

        public DIBTests(Api api)
        {
            // These tests use the plain admin client; no mail sink is involved.
            _admin = api.Admin;
        }

        /// <summary>
        /// Uploads a sheet with the list's columns in order; each row fills the columns that its
        /// properties name, the others stay empty.
        /// </summary>
        private async Task<JsonNode> Upload(string list, Type columns, params object[] rows) =>
            (await Json(await _admin.PostAsync($"/api/{list}/BulkAdd{list}", XlsxOf(Enum.GetNames(columns), rows))))["data"];

        private async Task<JsonNode> Get(string url) => (await Json(await _admin.GetAsync(url)))["data"];

        /// <summary>
        /// Two option rows for motor 7 differ by brake size (BE05, BE1) and HRHF price (20, 25) and
        /// share TFPrice 30.
        /// </summary>
        private Task<JsonNode> LoadMotorOptions() => Upload("DIBMO", typeof(DIBMOExcelColumns),
            new { MotorId = 7, FrameSize = "DR80", BrakeSize = "BE05", BrakePrice = 100, HRHF = 20, TFPrice = 30 },
            new { MotorId = 7, FrameSize = "DR80", BrakeSize = "BE1", BrakePrice = 150, HRHF = 25, TFPrice = 30 });

        /// <summary>
        /// Two data rows for motor 7 differ by brake voltage and rectifier: 230 gives BGE and 400
        /// gives BG.
        /// </summary>
        private Task<JsonNode> LoadMotorData() => Upload("DIBMotorData", typeof(DIBMotorDataExcelColumns),
            new { MotorId = 7, MotorType = "DRN80", MotorPower = 0.75, BrakeVoltage = "230", BrakeRectifier = "BGE", TBCableEntry = "M25" },
            new { MotorId = 7, MotorType = "DRN80", MotorPower = 0.75, BrakeVoltage = "400", BrakeRectifier = "BG", TBCableEntry = "M25" });

        /// <summary>
        /// Two gearbox rows for gear unit 1 differ by RR code, price (500, 650) and flange.
        /// </summary>
        private Task<JsonNode> LoadGearBoxes() => Upload("DIBOR", typeof(DIBORExcelColumns),
            new { ORId = 1, TypeR = "R37", GBRR = "RR1", Price1 = 500, Flange = "B5" },
            new { ORId = 1, TypeR = "R37", GBRR = "RR2", Price1 = 650, Flange = "B14" });

        [Fact]
        public async Task MotorOptionsGiveTheirPricesByMotor()
        {
            // Both rows are accepted, so successList holds two entries.
            Assert.Equal(2, (await LoadMotorOptions())["successList"].AsArray().Count);
            var sizes = (await Get("/api/DIBMO/GetBreakSize/7")).AsArray();
            Assert.Equal(new[] { "BE05", "BE1" }, sizes.Select(x => (string)x["name"]));
            // sizes[1] is BE1, so its HRHF price is 25. The route takes motor id 7 and the size
            // row's own id.
            Assert.Equal(25m, (decimal)await Get($"/api/DIBMO/GetHRHFPriceByMainGroup3IdAndBreakSizeId/7/{sizes[1]["id"]}"));
            Assert.Equal(30m, (decimal)await Get("/api/DIBMO/GetTFPriceByMainGroup3Id/7"));

            // A row without MotorId is not accepted, and motor 7 still has exactly its two sizes
            // afterwards.
            Assert.Empty((await Upload("DIBMO", typeof(DIBMOExcelColumns), new { FrameSize = "DR80", BrakeSize = "BE2" }))["successList"].AsArray());
            Assert.Equal(2, (await Get("/api/DIBMO/GetBreakSize/7")).AsArray().Count);
        }

        [Fact]
        public async Task MotorDataGivesTheBrakeRectifiersOfAVoltage()
        {
            await LoadMotorData();
            // Voltages come back in load order, so voltages[1] is "400" and its rectifier is BG.
            var voltages = (await Get("/api/DIBMotorData/GetBrakeVoltageByMainGroup3Id/7")).AsArray();
            Assert.Equal(new[] { "230", "400" }, voltages.Select(x => (string)x["name"]));
            var rectifiers = await Get($"/api/DIBMotorData/GetBrakeRectifier/7/{voltages[1]["id"]}");
            Assert.Equal("BG", (string)rectifiers[0]["name"]);
        }

        [Fact]
        public async Task AMotorOfMainGroup3GivesThePricesOfItsFrameSizeAndPower()
        {
            // Motor 900 has frame DR90 and power 1.5. Of the two DR90 price rows, only PowerKW
            // "1.5" matches, so the single price is the NonBrake 800.
            await Upload("DIBMO", typeof(DIBMOExcelColumns), new { MotorId = 900, FrameSize = "DR90", BrakeSize = "BE2" });
            await Upload("DIBMotorData", typeof(DIBMotorDataExcelColumns), new { MotorId = 900, MotorType = "DRN90", MotorPower = 1.5 });
            await Upload("DIBMotorPrice", typeof(DIBMotorPriceExcelColumns), new { FrameSize = "DR90", PowerKW = "1.5", NonBrake = 800 }, new { FrameSize = "DR90", PowerKW = "2.2", NonBrake = 900 });
            var prices = (await Get("/api/DIBMotorPrice/GetBrakeMotorWithoutBrakeByMainGroup3Id/900")).AsArray();
            Assert.Equal(800m, (decimal)prices.Single()["nonBrake"]);
        }

        [Fact]
        public async Task GearBoxesAreListedByGearUnit()
        {
            await LoadGearBoxes();
            Assert.Equal("R37", (string)(await Get("/api/DIBOR/GetMainGroup1"))[0]["name"]);
            Assert.Equal(new[] { 500m, 650m }, (await Get("/api/DIBOR/GetGearBox/1")).AsArray().Select(x => (decimal)x["price1"]));
        }

        [Fact]
        public async Task AChosenDriveGivesItsGearMotorMotorAndParts()
        {
            await LoadMotorOptions();
            await LoadMotorData();
            // Only the RId 1 row with PM 0.75 matches motor 7's power 0.75, so GetRPM returns its
            // DIBSNA 56 alone.
            await Upload("DIBR", typeof(DIBRExcelColumns),
                new { RId = 1, PM = 0.75, DIBSNA = 56, I = "25.3", LIAFlange = "B5", Description = "R37DRN80" },
                new { RId = 1, PM = 1.5, DIBSNA = 112, I = "12.6", LIAFlange = "B5" });
            // DR80 has two part rows, one marked TF "Y". The DR90 row belongs to another frame
            // size and must not appear for motor 7.
            await Upload("DIBLauffMaster", typeof(DIBLauffMasterExcelColumns),
                new { FrameSize = "DR80", LauffNo = "L1", PartNO = "P-1", Qty = 2 },
                new { FrameSize = "DR80", LauffNo = "L2", PartNO = "P-TF", Qty = 1, TF = "Y" },
                new { FrameSize = "DR90", LauffNo = "L3", PartNO = "P-9", Qty = 1 });

            // With flange B5, gear unit 1 offers motor 7 as its first main group 3.
            Assert.Equal(7, (int)(await Get("/api/DIBMotorData/GetMainGroup3/1?MainGroup2=B5"))[0]["id"]);
            var rpm = (await Get("/api/DIBR/GetRPM/1/7?MainGroup2=B5")).AsArray();
            Assert.Equal(56m, (decimal)rpm.Single()["rpm"]);

            // The same choice drives both the details view and the part-list workbook: motor 7,
            // its RPM row, TF "Y", quantity 3 and plant P100.
            var choice = new { mainGroup3Id = 7, rpmId = (int)rpm[0]["id"], tf = "Y", qty = 3, plant = "P100" };
            var details = (await Json(await _admin.PostAsJsonAsync("/api/DIBR/DIBViewDetails", choice)))["data"][0];
            Assert.Equal("R37DRN80", (string)details["gearMotor"]["description"]);
            Assert.Equal("DRN80", (string)details["motor"]["motorType"]);
            // The parts are only DR80's: P-1 and, since tf is "Y", P-TF. DR90's P-9 is left out.
            Assert.Equal(new[] { "P-1", "P-TF" }, details["partList"].AsArray().Select(x => (string)x["partNO"]));

            var file = await _admin.PostAsJsonAsync("/api/DIBLauffMaster/GetPartList", choice);
            using var book = new XLWorkbook(await file.Content.ReadAsStreamAsync());
            // The sheet is named after the frame size. Row 2 is the first part row under the
            // header.
            var sheet = book.Worksheet("Config-DR80");
            Assert.Equal("P-1", sheet.Cell(2, 2).GetString());
            // Quantity cell: the part's Qty 2 times the chosen qty 3 gives 6.
            Assert.Equal(6, sheet.Cell(2, 4).GetDouble());
            Assert.Equal("P100", sheet.Cell(2, 9).GetString());
        }

        [Fact]
        public async Task ALoadedRowIsFilteredEditedToggledAndDeleted()
        {
            await LoadGearBoxes();
            // The filter "rr2" is lower case yet must match the row stored as "RR2".
            var page = (await Json(await _admin.PostAsJsonAsync("/api/DIBOR/GetByFilterPagination?PageNumber=1&PageSize=10", new { gbrr = "rr2" })))["data"];
            Assert.Equal(1, (int)page["totalCount"]);
            int id = (int)page["items"][0]["id"];

            // The row is opened for editing before the PUT. The PUT replaces TypeR R37 with R47.
            await _admin.GetAsync($"/api/DIBOR/{id}?editable=true");
            await _admin.PutAsJsonAsync("/api/DIBOR", new { id, orId = 1, typeR = "R47", isActive = true });
            Assert.Equal("R47", (string)(await Get($"/api/DIBOR/{id}"))["typeR"]);

            // Delete is refused with 400 while the row is active. After deactivating with
            // "{id},false" it succeeds, and the row then reads as 204.
            Assert.Equal(400, (int)(await _admin.DeleteAsync($"/api/DIBOR/{id}")).StatusCode);
            await _admin.PutAsync($"/api/DIBOR/{id},false", null);
            Assert.Equal(200, (int)(await _admin.DeleteAsync($"/api/DIBOR/{id}")).StatusCode);
            Assert.Equal(204, (int)(await _admin.GetAsync($"/api/DIBOR/{id}")).StatusCode);
        }

        [Theory]
        [InlineData("DIBR", typeof(DIBRExcelColumns), "Data not found RId :")]
        [InlineData("DIBMO", typeof(DIBMOExcelColumns), "The MotorId field is required.")]
        public async Task ARowWithoutItsIdFailsItsCheck(string list, Type columns, string reason)
        {
            // Each object carries both RId and MotorId, and only the ids the list's columns name
            // are written. The middle row has neither, so it is sheet row 2 in both cases.
            var answer = await Upload(list, columns, new { RId = 1, MotorId = 1, Description = "first" },
                new { Description = "no id" }, new { RId = 2, MotorId = 2, Description = "third" });
            // Row numbers count data rows from 1, so the good rows are 1 and 3.
            Assert.Equal(new[] { 1, 3 }, answer["successList"].AsArray().Select(x => (int)x["rowNumber"]));
            var failed = answer["failedList"].AsArray().Single();
            Assert.Equal(2, (int)failed["rowNumber"]);
            // The two lists fail the row differently: DIBR reports the missing RId lookup, and
            // DIBMO reports the missing required MotorId.
            Assert.Equal(reason, (string)failed["statusMessage"]);
        }
    }
}
