// Part of the stand-in RenvoNix server: translation memories, their TMX imports and exports and
// match lookups, kept in memory.
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using DradaRa.Globalization.Bcp47;
using DradaRa.RenvoNix.AppIntegrations.WebApi;

namespace RenvoNixServer;

public sealed class Memory
{
    public TranslationMemoryModel Model { get; init; }

    /// <summary>
    /// Each unit maps a language tag to its TMX seg element.
    /// </summary>
    public List<Dictionary<string, XElement>> Units { get; } = [];
}

public sealed class ImportTask
{
    public TMImportTaskModel Model { get; init; }

    public bool ReplaceAllContent { get; init; }

    public List<XDocument> Files { get; init; }
}

public sealed class MemoryStore(StandInSettings settings)
{
    /// <summary>
    /// TMX inline elements whose content is native code rather than segment text.
    /// </summary>
    private static readonly string[] InlineCodes = ["bpt", "ept", "it", "ph", "ut"];

    private readonly List<Memory> _memories = [];
    private readonly List<ImportTask> _pending = [];

    public void Map(RouteGroupBuilder api)
    {
        api.MapPost("translationmemory", async (HttpRequest request, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            var model = await Wire.Body<CreateTranslationMemoryModel>(request) ?? throw Wire.Bad("A translation memory must be provided.");
            var targets = model.TargetLanguages ?? [];
            if (targets.Any(t => t.ToString() == ""))
            {
                throw Wire.Bad("A target language is no language tag.");
            }

            var memory = new Memory
            {
                Model = new TranslationMemoryModel
                {
                    Id = Guid.NewGuid(),
                    Name = string.IsNullOrWhiteSpace(model.Name) ? throw Wire.Bad("A translation memory name must be provided.") : model.Name,
                    Description = model.Description,
                    SourceLanguage = model.SourceLanguage.ToString() != "" ? model.SourceLanguage : throw Wire.Bad("A source language must be provided."),
                    TargetLanguages = targets,
                },
            };
            _memories.Add(memory);
            return Wire.Json(memory.Model.Id);
        });
        api.MapPut("translationmemory/{tmId:guid}/targets", async (HttpRequest request, Guid tmId, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            var memory = Find(tmId);
            var languages = await Wire.Body<string[]>(request) ?? [];
            memory.Model.TargetLanguages = languages.Select(l => LanguageTag.TryParse(l) ?? throw Wire.Bad($"'{l}' is no language tag.")).ToArray();
            return Results.Ok();
        });
        api.MapGet("translationmemory/{tmId:guid}", (Guid tmId, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            return Wire.Json(Find(tmId).Model);
        });
        api.MapDelete("translationmemory/{tmId:guid}", (Guid tmId, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            _memories.Remove(Find(tmId));
            _pending.RemoveAll(t => t.Model.TranslationMemoryId == tmId);
            return Results.Ok();
        });
        api.MapGet("translationmemory", (string lastProcessedId, int? batchSize, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            Guid? last = string.IsNullOrEmpty(lastProcessedId) ? null : Guid.TryParse(lastProcessedId, out var id) ? id : throw Wire.Bad($"'{lastProcessedId}' is no id.");
            return Wire.Json(_memories.Select(m => m.Model).OrderBy(m => m.Id).Where(m => last == null || m.Id.CompareTo(last.Value) > 0).Take(batchSize ?? 0));
        });
        api.MapPost("translationmemory/{tmId:guid}", async (HttpRequest request, Guid tmId, bool replaceAllContent, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            Find(tmId);
            var task = new ImportTask
            {
                Model = new TMImportTaskModel { Id = Guid.NewGuid(), TranslationMemoryId = tmId },
                ReplaceAllContent = replaceAllContent,
                Files = (await Wire.ReadParts(request)).Files.Select(ParseTmx).ToList(),
            };
            _pending.Add(task);
            return Wire.Json(task.Model);
        });
        api.MapGet("translationmemory/task", (Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            return Wire.Json(_pending.Select(t => t.Model));
        });
        api.MapDelete("translationmemory/task/{taskId:guid}", (Guid taskId, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            return _pending.RemoveAll(t => t.Model.Id == taskId) > 0 ? Results.Ok() : throw Wire.NotFound($"Import task {taskId}");
        });
        api.MapGet("translationmemory/{tmId:guid}/file", (Guid tmId, bool withTags, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            var memory = Find(tmId);
            var tmx = new XDocument(new XElement(
                "tmx",
                new XAttribute("version", "1.4"),
                new XElement("header", new XAttribute("creationtool", "RenvoNixServer"), new XAttribute("segtype", "sentence"), new XAttribute("o-tmf", "RenvoNix"), new XAttribute("adminlang", "en-US"), new XAttribute("srclang", memory.Model.SourceLanguage), new XAttribute("datatype", "plaintext")),
                new XElement("body", Units(memory).Select(u => new XElement("tu", u.Select(s => new XElement(
                    "tuv",
                    new XAttribute(XNamespace.Xml + "lang", s.Key),
                    withTags ? new XElement(s.Value) : new XElement("seg", Text(s.Value)))))))));
            using var content = new MemoryStream();
            tmx.Save(content);
            return Results.File(content.ToArray(), "application/xml", $"{memory.Model.Name}.tmx");
        });
        api.MapPost("translationmemory/matches", async (HttpRequest request, Guid tmId, Guid? accountId) =>
        {
            settings.CheckAccount(accountId);
            var memory = Find(tmId);
            var model = await Wire.Body<TmMatchesRequest>(request);
            var text = model?.Segment?.Text ?? throw Wire.Bad("A segment text must be provided.");
            var (source, target) = (Wire.Language(model.SourceLanguage), Wire.Language(model.TargetLanguage));
            var best = Units(memory)
                .Where(u => u.ContainsKey(source) && u.ContainsKey(target))
                .Select(u => (Unit: u, Match: Match(text, Text(u[source]), model.CheckFuzzyMatches)))
                .Where(m => m.Match > 0)
                .OrderByDescending(m => m.Match)
                .FirstOrDefault();
            return Wire.Json(best.Unit == null ? null : new SegmentWithMatchesModel
            {
                SourceText = Text(best.Unit[source]),
                TargetText = Text(best.Unit[target]),
                SegmentMatch = best.Match,
                Tags = Tags(best.Unit[target]),
            });
        });
    }

