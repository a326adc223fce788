using Microsoft.EntityFrameworkCore;

// The code stores local DateTime.Now in timestamp columns.
AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

var host = Host.CreateDefaultBuilder(args)
    .ConfigureWebHostDefaults(web => web.UseStartup<WebApi.Startup>().UseUrls("http://127.0.0.1:5000"))
    .Build();

using (var scope = host.Services.CreateScope())
{
    // Creates the schema from the model only where the database does not exist yet. It applies no
    // migrations.
    scope.ServiceProvider.GetRequiredService<Entities.RepositoryContext>().Database.EnsureCreated();
}

host.Run();

public partial class Program
{
}
