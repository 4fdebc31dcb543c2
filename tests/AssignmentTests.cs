/*
 * Exercises how executives are assigned to a document's workflow stages and how the stage words
 * are split among them. Each test creates a project through StandIn and assigns users or a group.
 * It then reads the stage back through the Executives helper, which turns the server's ids into
 * configured names and appends the unassigned count, so assertions compare plain (name, words)
 * lists. The last test also follows the assignments into the completed work statistics and checks
 * the raw response body through a Recorder.
 */
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Xunit;
using Executive = DradaRa.RenvoNix.AppIntegrations.WebApi.AssignExecutivesRequestModel.Executive;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class AssignmentTests(StandIn standIn) : IClassFixture<StandIn>
    {
        /// <summary>
        /// xUnit creates the fixture once per test class, so all tests here share one server.
        /// Project names are kept distinct because a repeated name is refused, as
        /// FailedStatusesMapToTypedExceptions shows.
        /// </summary>
        private readonly RenvoNixApiClient _client = standIn.Client();

        /// <summary>
        /// Creates an en-US project with one target language and one file, and returns its only
        /// document.
        /// </summary>
        private async Task<DocumentModel> CreateDocument(string name, string text) =>
            (await StandIn.CreateProject(_client, name, ["de-DE"], StandIn.File("a.txt", text))).Documents[0];

        private async Task<(string Name, int Words)[]> Executives(string documentId, int stage)
        {
            // Stages are numbered from 1 while WorkflowStages is a zero-based array, hence stage -
            // 1.
            var model = (await _client.Documents.GetDocument(documentId)).WorkflowStages[stage - 1];
            // Maps each executive id back to its name in the test settings, keeping the server's
            // order, and appends the unassigned count last as ("unassigned", n). First throws if
            // the server returns an id that is not listed in the settings.
            return [.. model.Executives.Select(e => (standIn.Settings["assignableExecutives"].First(x => (System.Guid)x["id"] == e.Id)["name"].ToString(), e.AssignedWordsCount)), ("unassigned", model.UnassignedWordsCount)];
        }

        [Fact]
        public async Task FreelancersShareTheStageWordsEvenly()
        {
            var document = await CreateDocument("Freelancers", "one two three four five");

            await _client.Documents.AssignFreelancersToDocument(document.Id, 1, [standIn.Executive("Anna"), standIn.Executive("Ben")]);

            // Five words are split between two freelancers as 3 and 2, so the extra word goes to
            // the one listed first and nothing stays unassigned.
            Assert.Equal([("Anna", 3), ("Ben", 2), ("unassigned", 0)], await Executives(document.Id, 1));
            // Passing a group id through the freelancer call is expected to give
            // NotFoundException.
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Documents.AssignFreelancersToDocument(document.Id, 1, [standIn.Executive("Editors")]));
        }

        [Fact]
        public async Task ExecutivesAreAddedToOrReplaceTheCurrentOnes()
        {
            var document = await CreateDocument("Executives", "one two three four five six seven eight nine ten");
            Executive User(string name, int? words = null) => new() { Id = standIn.Executive(name), Type = UserType.User, WordsCount = words };
            var editors = new Executive { Id = standIn.Executive("Editors"), Type = UserType.Group, WordsCount = 6 };

            await _client.Documents.AssignExecutivesToDocument(document.Id, 1, new AssignExecutivesRequestModel { Executives = [User("Anna", 4)] });
            var first = await Executives(document.Id, 1);
            // Without an AssignmentMode the call adds to the current assignment. The 6 unassigned
            // words are shared 3 and 3 on top of the earlier 4, giving 7 and 3.
            await _client.Documents.AssignExecutivesToDocument(document.Id, 1, new AssignExecutivesRequestModel { Executives = [User("Anna"), User("Ben")] });
            var added = await Executives(document.Id, 1);
            // Replace drops the current executives. The group takes its fixed 6 words and the user
            // without a count takes the remaining 4, which meets MinWordsCountForExecutive = 4.
            await _client.Documents.AssignExecutivesToDocument(
                document.Id, 1, new AssignExecutivesRequestModel { Executives = [editors, User("Ben")], AssignmentMode = AssignmentMode.Replace, MinWordsCountForExecutive = 4 });
            var replaced = await Executives(document.Id, 1);

            Assert.Equal([("Anna", 4), ("unassigned", 6)], first);
            Assert.Equal([("Anna", 7), ("Ben", 3), ("unassigned", 0)], added);
            Assert.Equal([("Editors", 6), ("Ben", 4), ("unassigned", 0)], replaced);
            // Two executives needing at least 6 words each would need 12 of the 10 words, so the
            // call is expected to be refused.
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Documents.AssignExecutivesToDocument(
                document.Id, 1, new AssignExecutivesRequestModel { Executives = [User("Anna"), User("Ben")], AssignmentMode = AssignmentMode.Replace, MinWordsCountForExecutive = 6 }));
            // The model built by CreateDocument sets no WorkflowStages, and assigning to stage 2
            // of its document is expected to give BadRequestException.
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Documents.AssignExecutivesToDocument(document.Id, 2, new AssignExecutivesRequestModel { Executives = [User("Anna")] }));
        }

        [Fact]
        public async Task GroupAssignmentAndAssignedUsersShowInCompletedWorkStatistics()
        {
            var model = new CreateProjectModel { Name = "Statistics", SourceLanguage = "en-US", TargetLanguages = ["de-DE", "fr-FR"], WorkflowStages = [StageType.Translation, StageType.Editing] };
            var project = await _client.Projects.CreateProject(model, [StandIn.File("a.txt", "one two three four")]);
            var (german, french) = (project.Documents[0].Id, project.Documents[1].Id);

            // The language argument limits the group to the German document, so the French one
            // keeps all 4 words unassigned in stage 2.
            await _client.Projects.AssignGroupToWorkflowStage(project.Id, "Editors", StageType.Editing, "de-DE");
            await _client.Documents.AssignFreelancersToDocument(german, 1, [standIn.Executive("Anna")]);
            // Passing true confirms the translation, which the statistics below count as completed
            // work in both stages of the German document.
            await _client.Documents.TranslateDocument(german, StandIn.File("a.txt", "eins zwei drei vier"), true);
            var recorder = new Recorder();
            // A separate client with a Recorder captures the raw JSON, so the property names of
            // the documents part can be checked and not just the mapped model.
            var statistics = await standIn.Client(logger: recorder).Projects.GetCompletedWorkStatistics(project.Id);

            Assert.Equal([("Editors", 4), ("unassigned", 0)], await Executives(german, 2));
            Assert.Equal([("unassigned", 4)], await Executives(french, 2));
            Assert.Equal(
                [(standIn.Executive("Anna"), "Translation", 1, "de-DE", "assigned 4, completed 4"), (standIn.Executive("Editors"), "Editing", 2, "de-DE", "assigned 4, completed 4")],
                statistics.OrderBy(s => s.StageNumber).Select(s => (s.Executive.Id, s.StageType, s.StageNumber, s.TargetLanguage, string.Join(", ", s.Total.Select(r => $"{r.Name} {r.Words}")))));
            Assert.All(statistics, s => Assert.Equal("a.txt", s.Documents.Single().Name));
            Assert.Contains("\"documents\":[{\"statistics\":[{\"name\":\"assigned\",\"words\":4},{\"name\":\"completed\",\"words\":4}],\"name\":\"a.txt\"}]", recorder.ResponseContents.Single());
            // An unknown group name is expected to give NotFoundException even without a language
            // argument.
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Projects.AssignGroupToWorkflowStage(project.Id, "Nobody", StageType.Editing));
        }
    }
}
