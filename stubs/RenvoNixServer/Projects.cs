// Part of the stand-in RenvoNix server: projects and their documents, translations, export and
// assignment, kept in memory.
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract.Exceptions;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RenvoNixServer;

/// <summary>
/// An uploaded file; its documents, one per target language, share it.
/// </summary>
public sealed class SourceFile(string name, byte[] content)
{
    public string Name { get; set; } = name;

    public byte[] Content { get; set; } = content;
}

public sealed class Project
{
    public ProjectModel Model { get; init; }

    public StageType[] Stages { get; init; }

    public string StatusBeforeCancel { get; set; }

    public List<Document> Documents { get; } = [];

    public TranslationMemoryForProjectModel[] Memories { get; set; } = [];
}

public sealed class Document
{
    public DocumentModel Model { get; init; }

    public Project Project { get; init; }

    public SourceFile File { get; init; }

    public byte[] Translation { get; set; }

    public TranslationTaskStatus? TranslationStatus { get; set; }

    public IEnumerable<Document> SameFile => Project.Documents.Where(d => d.File == File);
}

public sealed class ProjectStore(StandInSettings settings, MemoryStore memories)
{
    private const string Active = "InProgress";
    private const string Canceled = "Canceled";
    private static readonly JsonSerializerSettings CamelCase = new() { ContractResolver = new CamelCasePropertyNamesContractResolver() };

    private readonly List<Project> _projects = [];
    private readonly Dictionary<Guid, (ExportDocumentTaskModel Task, ExportDocumentRequestType Type)> _exports = [];

    public void Map(RouteGroupBuilder api)
    {
        api.MapGet("project/{id:guid}", (Guid id) => Wire.Json(View(Find(id))));
        api.MapGet("project/list", () => Wire.Json(_projects.Select(View)));
        api.MapPost("project/create", async (HttpRequest request) =>
        {
            var (files, json) = await Wire.ReadParts(request);
            var model = Wire.Parse<CreateProjectModel>(json) ?? throw Wire.Bad("A project model must be provided.");
            var targets = (model.TargetLanguages ?? []).Where(l => !string.IsNullOrWhiteSpace(l)).Select(Wire.Language).Distinct().ToArray();
            var project = new Project
            {
                Stages = model.WorkflowStages?.Count > 0 ? [.. model.WorkflowStages] : [StageType.Translation],
                Model = new ProjectModel
                {
                    Id = Guid.NewGuid(),
                    Name = CheckName(model.Name, null),
                    Description = model.Description,
                    Deadline = model.Deadline,
                    CreationDate = DateTime.UtcNow,
                    SourceLanguage = Wire.Language(model.SourceLanguage),
                    TargetLanguages = targets.Length > 0 ? targets : throw Wire.Bad("At least one target language must be provided."),
                    Status = Active,
                    ExternalTag = model.ExternalTag,
                },
            };
            Upload(project, files, model.DocumentProperties, null, null);
            _projects.Add(project);
            return Wire.Json(View(project));
        });
        api.MapPut("project/{id:guid}", async (Guid id, HttpRequest request) =>
        {
            var project = Find(id);
            var changes = await Wire.Body<ProjectChangesModel>(request) ?? throw Wire.Bad("Project changes must be provided.");
            project.Model.Name = changes.Name == null ? project.Model.Name : CheckName(changes.Name, project);
            project.Model.Description = changes.Description ?? project.Model.Description;
            project.Model.Deadline = changes.Deadline ?? project.Model.Deadline;
            project.Model.ExternalTag = changes.ExternalTag ?? project.Model.ExternalTag;
            return Results.Ok();
        });
        api.MapDelete("project/{id:guid}", (Guid id) =>
        {
            _projects.Remove(Find(id));
            return Results.Ok();
        });
        api.MapPost("project/cancel", (Guid projectId) =>
        {
            var project = Find(projectId);
            if (project.Model.Status != Canceled)
            {
                project.StatusBeforeCancel = project.Model.Status;
                project.Model.Status = Canceled;
            }

            return Results.Ok();
        });
        api.MapPost("project/restore", (Guid projectId) =>
        {
            var project = Find(projectId);
            project.Model.Status = project.Model.Status == Canceled ? project.StatusBeforeCancel : project.Model.Status;
            return Results.Ok();
        });
        api.MapPost("project/language", (Guid projectId, string targetLanguage) =>
        {
            var project = Find(projectId);
            var language = Wire.Language(targetLanguage);
            if (project.Model.TargetLanguages.Contains(language))
            {
                throw Wire.Bad($"Project {projectId} already has target language {language}.");
            }

            project.Model.TargetLanguages = [.. project.Model.TargetLanguages, language];
            foreach (var first in project.Documents.GroupBy(d => d.File).Select(g => g.First()).ToList())
            {
                AddDocument(project, first.File, language, first.Model.ExternalId, first.Model.MetaInfo, first.Model.PlaceholdersAreEnabled);
            }

            return Results.Ok();
        });
        api.MapPost("project/document", async (HttpRequest request, Guid projectId, string externalId, string metaInfo) =>
        {
            var project = Find(projectId);
            var (files, json) = await Wire.ReadParts(request);
            return Wire.Json(Upload(project, files, Wire.Parse<CreateDocumentPropertyModel[]>(json), externalId, metaInfo).Select(d => d.Model));
        });
        api.MapGet("project/{id:guid}/statistics", (Guid id, bool onlyExactMatches) =>
        {
            var project = Find(id);
            return Wire.Json(project.Model.TargetLanguages.ToDictionary(l => l, l =>
            {
                var documents = project.Documents.Where(d => d.Model.TargetLanguage == l).ToList();
                return new { documents = documents.Count, words = documents.Sum(d => d.Model.WordsCount) };
            }));
        });
        api.MapGet("project/{id:guid}/translationmemories", (Guid id, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            return Wire.Json(Find(id).Memories.Select(m => new ProjectTranslationMemoryModel { Id = m.Id, MatchThreshold = m.MatchThreshold, IsWritable = m.IsWritable }));
        });
        api.MapPost("project/{id:guid}/translationmemories", async (Guid id, Guid? accountId, HttpRequest request) =>
        {
            settings.CheckAccount(accountId);
            var project = Find(id);
            var models = await Wire.Body<TranslationMemoryForProjectModel[]>(request) ?? [];
            foreach (var model in models)
            {
                memories.Find(model.Id);
                if (model.MatchThreshold < 0 || model.MatchThreshold > 100)
                {
                    throw Wire.Bad($"The match threshold of memory {model.Id} must lie between 0 and 100.");
                }
            }

            project.Memories = models;
            return Results.Ok();
        });
        MapDocuments(api);
        MapAssignment(api);
    }

