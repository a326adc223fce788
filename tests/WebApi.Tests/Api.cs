using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>
    /// The program through the real Startup, on a database made anew for the test run, with a
    /// client signed in as the seeded admin.
    /// </summary>
    public class Api : WebApplicationFactory<Program>
    {
        public const string AdminName = "admin";
        public const string AdminPassword = "Admin@123";
        public const string SecretKey = "local-signing-key-of-this-back-office-0123456789";

        public HttpClient Admin { get; }

        public Api()
        {
            using (var scope = Services.CreateScope())
            {
                var database = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>().Database;
                database.EnsureDeleted();
                database.EnsureCreated();
            }
            Admin = SignIn(AdminName, AdminPassword).Result;
        }

        private readonly Dictionary<int, MailSink> _sinks = new();

        /// <summary>
        /// The program as this one, but mailing through a sink of this test run on the local port given.
        /// </summary>
        public MailSink MailingTo(int port)
        {
            if (!_sinks.TryGetValue(port, out var sink))
            {
                _sinks[port] = sink = new MailSink(this, port);
            }
            return sink;
        }

        public async Task<HttpClient> SignIn(string userName, string password)
        {
            var client = CreateClient();
            var answer = await Json(await client.PostAsJsonAsync("/api/Users/authenticate", new { userName, password }));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)answer["data"]["accessToken"]);
            return client;
        }

        /// <summary>
        /// A token that this program would have signed, but that expired a minute ago.
        /// </summary>
        public static string ExpiredToken()
        {
            var key = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(SecretKey));
            var token = new JwtSecurityToken(claims: new[] { new System.Security.Claims.Claim("nameid", "1") },
                notBefore: DateTime.UtcNow.AddMinutes(-10), expires: DateTime.UtcNow.AddMinutes(-1),
                signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        /// <summary>
        /// Adds an employee; with a user name, as a new user, whose signed-in client comes back.
        /// </summary>
        public async Task<(int Id, HttpClient Client)> AddEmployee(string name, string email, string userName = null)
        {
            int? userId = null;
            HttpClient client = null;
            if (userName != null)
            {
                userId = (int)(await Json(await Admin.PostAsJsonAsync("/api/Users", new { userName, password = "pass", roleId = 1, isActive = true })))["data"]["id"];
                client = await SignIn(userName, "pass");
            }
            using var scope = Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            var employee = new PeldaTec.Entities.Models.MasterEmployee { Name = name, Email = email, UserId = userId };
            context.MasterEmployees.Add(employee);
            context.SaveChanges();
            return (employee.Id, client);
        }

        /// <summary>
        /// Changes the database through a context of its own and saves it.
        /// </summary>
        public void Db(Action<Entities.RepositoryContext> change)
        {
            using var scope = Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>();
            change(context);
            context.SaveChanges();
        }

        /// <summary>
        /// Adds the entity to the database; it comes back with its id.
        /// </summary>
        public T Stored<T>(T entity) where T : class
        {
            Db(context => context.Add(entity));
            return entity;
        }

        public static async Task<JsonNode> Json(HttpResponseMessage response)
        {
            var text = await response.Content.ReadAsStringAsync();
            return string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);
        }

        /// <summary>
        /// The data of the answer to the call.
        /// </summary>
        public static async Task<JsonNode> Data(Task<HttpResponseMessage> call) => (await Json(await call))["data"];

        /// <summary>
        /// A multipart form of the fields.
        /// </summary>
        public static MultipartFormDataContent Form(params (string Name, string Value)[] fields)
        {
            var form = new MultipartFormDataContent();
            foreach (var (name, value) in fields)
            {
                form.Add(new StringContent(value), name);
            }
            return form;
        }

        /// <summary>
        /// Adds a file of the text to the form, under the name given.
        /// </summary>
        public static void AddFile(MultipartFormDataContent form, string name, string fileName, string text) =>
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes(text)), name, fileName);

        /// <summary>
        /// An upload of a workbook (under "file") of one sheet: the rows' cells in order; a null cell stays empty.
        /// </summary>
        public static MultipartFormDataContent Xlsx(params object[][] rows)
        {
            using var book = new XLWorkbook();
            var sheet = book.AddWorksheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                for (int c = 0; c < rows[r].Length; c++)
                {
                    if (rows[r][c] != null)
                    {
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                    }
                }
            }
            var stream = new MemoryStream();
            book.SaveAs(stream);
            return new MultipartFormDataContent { { new ByteArrayContent(stream.ToArray()), "file", "list.xlsx" } };
        }

        /// <summary>
        /// The same with the columns named in its first row: each row fills the columns that its properties name.
        /// </summary>
        public static MultipartFormDataContent XlsxOf(string[] columns, params object[] rows) =>
            Xlsx(rows.Select(row => columns.Select(column => row.GetType().GetProperty(column)?.GetValue(row)).ToArray()).Prepend(columns).ToArray());

        public static JsonContent Body(object value) => JsonContent.Create(value);

        /// <summary>
        /// A data table's request for the first page of ten rows, ordered by its column, which may be searched.
        /// </summary>
        public static object Table(string search = "", string column = "id", string columnSearch = "") => new
        {
            draw = 1, start = 0, length = 10, search = new { value = search },
            order = new[] { new { column = 0, dir = "asc" } },
            columns = new[] { new { data = column, search = new { value = columnSearch } } }
        };
    }

    /// <summary>
    /// An SMTP server on a local port that keeps each mail it is sent, as its text, and the program mailing to it.
    /// </summary>
    public class MailSink
    {
        private readonly Api _api;
        private readonly WebApplicationFactory<Program> _program;

        public ConcurrentQueue<string> Mails { get; } = new();

        public MailSink(Api api, int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    _ = Serve(await listener.AcceptTcpClientAsync());
                }
            });
            _api = api;
            _program = api.WithWebHostBuilder(web => web.ConfigureAppConfiguration((_, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string> { ["AppSettings:Port"] = port.ToString() })));
        }

        /// <summary>
        /// A client of the program mailing here, signed in as the client given is.
        /// </summary>
        public HttpClient Client(HttpClient signedIn)
        {
            var client = _program.CreateClient();
            client.DefaultRequestHeaders.Authorization = signedIn.DefaultRequestHeaders.Authorization;
            return client;
        }

        /// <summary>
        /// An employee "Emp (user name)" of the new user, mailed at (user name)@localhost; its client mails here.
        /// </summary>
        public async Task<(int Id, HttpClient Client)> Employee(string userName)
        {
            var (id, client) = await _api.AddEmployee("Emp " + userName, userName + "@localhost", userName);
            return (id, Client(client));
        }

        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                await writer.WriteLineAsync("220 sink");
                string line;
                while ((line = await reader.ReadLineAsync()) != null && !line.StartsWith("QUIT"))
                {
                    if (line.StartsWith("DATA"))
                    {
                        await writer.WriteLineAsync("354 go on");
                        var mail = new StringBuilder();
                        while ((line = await reader.ReadLineAsync()) != ".")
                        {
                            mail.AppendLine(line);
                        }
                        Mails.Enqueue(mail.ToString());
                    }
                    await writer.WriteLineAsync("250 ok");
                }
                await writer.WriteLineAsync("221 bye");
            }
        }
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<Api>
    {
    }
}
