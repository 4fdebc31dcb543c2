// The library's example: creates a project from files on a RenvoNix server, prints its documents
// and lists the projects.
// dotnet run --project example -- <server uri> <login> <password> <source language> <target language> <file>...
using DradaRa.RenvoNix.AppIntegrations.Client;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;

if (args.Length < 6)
{
    Console.Error.WriteLine("usage: <server uri> <login> <password> <source language> <target language> <file>...");
    return 2;
}

var client = new RenvoNixApiClient(new RenvoNixApiConfig(args[0], args[1], args[2]));
Console.WriteLine($"Account: {(await client.Account.GetAccountInfo()).Name}");

var files = args.Skip(5).Select(path => new FileModel { Name = Path.GetFileName(path), Content = File.OpenRead(path) }).ToList();
var project = await client.Projects.CreateProject(
    new CreateProjectModel { Name = $"Example {DateTime.Now:yyyy-MM-dd HH:mm:ss}", SourceLanguage = args[3], TargetLanguages = [args[4]] },
    files);
files.ForEach(f => f.Content.Dispose());
foreach (var document in project.Documents)
{
    Console.WriteLine($"{document.Name} ({document.TargetLanguage}): {document.WordsCount} words");
}

foreach (var listed in await client.Projects.List())
{
    Console.WriteLine($"Project {listed.Name}: {listed.Documents.Length} documents");
}

return 0;
