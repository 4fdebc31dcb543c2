/*
 * Checks how the client turns failed HTTP exchanges into typed exceptions and that some argument
 * errors are raised before any request. It also checks the order in which a custom exchange logger
 * is called. A Recorder passed to StandIn.Client captures every logger call, so an empty event
 * list proves no request was sent.
 */
using System;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class ErrorAndLoggingTests(StandIn standIn) : IClassFixture<StandIn>
    {
        [Fact]
        public async Task FailedStatusesMapToTypedExceptions()
        {
            var client = standIn.Client();
            // This project's name is reused below to trigger the duplicate-name error.
            await StandIn.CreateProject(client, "Taken", ["de-DE"], StandIn.File("a.txt", "one"));

            await Assert.ThrowsAsync<UnauthorizedException>(() => standIn.Client("wrong password").Account.GetAccountInfo());
            await Assert.ThrowsAsync<NotFoundException>(() => client.Projects.GetProject(Guid.NewGuid()));
            // A repeated project name is expected to come back as ApiSpecificException carrying
            // the server's error code.
            var duplicate = await Assert.ThrowsAsync<ApiSpecificException>(() => StandIn.CreateProject(client, "Taken", ["fr-FR"], StandIn.File("b.txt", "two")));
            Assert.Equal("ProjectNameDuplicate", duplicate.ApiSpecificError.ErrorCode);
        }

        [Fact]
        public async Task UnsupportedExtensionsAreDocumentFormatErrors()
        {
            var client = standIn.Client();
            var project = await StandIn.CreateProject(client, "Formats", ["de-DE"], StandIn.File("a.txt", "one"));

            // A .pdf file is expected to be refused both when creating a project and when adding a
            // document to an existing one.
            await Assert.ThrowsAsync<DocumentFormatException>(() => StandIn.CreateProject(client, "Scans", ["de-DE"], StandIn.File("scan.pdf", "one")));
            await Assert.ThrowsAsync<DocumentFormatException>(() => client.Projects.AddDocument(project.Id, [StandIn.File("scan.pdf", "one")]));
        }

        [Fact]
        public async Task BlankTargetLanguagesFailBeforeAnyRequest()
        {
            var recorder = new Recorder();
            var model = new CreateProjectModel { Name = "Blank", SourceLanguage = "en-US", TargetLanguages = [" ", ""] };

            await Assert.ThrowsAsync<ArgumentException>(() => standIn.Client(logger: recorder).Projects.CreateProject(model, [StandIn.File("a.txt", "one")]));

            Assert.Empty(recorder.Events);
        }

        [Fact]
        public async Task ACustomLoggerSeesEachExchangeInOrder()
        {
            var recorder = new Recorder();
            var client = standIn.Client(logger: recorder);

            await client.Account.GetAccountInfo();
            await client.PlaceholderFormat.Update([new PlaceholderFormatModel { Regex = "%s" }]);

            // The first exchange logs no request content and the update does. Each exchange closes
            // with its own end event before the next begins.
            Assert.Equal(["request", "response", "response content", "end", "request", "request content", "response", "response content", "end"], recorder.Events);
        }
    }
}