    private void MapDocuments(RouteGroupBuilder api)
    {
        api.MapGet("document", (string documentId) => Wire.Json(FindDocument(documentId).Model));
        api.MapPut("document/update", async (HttpRequest request, string documentId) =>
        {
            var document = FindDocument(documentId);
            var (files, json) = await Wire.ReadParts(request);
            var file = files.Count == 1 ? files[0] : throw Wire.Bad("Exactly one file must be provided.");
            settings.CheckFormat(file);
            var properties = Wire.Parse<UploadDocumentPropertiesModel>(json);
            document.File.Content = file.Content;
            var updated = document.SameFile.ToList();
            foreach (var d in updated)
            {
                Restart(d);
                d.Model.PlaceholdersAreEnabled = properties?.EnablePlaceholders ?? d.Model.PlaceholdersAreEnabled;
            }

            return Wire.Json(updated.Select(d => d.Model));
        });
        api.MapPut("document/rename", (string documentId, string newName) =>
        {
            var document = FindDocument(documentId);
            document.File.Name = string.IsNullOrWhiteSpace(newName) ? throw Wire.Bad("A new name must be provided.") : newName;
            foreach (var d in document.SameFile)
            {
                d.Model.Name = newName;
            }

            return Results.Ok();
        });
        api.MapDelete("document", ([FromQuery] string[] documentIds) =>
        {
            foreach (var d in FindDocuments(documentIds))
            {
                d.Project.Documents.Remove(d);
            }

            return Results.Ok();
        });
        api.MapPut("document/translate", async (HttpRequest request, string documentId, bool confirmTranslation) =>
        {
            var document = FindDocument(documentId);
            Translate(document, (await Wire.ReadParts(request)).Files[0].Content, confirmTranslation);
            return Results.Ok();
        });
        api.MapPut("document/translateWithXliff", async (HttpRequest request, string documentId, bool confirmTranslation, bool overwriteUpdatedSegments) =>
        {
            var document = FindDocument(documentId);
            var content = (await Wire.ReadParts(request)).Files[0].Content;
            List<(string Source, string Target)> pairs;
            try
            {
                var xliff = XDocument.Load(new MemoryStream(content));
                pairs = xliff.Root.Name.LocalName != "xliff" ? throw new XmlException("The root element is not xliff.") : xliff.Descendants()
                    .Where(e => e.Name.LocalName == "trans-unit")
                    .Select(u => (Source: u.Elements().FirstOrDefault(e => e.Name.LocalName == "source")?.Value, Target: u.Elements().FirstOrDefault(e => e.Name.LocalName == "target")?.Value))
                    .Where(p => p.Source != null && p.Target != null)
                    .ToList();
            }
            catch (XmlException)
            {
                document.TranslationStatus = TranslationTaskStatus.Failed;
                return Results.Ok();
            }

            Translate(document, content, confirmTranslation);
            foreach (var memory in document.Project.Memories.Where(m => m.IsWritable))
            {
                memories.Store(memory.Id, document.Model.SourceLanguage, document.Model.TargetLanguage, pairs, overwriteUpdatedSegments);
            }

            return Results.Ok();
        });
        api.MapGet("document/translate/status", (string documentId) =>
            Wire.Json(FindDocument(documentId).TranslationStatus ?? throw Wire.NotFound($"A translation upload of document {documentId}")));
        api.MapPost("document/export", ([FromQuery] string[] documentIds, ExportDocumentRequestType type, int? stageNumber) =>
        {
            var documents = FindDocuments(documentIds);
            if (stageNumber != null)
            {
                documents.ForEach(d => Stage(d, stageNumber.Value));
            }

            var task = new ExportDocumentTaskModel { Id = Guid.NewGuid(), DocumentIds = documents.Select(d => d.Model.Id).ToArray() };
            _exports[task.Id] = (task, type);
            return Wire.Json(task);
        });
        api.MapGet("document/export/{taskId:guid}", (Guid taskId) =>
        {
            var (task, type) = _exports.TryGetValue(taskId, out var export) ? export : throw Wire.NotFound($"Export task {taskId}");
            using var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
            {
                foreach (var document in FindDocuments(task.DocumentIds))
                {
                    using var entry = archive.CreateEntry($"{document.Model.TargetLanguage}/{document.Model.Name}").Open();
                    entry.Write(type == ExportDocumentRequestType.Target ? document.Translation ?? document.File.Content : document.File.Content);
                }
            }

            return Results.File(zip.ToArray(), "application/zip", $"export-{taskId}.zip");
        });
    }

