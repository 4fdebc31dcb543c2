/*
 * StandIn builds the server from RenvoNixServer.Program, starts it on a loopback port chosen by
 * the system, and stops it on Dispose. It hands out API clients bound to the server's address and
 * the configured login. xUnit creates one StandIn per test class through IClassFixture. Recorder
 * is a logger manager that returns itself as the logger for every exchange and records each
 * callback as an event name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    /// <summary>
    /// The stand-in server, started in the test process on a free loopback port.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, and the bound address is read from
        /// _app.Urls after start.
        /// </summary>
        private readonly WebApplication _app = RenvoNixServer.Program.Build(["--urls", "http://127.0.0.1:0"]);

        public StandIn()
        {
            // The constructor blocks until the server is listening, so clients created afterwards
            // get a bound address.
            _app.StartAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// The StandIn section of appsettings.json in the output folder supplies the login, the
        /// password and the names and ids of the assignable executives.
        /// </summary>
        public JToken Settings { get; } = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))["StandIn"];

        /// <summary>
        /// A null password means the configured one, and the logger argument is passed on to the
        /// client as given.
        /// </summary>
        public RenvoNixApiClient Client(string password = null, IHttpExchangeLoggerManager logger = null) =>
            new(new RenvoNixApiConfig(_app.Urls.First(), (string)Settings["login"], password ?? (string)Settings["password"]), logger);

        /// <summary>
        /// First throws when no executive has that name.
        /// </summary>
        public Guid Executive(string name) => (Guid)Settings["assignableExecutives"].First(e => (string)e["name"] == name)["id"];

        /// <summary>
        /// The text is encoded as UTF-8 into a new stream positioned at its start.
        /// </summary>
        public static FileModel File(string name, string text) => new() { Name = name, Content = new MemoryStream(Encoding.UTF8.GetBytes(text)) };

        public static Task<ProjectModel> CreateProject(RenvoNixApiClient client, string name, string[] targets, params FileModel[] files) =>
            client.Projects.CreateProject(new CreateProjectModel { Name = name, SourceLanguage = "en-US", TargetLanguages = targets }, files);

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Records what each exchange logger is told, in order.
    /// </summary>
    public sealed class Recorder : IHttpExchangeLoggerManager, IHttpExchangeLogger
    {
        public List<string> Events { get; } = [];

        public List<string> ResponseContents { get; } = [];

        public IHttpExchangeLogger GetExchangeLogger() => this;

        public void LogRequest(string request) => Events.Add("request");

        public void LogRequestContent(string requestContent) => Events.Add("request content");

        public void LogResponse(string response) => Events.Add("response");

        public void LogResponseContent(string responseContent)
        {
            Events.Add("response content");
            ResponseContents.Add(responseContent);
        }

        public void ExchangeEnd() => Events.Add("end");
    }
}
