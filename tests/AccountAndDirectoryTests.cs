/*
 * Checks the account and directory lookups of the API client against the server from the StandIn
 * fixture. It covers the account details, the assignable executives of both user and group type,
 * the machine translation engines, the domain directory and the supported file formats. The
 * expected names and types are fixed values that the server must return.
 */
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class AccountAndDirectoryTests(StandIn standIn) : IClassFixture<StandIn>
    {
        [Fact]
        public async Task AccountLookupsGiveTheConfiguredAccountExecutivesAndEngines()
        {
            var client = standIn.Client();

            var account = await client.Account.GetAccountInfo();
            var executives = await client.Account.GetAssignableExecutives();
            var engines = await client.Account.GetMTEnginesForAccount();

            // Comparing tuples checks all three account fields in one assertion and shows every
            // field of a mismatch together.
            Assert.Equal(("Stand-in Translations", "Corporate", false), (account.Name, account.Type, account.IsPersonal));
            var anna = executives.Single(e => e.Name == "Anna");
            Assert.Equal((UserType.User, "anna.petrova@example.com"), (anna.Type, anna.EMail));
            Assert.Equal(UserType.Group, executives.Single(e => e.Name == "Editors").Type);
            // Assert.Equal on two sequences compares them element by element, so the engines must
            // come back in exactly this order.
            Assert.Equal(["Neural general", "Neural legal"], engines.Select(e => e.Name));
        }

        [Fact]
        public async Task DirectoriesGiveTheItemsOfTheirTypeAndTheFileFormats()
        {
            var client = standIn.Client();

            var domains = await client.Directories.GetDirectory(DirectoryType.Domains);
            var formats = await client.Directories.GetSupportedFileFormat();

            Assert.Equal(DirectoryType.Domains, domains.Type);
            Assert.Equal(["General", "Legal", "Medical"], domains.Items.Select(i => i.Name));
            Assert.Equal("text/plain", formats.Single(f => f.FileFormatName == "txt").Mime);
        }
    }
}
