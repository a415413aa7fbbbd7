using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.Intrusion.Ace.Integration.Models;
using Ixdalin.Intrusion.Ace.Integration.Services;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Configuration;
using Ixdalin.Intrusion.Sdk.Integration.Infrastructure.AutofacModules;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Ixdalin.Intrusion.Sdk.Integration.Wrapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.Security.Sdk.Messages;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Ixdalin.Intrusion.Sdk.Integration.Tests;

/// <summary>
/// Records what the library publishes to the broker.
/// </summary>
internal sealed class RecordingBroker : IStatePublisher, IEventPublisher
{
    public ConcurrentQueue<StateChangedEvent> States { get; } = new();

    public ConcurrentQueue<EventSpecification> Events { get; } = new();

    public Task PublishAsync(StateChangedEvent stateChangedEvent)
    {
        States.Enqueue(stateChangedEvent);
        return Task.CompletedTask;
    }

    public Task PublishAsync(EventSpecification eventSpecification, CancellationToken cancellationToken = default)
    {
        Events.Enqueue(eventSpecification);
        return Task.CompletedTask;
    }

    public void Clear()
    {
        States.Clear();
        Events.Clear();
    }
}

/// <summary>
/// Builds the container as a host does: the module plus the host's own registrations, with two
/// panels in the Ace stand-in. P1 holds areas A1 (1) and A2 (2), points PT1 (1, in A1) and PT2
/// (2, in A2) and the user Us-7; P2 holds area B1 (1). A host's own registrations, if given,
/// come before the module's.
/// </summary>
internal sealed class TestHost : IDisposable
{
    public TestHost(Action<ContainerBuilder> register = null)
    {
        Ace.Areas.AddRange(new[]
        {
            new AcePanelArea { Id = "A1", Name = "Hall", PanelId = "P1", ExternId = 1 },
            new AcePanelArea { Id = "A2", Name = "Store", PanelId = "P1", ExternId = 2 },
            new AcePanelArea { Id = "B1", Name = "Office", PanelId = "P2", ExternId = 1 },
        });
        Ace.Points.AddRange(new[]
        {
            new AcePanelPoint { Id = "PT1", Name = "Door", PanelId = "P1", ExternId = 1, AreaId = "A1" },
            new AcePanelPoint { Id = "PT2", Name = "Window", PanelId = "P1", ExternId = 2, AreaId = "A2" },
        });
        Ace.Users.Add(new AcePanelUser { PanelId = "P1", UserName = "Us-7", PersonId = "PER7", FirstName = "Ada", LastName = "Stone", PersonNo = "7", PersonDivisionId = "D1" });

        var builder = new ContainerBuilder();
        register?.Invoke(builder);
        builder.RegisterModule<SdkIntegrationModule>();
        builder.RegisterGeneric(typeof(NullLogger<>)).As(typeof(ILogger<>));
        builder.RegisterInstance(Options);
        builder.RegisterInstance(Ace).As<IAcePanelAreaService, IAcePanelPointService, IAcePanelUserService>();
        builder.RegisterInstance(Broker).As<IStatePublisher, IEventPublisher>();
        Container = builder.Build();

        Container.Resolve<ISessionManager>().MessageBus.GetEvent<PanelMessageBase>().Subscribe(Bus.Enqueue);
    }

    public SdkOptions Options { get; } = new();

    public InMemoryAceService Ace { get; } = new();

    public RecordingBroker Broker { get; } = new();

    public IContainer Container { get; }

    /// <summary>
    /// Every message that reached the SDK's bus.
    /// </summary>
    public ConcurrentQueue<PanelMessageBase> Bus { get; } = new();

    public static PanelCredential Credential(string panelId, string productId = "StandardPanel")
        => new(panelId, panelId + " panel", "D1", "127.0.0.1", 7700, "1234", productId);

    /// <summary>
    /// Connects the panel and waits until its ONLINE state is published, then clears the records.
    /// </summary>
    public async Task<IControlPanelSession> ConnectAsync(string panelId)
    {
        var session = await Container.Resolve<IControlPanelService>().ConnectToPanelAsync(Credential(panelId));
        WaitForState(panelId, "CONNECTION", "ONLINE");
        Broker.Clear();
        Bus.Clear();
        return session;
    }

    /// <summary>
    /// Plays the panel: publishes the message for the session on the SDK's bus.
    /// </summary>
    public void Send(IControlPanelSession session, PanelMessageBase message)
    {
        message.SessionId = session.SessionId;
        Container.Resolve<ISessionManager>().MessageBus.Publish(message);
    }

    public StateChangedEvent WaitForState(string entityId, string key, string value)
    {
        StateChangedEvent found = null;
        WaitFor(() => (found = Broker.States.FirstOrDefault(x =>
            x.EntityId == entityId && x.States.TryGetValue(key, out var v) && v == value)) != null);
        return found;
    }

    public EventSpecification WaitForEvent(string eventTypeId)
    {
        EventSpecification found = null;
        WaitFor(() => (found = Broker.Events.FirstOrDefault(x => x.EventTypeId == eventTypeId)) != null);
        return found;
    }

    public static void WaitFor(Func<bool> condition)
    {
        var until = DateTime.UtcNow.AddSeconds(5);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < until, "timed out waiting");
            Thread.Sleep(10);
        }
    }

    public void Dispose() => Container.Dispose();
}