    private void MapAssignment(RouteGroupBuilder api)
    {
        api.MapPost("document/assignFreelancers", async (HttpRequest request, string documentId, int stageNumber) =>
        {
            var document = FindDocument(documentId);
            var stage = Stage(document, stageNumber);
            var users = (await Wire.Body<Guid[]>(request) ?? []).Select(id => settings.Executive(id, UserType.User)).ToList();
            var shares = Split(document.Model.WordsCount, users.Count > 0 ? users.Count : throw Wire.Bad("At least one freelancer must be given."));
            stage.Executives = users.Select((u, i) => new AssignedExecutiveModel { Id = u.Id, Type = u.Type, AssignedWordsCount = shares[i] }).ToArray();
            stage.UnassignedWordsCount = 0;
            return Results.Ok();
        });
        api.MapPost("document/assign", async (HttpRequest request, string documentId, int stageNumber) =>
        {
            var document = FindDocument(documentId);
            var stage = Stage(document, stageNumber);
            var model = await Wire.Body<AssignExecutivesRequestModel>(request);
            var executives = model?.Executives is { Length: > 0 } given ? given : throw Wire.Bad("At least one executive must be given.");
            Array.ForEach(executives, e => settings.Executive(e.Id, e.Type));
            var replace = model.AssignmentMode == AssignmentMode.Replace;
            var pool = replace ? document.Model.WordsCount : stage.UnassignedWordsCount;
            var rest = pool - executives.Sum(e => e.WordsCount ?? 0);
            var sharing = executives.Count(e => e.WordsCount == null);
            var shares = new Queue<int>(Split(rest >= 0 ? rest : throw Wire.Bad($"Only {pool} words are left to assign."), sharing));
            var words = executives.Select(e => e.WordsCount ?? shares.Dequeue()).ToArray();
            if (words.Any(w => w < (model.MinWordsCountForExecutive ?? 0)))
            {
                throw Wire.Bad($"Each executive must get at least {model.MinWordsCountForExecutive} words.");
            }

            List<AssignedExecutiveModel> assigned = replace ? [] : [.. stage.Executives];
            for (var i = 0; i < executives.Length; i++)
            {
                var current = assigned.Find(a => a.Id == executives[i].Id && a.Type == executives[i].Type);
                if (current == null)
                {
                    assigned.Add(current = new AssignedExecutiveModel { Id = executives[i].Id, Type = executives[i].Type });
                }

                current.AssignedWordsCount += words[i];
            }

            stage.Executives = [.. assigned];
            stage.UnassignedWordsCount = pool - words.Sum();
            return Results.Ok();
        });
        api.MapPut("project/{id:guid}/assignGroupToWorkflowStage", (Guid id, string groupName, StageType workflowStage, string targetLanguage) =>
        {
            var project = Find(id);
            var group = settings.AssignableExecutives.FirstOrDefault(e => e.Type == UserType.Group && e.Name == groupName) ?? throw Wire.NotFound($"Group {groupName}");
            var language = targetLanguage == null ? null : Wire.Language(targetLanguage);
            foreach (var document in project.Documents.Where(d => language == null || d.Model.TargetLanguage == language))
            {
                foreach (var stage in document.Model.WorkflowStages.Where((_, i) => project.Stages[i] == workflowStage))
                {
                    stage.Executives = [new AssignedExecutiveModel { Id = group.Id, Type = group.Type, AssignedWordsCount = document.Model.WordsCount }];
                    stage.UnassignedWordsCount = 0;
                }
            }

            return Results.Ok();
        });
        api.MapGet("project/{id:guid}/completedWorkStatistics", (Guid id) =>
        {
            var project = Find(id);
            var assignments = project.Documents.SelectMany(d => d.Model.WorkflowStages.SelectMany((stage, i) => stage.Executives.Select(e => (Document: d, Number: i + 1, Executive: e))));
            return Wire.Json(assignments
                .GroupBy(a => (a.Executive.Id, a.Executive.Type, a.Number, a.Document.Model.TargetLanguage))
                .Select(g => new ExecutiveStatisticsModel
                {
                    Executive = new ExecutiveModel { Id = g.Key.Id, Type = g.Key.Type },
                    StageType = project.Stages[g.Key.Number - 1].ToString(),
                    StageNumber = g.Key.Number,
                    TargetLanguage = g.Key.TargetLanguage,
                    Total = Rows(g.Select(a => a.Executive)),
                    Documents = g.Select(a => new CompletedWorkStatisticsModel { Name = a.Document.Model.Name, Statistics = Rows([a.Executive]) }).ToList(),
                }));
        });
    }

