using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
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

        /// <summary>
        /// The program as this one, but mailing through the SMTP server on the local port given (a test's mail sink).
        /// </summary>
        public WebApplicationFactory<Program> MailingTo(int port) => WithWebHostBuilder(web => web.ConfigureAppConfiguration((_, config) =>
            config.AddInMemoryCollection(new Dictionary<string, string> { ["AppSettings:Port"] = port.ToString() })));

        /// <summary>
        /// A client of the factory, signed in as the client given is.
        /// </summary>
        public static HttpClient SignedInAs(WebApplicationFactory<Program> factory, HttpClient signedIn)
        {
            var client = factory.CreateClient();
            client.DefaultRequestHeaders.Authorization = signedIn.DefaultRequestHeaders.Authorization;
            return client;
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

        public static JsonContent Body(object value) => JsonContent.Create(value);

        /// <summary>
        /// A data table's request for the first page of ten rows.
        /// </summary>
        public static object Table(string search = "") => new
        {
            draw = 1, start = 0, length = 10, search = new { value = search },
            order = new[] { new { column = 0, dir = "asc" } },
            columns = new[] { new { data = "id", search = new { value = "" } } }
        };
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<Api>
    {
    }
}
