// Stand-in for the RenvoNix integration API server, which can't be had here. An ASP.NET Core
// minimal-API program that keeps everything in memory and answers, under /api/integration/v1/,
// the routes that the library's area clients call, reading and writing the contract models.
// Start: dotnet run --project stubs/RenvoNixServer -- --urls http://127.0.0.1:5080
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using DradaRa.Globalization.Bcp47;
using DradaRa.RenvoNix.AppIntegrations.Contract;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AuthenticationHeaderValue = System.Net.Http.Headers.AuthenticationHeaderValue;

namespace RenvoNixServer;

public static class Program
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Builds the stand-in from command-line args (such as --urls), with empty state.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
        var settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))["StandIn"].ToObject<StandInSettings>();
        foreach (var executive in settings.AssignableExecutives.Where(e => e.EMail != null))
        {
            executive.Md5HashOfEMail = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(executive.EMail.Trim().ToLowerInvariant())));
        }

        // One request at a time, so the in-memory state needs no finer locking.
        var gate = new SemaphoreSlim(1);
        var credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{settings.Login}:{settings.Password}"));
        app.Use(async (context, next) =>
        {
            if (!AuthenticationHeaderValue.TryParse(context.Request.Headers.Authorization, out var auth)
                || !auth.Scheme.Equals("Basic", StringComparison.OrdinalIgnoreCase) || auth.Parameter != credentials)
            {
                await Wire.Fail(context, new ApiError(401, "Wrong or missing credentials."));
                return;
            }

            await gate.WaitAsync();
            try
            {
                await next(context);
            }
            catch (ApiError error)
            {
                await Wire.Fail(context, error);
            }
            finally
            {
                gate.Release();
            }
        });

        var api = app.MapGroup("/api/integration/v1");
        api.MapGet("account", () => Wire.Json(settings.Account));
        api.MapGet("account/assignableExecutives", () => Wire.Json(settings.AssignableExecutives));
        api.MapGet("account/mtengines", () => Wire.Json(settings.MtEngines));
        api.MapGet("directory", (DirectoryType type) => Wire.Json(new DirectoryModel { Type = type, Items = settings.Directories.GetValueOrDefault(type, []) }));
        api.MapGet("directory/formats", () => Wire.Json(settings.FileFormats));

        var placeholders = new List<PlaceholderFormatModel>();
        api.MapGet("placeholders", () => Wire.Json(placeholders));
        api.MapGet("placeholders/validate", (string format) =>
        {
            Wire.CheckRegex(format);
            return Results.Ok();
        });
        api.MapPut("placeholders", async (HttpRequest request) =>
        {
            var formats = await Wire.Body<List<PlaceholderFormatModel>>(request) ?? [];
            formats.ForEach(f => Wire.CheckRegex(f.Regex));
            placeholders.Clear();
            placeholders.AddRange(formats);
            return Results.Ok();
        });

        var memories = new MemoryStore(settings);
        memories.Map(api);
        new ProjectStore(settings, memories).Map(api);
        new InvoiceStore(settings).Map(api);
        return app;
    }
}

/// <summary>
/// What the stand-in is configured with: the "StandIn" section of appsettings.json.
/// </summary>
public sealed class StandInSettings
{
    public string Login { get; set; }

    public string Password { get; set; }

    public AccountModel Account { get; set; }

    public AssignableExecutiveModel[] AssignableExecutives { get; set; }

    public MTEngineModel[] MtEngines { get; set; }

    public Dictionary<DirectoryType, DirectoryItemModel[]> Directories { get; set; }

    public FileFormatModel[] FileFormats { get; set; }

    public void CheckAccount(Guid? accountId)
    {
        if (accountId != null && accountId != Account.Id)
        {
            throw new ApiError(403, $"Account {accountId} is not accessible with these credentials.");
        }
    }

    public void CheckFormat(Upload file)
    {
        var extension = Path.GetExtension(file.Name).TrimStart('.');
        if (!FileFormats.Any(f => f.FileFormatName.Equals(extension, StringComparison.OrdinalIgnoreCase)))
        {
            throw new ApiError(415, $"The format of {file.Name} is not supported.");
        }
    }

    public AssignableExecutiveModel Executive(Guid id, UserType type) =>
        AssignableExecutives.FirstOrDefault(e => e.Id == id && e.Type == type) ?? throw Wire.NotFound($"Assignable {type.ToString().ToLowerInvariant()} {id}");
}

/// <summary>
/// A failure answered with its status and a plain message (or the given body).
/// </summary>
public sealed class ApiError(int status, string message, string contentType = "text/plain") : Exception(message)
{
    public int Status { get; } = status;

    public string ContentType { get; } = contentType;
}

/// <summary>
/// One uploaded file part.
/// </summary>
public sealed record Upload(string Name, byte[] Content);

/// <summary>
/// Reading requests and writing replies in the wire format that ApiClient uses.
/// </summary>
public static class Wire
{
    public static readonly JsonSerializerSettings Settings = new() { Converters = { new LanguageTagConverter() } };

    public static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value, Settings), "application/json");

    public static T Parse<T>(string json)
    {
        try
        {
            return json == null ? default : JsonConvert.DeserializeObject<T>(json, Settings);
        }
        catch (JsonException e)
        {
            throw Bad(e.Message);
        }
    }

    public static async Task<T> Body<T>(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return Parse<T>(await reader.ReadToEndAsync());
    }

    /// <summary>
    /// Reads a multipart upload section by section: parts with a file name are files, the part
    /// without one is the JSON model.
    /// </summary>
    public static async Task<(List<Upload> Files, string Model)> ReadParts(HttpRequest request)
    {
        if (!request.HasFormContentType)
        {
            throw Bad("A multipart upload is expected.");
        }

        var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value, request.Body);
        var files = new List<Upload>();
        string model = null;
        for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
        {
            using var content = new MemoryStream();
            await section.Body.CopyToAsync(content);
            var fileName = section.GetContentDispositionHeader()?.FileName;
            if (string.IsNullOrEmpty(fileName?.Value))
            {
                model = Encoding.UTF8.GetString(content.ToArray());
            }
            else
            {
                files.Add(new Upload(HeaderUtilities.RemoveQuotes(fileName.Value).Value, content.ToArray()));
            }
        }

        return files.Count > 0 ? (files, model) : throw Bad("At least one file must be provided.");
    }

    public static ApiError Bad(string message) => new(400, message);

    public static ApiError NotFound(string what) => new(404, $"{what} was not found.");

    public static string Language(string text) => LanguageTag.TryParse(text)?.ToString() ?? throw Bad($"'{text}' is no language tag.");

    /// <summary>
    /// Words of a file's text, markup left out.
    /// </summary>
    public static int CountWords(byte[] content) =>
        Regex.Replace(Encoding.UTF8.GetString(content), "<[^>]*>", " ").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;

    public static void CheckRegex(string pattern)
    {
        try
        {
            _ = new Regex(pattern ?? throw Bad("A regular expression must be given."));
        }
        catch (ArgumentException e)
        {
            throw Bad(e.Message);
        }
    }

    public static async Task Fail(HttpContext context, ApiError error)
    {
        context.Response.StatusCode = error.Status;
        context.Response.ContentType = error.ContentType;
        await context.Response.WriteAsync(error.Message);
    }
}
