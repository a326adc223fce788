using System.Net;
using System.Net.Http.Json;
using Xunit;
using static WebApi.Tests.Api;

namespace WebApi.Tests
{
    /// <summary>
    /// The jobs that send mail, through the program with AppSettings:Port pointing at a sink of
    /// this test run on 127.0.0.1:2606.
    /// </summary>
    [Collection("api")]
    public class MailTests
    {
        private readonly Api _api;
        private readonly MailSink _mail;

        public MailTests(Api api)
        {
            _api = api;
            // Every test reads what the program sent from this sink, so the port has to match the
            // one the program is pointed at, 2606.
            _mail = api.MailingTo(2606);
        }

        [Fact]
        public async Task SendDeliversTheMailWithItsAttachment()
        {
            var form = Form(("ToEmail", "reader@localhost"), ("Subject", "Quarterly figures"), ("Body", "See the file."));
            AddFile(form, "Attachments", "figures.csv", "1,2,3");

            Assert.Equal(200, (int)(await Json(await _mail.Client(_api.Admin).PostAsync("/api/Mail/send", form)))["status"]);
            // The sink is shared by the whole "api" collection, so mails are picked out by
            // subject. Single also fails if the send produced more than one mail with this
            // subject.
            string mail = _mail.Mails.Single(x => x.Contains("Subject: Quarterly figures"));
            Assert.Contains("To: reader@localhost", mail);
            Assert.Contains("figures.csv", mail);
        }

        [Fact]
        public async Task GroupMailGoesToEachEmployeeWithTheirName()
        {
            var (asha, _) = await _api.AddEmployee("Asha Rao", "asha@localhost");
            var (ravi, _) = await _api.AddEmployee("Ravi Iyer", "ravi@localhost");
            // Only the third employee gets a role and a signed-in client. The mails carry the
            // sender's name, which is checked below.
            var (_, sender) = await _api.AddEmployee("Sunil Sen", "sunil@localhost", "sender");
            // Repeating the MasterEmployeeIds field sends a list of two ids.
            var form = Form(("MasterEmployeeIds", asha.ToString()), ("MasterEmployeeIds", ravi.ToString()), ("Subject", "Plant visit"), ("Body", "Meet at nine."));

            Assert.Equal(200, (int)(await Json(await _mail.Client(sender).PostAsync("/api/Mail/GroupEmailsend", form)))["status"]);
            var mails = _mail.Mails.Where(x => x.Contains("Subject: Plant visit")).ToList();
            // One separate mail goes to each listed employee, each addressed by name.
            Assert.Equal(2, mails.Count);
            Assert.Contains(mails, x => x.Contains("To: asha@localhost") && x.Contains("Dear Asha Rao") && x.Contains("Sunil Sen"));
            Assert.Contains(mails, x => x.Contains("To: ravi@localhost") && x.Contains("Dear Ravi Iyer") && x.Contains("Meet at nine."));
        }

        [Fact]
        public async Task LinksAreAddedWithTheirFileAndMailedListedEditedToggledAndDeleted()
        {
            var (_, owner) = await _api.AddEmployee("Lata Nair", "lata@localhost", "linker");
            var client = _mail.Client(owner);
            var form = Form(("Name", "Safety guide"), ("SeedingLinkTypeValue", "Indian"), ("SeedingLinkCategoryValue", "File"), ("IsActive", "true"));
            AddFile(form, "UploadFile", "guide.txt", "wear gloves");

            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/MasterLink", form)).StatusCode);
            Assert.Equal("wear gloves", File.ReadAllText("wwwroot/Files/Links/Safety guide/guide.txt"));
            // The subject is "Link " followed by the link's name.
            string mail = _mail.Mails.Single(x => x.Contains("Subject: Link Safety guide"));
            Assert.Contains("To: lata@localhost", mail);
            Assert.Contains("guide.txt", mail);

            var link = (await Json(await client.GetAsync("/api/MasterLink/getalls")))["data"].AsArray().Single(x => (string)x["name"] == "Safety guide");
            int id = (int)link["id"];
            Assert.Equal("/Files/Links/Safety guide/guide.txt", (string)link["filePath"]);
            // The PUT below is accepted only after the record is opened with editable=true.
            await client.GetAsync($"/api/MasterLink/{id}?editable=true");
            // The edit form carries no file, yet the stored fileName stays guide.txt.
            var edit = Form(("Id", id.ToString()), ("Name", "Safety manual"), ("SeedingLinkTypeValue", "Indian"), ("SeedingLinkCategoryValue", "File"));
            Assert.Equal("Record successfully edited", (string)(await Json(await client.PutAsync("/api/MasterLink", edit)))["message"]);
            link = (await Json(await client.GetAsync($"/api/MasterLink/{id}")))["data"];
            Assert.Equal("Safety manual", (string)link["name"]);
            Assert.Equal("guide.txt", (string)link["fileName"]);

            // An active record cannot be deleted (BadRequest) until the "{id},false" call
            // deactivates it.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync($"/api/MasterLink/{id}")).StatusCode);
            await client.PutAsync($"/api/MasterLink/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/MasterLink/{id}")).StatusCode);
            // Deleting an id that is already gone answers NoContent, not an error.
            Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/MasterLink/{id}")).StatusCode);
        }

        [Fact]
        public async Task AnnouncementsAreAddedAndMailedAndThoseInForceAreListed()
        {
            var (_, author) = await _api.AddEmployee("Anil Das", "anil@localhost", "announcer");
            var client = _mail.Client(author);
            // An effectiveFrom of today counts as in force; the one 30 days ahead does not.
            var closed = new { name = "Plant closed on Friday", effectiveFrom = DateTime.Today, isActive = true };
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("/api/MasterAnnouncement", closed)).StatusCode);
            await client.PostAsJsonAsync("/api/MasterAnnouncement", new { name = "Audit next month", effectiveFrom = DateTime.Today.AddDays(30), isActive = true });
            // The same name again is refused with Conflict.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("/api/MasterAnnouncement", closed)).StatusCode);
            // Single shows the refused duplicate sent no second mail.
            Assert.Contains("To: anil@localhost", _mail.Mails.Single(x => x.Contains("Subject: Announcement Plant closed on Friday")));

            var inForce = (await Json(await client.GetAsync("/api/MasterAnnouncement/GetByEffectiveDate")))["data"].AsArray();
            Assert.Contains(inForce, x => (string)x["name"] == closed.name);
            Assert.DoesNotContain(inForce, x => (string)x["name"] == "Audit next month");

            int id = (int)(await Json(await client.GetAsync("/api/MasterAnnouncement/getalls")))["data"].AsArray().Single(x => (string)x["name"] == closed.name)["id"];
            // The record fetched for editing is sent back whole, with only its name changed.
            var item = (await Json(await client.GetAsync($"/api/MasterAnnouncement/{id}?editable=true")))["data"];
            item["name"] = "Plant closed on Saturday";
            Assert.Equal("Record successfully edited", (string)(await Json(await client.PutAsync("/api/MasterAnnouncement", Body(item))))["message"]);
            await client.PutAsync($"/api/MasterAnnouncement/{id},false", null);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/MasterAnnouncement/{id}")).StatusCode);
        }
    }
}