    private static List<StatisticsRowModel> Rows(IEnumerable<AssignedExecutiveModel> executives) =>
    [
        new StatisticsRowModel { Name = "assigned", Words = executives.Sum(e => e.AssignedWordsCount) },
        new StatisticsRowModel { Name = "completed", Words = executives.Sum(e => (int)(e.AssignedWordsCount * e.Progress / 100)) },
    ];

    /// <summary>
    /// Splits words evenly; the first shares take the remainder.
    /// </summary>
    private static int[] Split(int words, int count) => Enumerable.Range(0, count).Select(i => words / count + (i < words % count ? 1 : 0)).ToArray();

    private Project Find(Guid id) => _projects.Find(p => p.Model.Id == id) ?? throw Wire.NotFound($"Project {id}");

    private Document FindDocument(string id) =>
        _projects.SelectMany(p => p.Documents).FirstOrDefault(d => d.Model.Id == id) ?? throw Wire.NotFound($"Document {id}");

    private List<Document> FindDocuments(string[] ids) =>
        ids is { Length: > 0 } ? ids.Select(FindDocument).ToList() : throw Wire.Bad("At least one document id must be provided.");

    private static DocumentWorkflowStageModel Stage(Document document, int number) =>
        number >= 1 && number <= document.Model.WorkflowStages.Length
            ? document.Model.WorkflowStages[number - 1]
            : throw Wire.Bad($"Document {document.Model.Id} has no workflow stage {number}.");

