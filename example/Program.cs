// Does the host's part: builds the container with the library's module and the stand-ins of
// stubs/, connects one panel, runs one command on the given device ids and disconnects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.Intrusion.Ace.Integration.Models;
using Ixdalin.Intrusion.Ace.Integration.Services;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.CommandHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Configuration;
using Ixdalin.Intrusion.Sdk.Integration.Infrastructure.AutofacModules;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Ixdalin.Intrusion.Sdk.Integration.Wrapper;
using Ixdalin.MessageBroker;
using Ixdalin.Security.Sdk.Messages;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

// Needs a command type id and at least one device id; with fewer arguments it prints the usage and
// returns before anything is built.
if (args.Length < 2)
{
    Console.WriteLine("usage: dotnet run --project example -- <commandTypeId> <deviceId>...");
    return;
}

// Seeds one panel, PANEL-1, with two areas, two points each assigned to one of those areas, and
// one user, so the handlers can resolve the device ids given on the command line.
var ace = new InMemoryAceService();
ace.Areas.Add(new AcePanelArea { Id = "AREA-1", Name = "Hall", PanelId = "PANEL-1", ExternId = 1 });
ace.Areas.Add(new AcePanelArea { Id = "AREA-2", Name = "Store", PanelId = "PANEL-1", ExternId = 2 });
ace.Points.Add(new AcePanelPoint { Id = "POINT-1", Name = "Door", PanelId = "PANEL-1", ExternId = 1, AreaId = "AREA-1" });
ace.Points.Add(new AcePanelPoint { Id = "POINT-2", Name = "Window", PanelId = "PANEL-1", ExternId = 2, AreaId = "AREA-2" });
ace.Users.Add(new AcePanelUser { PanelId = "PANEL-1", UserName = "Us-1", PersonId = "PERSON-1", FirstName = "Ada", LastName = "Stone" });

using var loggerFactory = LoggerFactory.Create(logging => logging.AddConsole());
var builder = new ContainerBuilder();
builder.RegisterModule<SdkIntegrationModule>();
builder.RegisterInstance(loggerFactory);
builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>));
builder.RegisterInstance(new SdkOptions());
// One instance serves all three Ace service interfaces, so the areas, points and users seeded
// above are what the library reads.
builder.RegisterInstance(ace).As<IAcePanelAreaService, IAcePanelPointService, IAcePanelUserService>();
// The same console publisher takes both states and events, so every published state or event is
// printed as one JSON line.
builder.RegisterInstance(new ConsoleBrokerPublisher()).As<IStatePublisher, IEventPublisher>();
using var container = builder.Build();

// Asking for the base type prints every panel message on the bus. Subscribing before the panel
// connects lets the output include the messages published while connecting.
container.Resolve<ISessionManager>().MessageBus.GetEvent<PanelMessageBase>()
    .Subscribe(message => Console.WriteLine($"bus: {message.GetType().Name} {JsonConvert.SerializeObject(message)}"));

var panelService = container.Resolve<IControlPanelService>();
var session = await panelService.ConnectToPanelAsync(
    new PanelCredential("PANEL-1", "Panel 1", "DIVISION-1", "127.0.0.1", 7700, "1234", "StandardPanel"));

var commandTypeId = args[0];
var deviceIds = args.Skip(1).ToList();
List<CommandHandlerResult> results = null;
// Handlers are asked in turn and the first non-null answer wins; a null answer means that handler
// does not take this command type.
foreach (var handler in container.Resolve<IEnumerable<ICommandHandler>>())
{
    // A single device id goes to the single-device overload, and its result is wrapped in a
    // one-item list. Two or more ids go to the list overload.
    results = deviceIds.Count == 1
        ? (await handler.HandleCommandAsync(commandTypeId, deviceIds[0]) is { } result ? new List<CommandHandlerResult> { result } : null)
        : (await handler.HandleCommandAsync(commandTypeId, deviceIds))?.ToList();
    if (results != null)
    {
        break;
    }
}

if (results == null)
{
    Console.WriteLine($"No handler takes command type {commandTypeId}");
}

// When no handler answered, the empty list makes this loop print nothing after the message above.
foreach (var result in results ?? new List<CommandHandlerResult>())
{
    Console.WriteLine($"result: success={result.Success} code={result.ErrorCode} message={result.Message}");
}

// The panel's messages are handled in the background; give them a moment before disconnecting.
await Task.Delay(500);
panelService.DisconnectSession(session.SessionId);
