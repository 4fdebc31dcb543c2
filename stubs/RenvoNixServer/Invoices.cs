// Part of the stand-in RenvoNix server: imported jobs and the invoices made of them, kept in
// memory.
using System.Globalization;
using System.Text;
using DradaRa.RenvoNix.AppIntegrations.WebApi;

namespace RenvoNixServer;

public sealed class Job(string id, ImportJobModel model)
{
    public string Id { get; } = id;

    public ImportJobModel Model { get; } = model;

    public string InvoiceId { get; set; }
}

public sealed class InvoiceStore(StandInSettings settings)
{
    /// <summary>
    /// Invoice labels by language: title, units, price per unit, cost, total.
    /// </summary>
    private static readonly Dictionary<string, string[]> Labels = new(StringComparer.OrdinalIgnoreCase)
    {
        ["en-US"] = ["Invoice", "units", "per unit", "cost", "Total"],
        ["ru-RU"] = ["Счёт", "ед.", "за ед.", "стоимость", "Итого"],
    };

    private readonly List<Job> _jobs = [];
    private readonly Dictionary<string, Guid> _invoiceUsers = [];

    public void Map(RouteGroupBuilder api)
    {
        api.MapPost("invoice/job", async (HttpRequest request) =>
        {
            var model = await Wire.Body<ImportJobModel>(request) ?? throw Wire.Bad("A job must be provided.");
            settings.Executive(model.FreelancerId, UserType.User);
            if (model.UnitsAmount <= 0 || model.PricePerUnit <= 0)
            {
                throw Wire.Bad("Units amount and price per unit must be above 0.");
            }

            var job = new Job(Guid.NewGuid().ToString(), model);
            _jobs.Add(job);
            return Wire.Json(job.Id);
        });
        api.MapPost("invoice", async (HttpRequest request) =>
        {
            var model = await Wire.Body<CreateInvoiceModel>(request);
            var jobs = model?.JobIds is { Count: > 0 } ids
                ? ids.Select(id => _jobs.Find(j => j.Id == id) ?? throw Wire.NotFound($"Job {id}")).ToList()
                : throw Wire.Bad("At least one job id must be provided.");
            var wrong = jobs.FirstOrDefault(j => j.Model.FreelancerId != model.UserId || j.InvoiceId != null);
            if (wrong != null)
            {
                throw Wire.Bad($"Job {wrong.Id} belongs to another user or has an invoice already.");
            }

            var invoiceId = Guid.NewGuid().ToString();
            _invoiceUsers[invoiceId] = model.UserId;
            jobs.ForEach(j => j.InvoiceId = invoiceId);
            return Wire.Json(invoiceId);
        });
        api.MapDelete("invoice", async (HttpRequest request) =>
        {
            var model = await Wire.Body<CancelInvoiceModel>(request) ?? throw Wire.Bad("An invoice must be provided.");
            _invoiceUsers.Remove(CheckInvoice(model.UserId, model.InvoiceId));
            _jobs.Where(j => j.InvoiceId == model.InvoiceId).ToList().ForEach(j => j.InvoiceId = null);
            return Results.Ok();
        });
        api.MapGet("invoice", (Guid userId, string invoiceId, string language) =>
        {
            var labels = Labels.GetValueOrDefault(language ?? "") ?? throw Wire.Bad($"Language {language} is not supported: use en-US or ru-RU.");
            var culture = CultureInfo.GetCultureInfo(language);
            var jobs = _jobs.Where(j => j.InvoiceId == CheckInvoice(userId, invoiceId)).ToList();
            var text = new StringBuilder().AppendLine($"{labels[0]} {invoiceId}");
            foreach (var job in jobs)
            {
                text.AppendLine(string.Create(culture, $"{job.Model.JobDescription}: {job.Model.UnitsAmount:N2} {labels[1]} × {job.Model.PricePerUnit:N2} {labels[2]}, {labels[3]} {job.Model.CostAmount:N2} {job.Model.Currency}"));
            }

            foreach (var currency in jobs.GroupBy(j => j.Model.Currency))
            {
                text.AppendLine(string.Create(culture, $"{labels[4]}: {currency.Sum(j => j.Model.CostAmount):N2} {currency.Key}"));
            }

            return Results.File(Encoding.UTF8.GetBytes(text.ToString()), "text/plain", $"invoice-{invoiceId}.txt");
        });
    }

    private string CheckInvoice(Guid userId, string invoiceId) =>
        invoiceId != null && _invoiceUsers.TryGetValue(invoiceId, out var user) && user == userId ? invoiceId : throw Wire.NotFound($"Invoice {invoiceId} of user {userId}");
}