    private static ProjectModel View(Project project)
    {
        project.Model.Documents = project.Documents.Select(d => d.Model).ToArray();
        return project.Model;
    }

    private string CheckName(string name, Project except)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw Wire.Bad("A project name must be provided.");
        }

        if (_projects.Any(p => p != except && p.Model.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            var error = new ApiSpecificError("ProjectNameDuplicate", $"A project named {name} already exists.") { CorrelationId = Guid.NewGuid() };
            throw new ApiError(409, JsonConvert.SerializeObject(error, CamelCase), "application/json");
        }

        return name;
    }

    /// <summary>
    /// Adds one document per file and target language; properties[i] applies to file i, and the
    /// query's externalId and metaInfo win over it.
    /// </summary>
    private List<Document> Upload(Project project, List<Upload> files, IReadOnlyList<CreateDocumentPropertyModel> properties, string externalId, string metaInfo)
    {
        files.ForEach(settings.CheckFormat);
        var languages = files.Select((_, i) => properties?.ElementAtOrDefault(i)?.TargetLanguages?.Select(Wire.Language).ToArray() ?? project.Model.TargetLanguages).ToList();
        if (languages.Any(l => l.Except(project.Model.TargetLanguages).Any()))
        {
            throw Wire.Bad("Document target languages must be among the project's.");
        }

        return files.SelectMany((f, i) =>
        {
            var file = new SourceFile(f.Name, f.Content);
            var property = properties?.ElementAtOrDefault(i);
            return languages[i].Select(l => AddDocument(project, file, l, externalId ?? property?.ExternalId, metaInfo ?? property?.MetaInfo, property?.EnablePlaceholders ?? false));
        }).ToList();
    }

    private static Document AddDocument(Project project, SourceFile file, string language, string externalId, string metaInfo, bool placeholders)
    {
        var document = new Document
        {
            Project = project,
            File = file,
            Model = new DocumentModel
            {
                Id = Guid.NewGuid().ToString(),
                Name = file.Name,
                CreationDate = DateTime.UtcNow,
                Deadline = project.Model.Deadline,
                SourceLanguage = project.Model.SourceLanguage,
                TargetLanguage = language,
                DocumentDisassemblingStatus = DocumentDisassemblingStatus.Completed,
                ExternalId = externalId,
                MetaInfo = metaInfo,
                PlaceholdersAreEnabled = placeholders,
            },
        };
        Restart(document);
        project.Documents.Add(document);
        return document;
    }

    /// <summary>
    /// Counts the words of the document's file and starts its stages over.
    /// </summary>
    private static void Restart(Document document)
    {
        document.Model.WordsCount = Wire.CountWords(document.File.Content);
        document.Model.Status = DocumentStatus.NotStarted;
        document.Model.WorkflowStages = document.Project.Stages.Select(_ => new DocumentWorkflowStageModel { UnassignedWordsCount = document.Model.WordsCount, Executives = [] }).ToArray();
        document.Translation = null;
        document.TranslationStatus = null;
    }

    private static void Translate(Document document, byte[] translation, bool confirm)
    {
        document.Translation = translation;
        document.TranslationStatus = TranslationTaskStatus.Completed;
        document.Model.Status = confirm ? DocumentStatus.Completed : DocumentStatus.InProgress;
        document.Model.StatusModificationDate = DateTime.UtcNow;
        if (!confirm)
        {
            return;
        }

        foreach (var stage in document.Model.WorkflowStages)
        {
            stage.Progress = 100;
            stage.WordsTranslated = document.Model.WordsCount;
            stage.Status = WorkflowStageStatus.Completed;
            Array.ForEach(stage.Executives, e => e.Progress = 100);
        }
    }
}