    public Memory Find(Guid id) => _memories.Find(m => m.Model.Id == id) ?? throw Wire.NotFound($"Translation memory {id}");

    /// <summary>
    /// Puts source and target pairs into a memory of these languages; a source already there keeps
    /// its target unless overwrite is set.
    /// </summary>
    public void Store(Guid tmId, string source, string target, List<(string Source, string Target)> pairs, bool overwrite)
    {
        var memory = _memories.Find(m => m.Model.Id == tmId);
        if (memory == null || memory.Model.SourceLanguage.ToString() != source || !memory.Model.TargetLanguages.Any(t => t.ToString() == target))
        {
            return;
        }

        var units = Units(memory);
        foreach (var pair in pairs)
        {
            var unit = units.Find(u => u.TryGetValue(source, out var seg) && Text(seg) == pair.Source);
            if (unit == null)
            {
                units.Add(unit = new() { [source] = new XElement("seg", pair.Source) });
            }

            if (overwrite || !unit.ContainsKey(target))
            {
                unit[target] = new XElement("seg", pair.Target);
            }
        }
    }

    /// <summary>
    /// The memory's units, after its pending imports are applied in order.
    /// </summary>
    private List<Dictionary<string, XElement>> Units(Memory memory)
    {
        var source = memory.Model.SourceLanguage.ToString();
        var languages = memory.Model.TargetLanguages.Select(t => t.ToString()).Append(source).ToList();
        foreach (var task in _pending.Where(t => t.Model.TranslationMemoryId == memory.Model.Id).ToList())
        {
            if (task.ReplaceAllContent)
            {
                memory.Units.Clear();
            }

            foreach (var tu in task.Files.SelectMany(f => f.Descendants("tu")))
            {
                var unit = new Dictionary<string, XElement>();
                foreach (var tuv in tu.Elements("tuv").Where(t => t.Element("seg") != null))
                {
                    var language = LanguageTag.TryParse((string)tuv.Attribute(XNamespace.Xml + "lang") ?? (string)tuv.Attribute("lang"))?.ToString();
                    if (languages.Contains(language))
                    {
                        unit[language] = new XElement(tuv.Element("seg"));
                    }
                }

                if (unit.ContainsKey(source) && unit.Count > 1)
                {
                    memory.Units.Add(unit);
                }
            }

            _pending.Remove(task);
        }

        return memory.Units;
    }

    private static XDocument ParseTmx(Upload file)
    {
        try
        {
            var tmx = XDocument.Load(new MemoryStream(file.Content));
            if (tmx.Root.Name.LocalName == "tmx")
            {
                return tmx;
            }
        }
        catch (XmlException)
        {
        }

        throw Wire.Bad($"{file.Name} is not a TMX file.");
    }

    /// <summary>
    /// A seg's text, without the native code of its inline elements.
    /// </summary>
    private static string Text(XElement seg) =>
        string.Concat(seg.DescendantNodes().OfType<XText>().Where(t => !t.Ancestors().Any(a => InlineCodes.Contains(a.Name.LocalName))).Select(t => t.Value));

    /// <summary>
    /// Where the inline code elements sit in a seg's text.
    /// </summary>
    private static TagsFromUnit[] Tags(XElement seg)
    {
        var tags = new List<TagsFromUnit>();
        var position = 0;
        foreach (var node in seg.Nodes())
        {
            if (node is XElement element && InlineCodes.Contains(element.Name.LocalName))
            {
                tags.Add(new TagsFromUnit { Position = position, Order = tags.Count });
            }
            else
            {
                position += node switch { XElement other => Text(other).Length, XText text => text.Value.Length, _ => 0 };
            }
        }

        return [.. tags];
    }

    /// <summary>
    /// 100 for the same text; with fuzzy matching, the share of words in common as a percentage,
    /// kept below 100, when at least half; otherwise 0.
    /// </summary>
    private static int Match(string text, string unitText, bool fuzzy)
    {
        if (text == unitText)
        {
            return 100;
        }

        if (!fuzzy)
        {
            return 0;
        }

        var words = Words(text);
        var unitWords = Words(unitText);
        var common = words.GroupBy(w => w).Sum(g => Math.Min(g.Count(), unitWords.Count(u => u == g.Key)));
        var share = common * 100 / Math.Max(1, Math.Max(words.Length, unitWords.Length));
        return share >= 50 ? Math.Min(share, 99) : 0;
    }

    private static string[] Words(string text) => Regex.Matches(text.ToLowerInvariant(), @"[\p{L}\p{N}]+").Select(m => m.Value).ToArray();
}
