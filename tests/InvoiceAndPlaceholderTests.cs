/*
 * Covers the invoice and placeholder-format calls. These include importing freelancer jobs,
 * building an invoice from them, downloading it as text in several cultures and cancelling it, as
 * well as reading, updating and validating placeholder regexes. The tests also check which states
 * make later calls fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class InvoiceAndPlaceholderTests(StandIn standIn) : IClassFixture<StandIn>
    {
        private readonly RenvoNixApiClient _client = standIn.Client();

        /// <summary>
        /// Every imported job is priced in words and in EUR, and the returned string is the job id
        /// that CreateInvoice takes.
        /// </summary>
        private Task<string> ImportJob(Guid freelancer, string description, decimal units, decimal price) =>
            _client.Invoice.ImportJob(new ImportJobModel { FreelancerId = freelancer, JobDescription = description, UnitsType = "words", UnitsAmount = units, PricePerUnit = price, Currency = Currency.EUR });

        [Fact]
        public async Task InvoiceOfTwoJobsIsDownloadedWithItsTotalAndCanBeCanceled()
        {
            var anna = standIn.Executive("Anna");
            // The job costs are 1200 × 0.05 = 60 and 2500 × 0.04 = 100, so the invoice total is
            // 160.
            var jobs = new[] { await ImportJob(anna, "Translation", 1200, 0.05m), await ImportJob(anna, "Proofreading", 2500, 0.04m) };

            var invoice = await _client.Invoice.CreateInvoice(new CreateInvoiceModel { UserId = anna, JobIds = jobs });
            var english = new StreamReader((await _client.Invoice.GetInvoice(anna, invoice, "en-US")).Content).ReadToEnd();
            var russian = new StreamReader((await _client.Invoice.GetInvoice(anna, invoice, "ru-RU")).Content).ReadToEnd();
            // Jobs already on an invoice cannot be invoiced again, and de-DE is expected to be
            // refused as an invoice language.
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Invoice.CreateInvoice(new CreateInvoiceModel { UserId = anna, JobIds = jobs }));
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Invoice.GetInvoice(anna, invoice, "de-DE"));
            await _client.Invoice.CancelInvoice(new CancelInvoiceModel { UserId = anna, InvoiceId = invoice });

            // The English text uses comma grouping and a decimal point, while the Russian one uses
            // a decimal comma, as in 160,00.
            Assert.Contains("Proofreading: 2,500.00 units × 0.04 per unit, cost 100.00 EUR", english);
            Assert.EndsWith("Total: 160.00 EUR" + Environment.NewLine, english);
            Assert.Contains("Итого: 160,00 EUR", russian);
            // After cancelling, the invoice is gone and its jobs can be invoiced again.
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Invoice.GetInvoice(anna, invoice, "en-US"));
            Assert.NotNull(await _client.Invoice.CreateInvoice(new CreateInvoiceModel { UserId = anna, JobIds = jobs }));
        }

        [Fact]
        public async Task JobsNeedAnAssignableUserAndPositiveAmounts()
        {
            // A group id is not accepted as a job's freelancer, and a zero price is refused. A job
            // of one user cannot go on another user's invoice.
            await Assert.ThrowsAsync<NotFoundException>(() => ImportJob(standIn.Executive("Editors"), "Group job", 10, 1));
            await Assert.ThrowsAsync<BadRequestException>(() => ImportJob(standIn.Executive("Ben"), "Free job", 10, 0));
            var bens = await ImportJob(standIn.Executive("Ben"), "Ben's job", 10, 1);
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Invoice.CreateInvoice(new CreateInvoiceModel { UserId = standIn.Executive("Anna"), JobIds = [bens] }));
        }

        [Fact]
        public async Task UpdatedPlaceholderFormatsAreReturnedAndInvalidRegexesRefused()
        {
            // No other test in this class changes placeholder formats, so the list is still empty
            // here.
            Assert.Empty(await _client.PlaceholderFormat.Get());

            await _client.PlaceholderFormat.Update([new PlaceholderFormatModel { Regex = @"\{\d+\}" }, new PlaceholderFormatModel { Regex = "%s" }]);
            // The failed update with an unbalanced "(" leaves the earlier two formats in place, as
            // the final Get shows.
            await Assert.ThrowsAsync<BadRequestException>(() => _client.PlaceholderFormat.Update([new PlaceholderFormatModel { Regex = "(" }]));
            await _client.PlaceholderFormat.Validate(@"\d+");
            // Validate only checks a regex, and its error message is expected to quote the invalid
            // pattern.
            var invalid = await Assert.ThrowsAsync<BadRequestException>(() => _client.PlaceholderFormat.Validate("[a-"));

            Assert.Equal([@"\{\d+\}", "%s"], (await _client.PlaceholderFormat.Get()).Select(f => f.Regex));
            Assert.Contains("[a-", invalid.Message);
        }
    }
}
